using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Levels11To20Tests
{
	[Fact]
	public void Level11BeamsFillTheColoursThenReachThePowerOnceTheRingOpens()
	{
		Scene.Reset();
		var m = Scene.Build<L11M>();
		var rays = new MonoBehaviour[] {
			m.ray[0].AddComponent<L11_ray1>(), m.ray[1].AddComponent<L11_ray2>(),
			m.ray[2].AddComponent<L11_ray3>(), m.ray[3].AddComponent<L11_ray4>() };
		string[] colours = { "red", "green", "blue", "yellow" };
		float[] inward = { 180, -90, 0, 90 };
		// The beams point at the power in the centre; the colours and the ring's blocks sit on their
		// paths while col and circle are turned 45 degrees, and between them once turned back.
		m.power.AddComponent<CircleCollider2D>().isTrigger = true;
		m.power.AddComponent<L11_power>();
		m.col.transform.rotation = Quaternion.Euler(0, 0, 45);
		m.circle.transform.rotation = Quaternion.Euler(0, 0, 45);
		for (int i = 0; i < 4; i++)
		{
			m.ray[i].name = "r" + (i + 1);
			m.ray[i].transform.rotation = Quaternion.Euler(0, 0, inward[i]);
			m.ray[i].transform.localScale = new Vector3(0.05f, 0.05f, 1);
			var beam = m.ray[i].AddComponent<BoxCollider2D>();
			beam.size = new Vector2(4, 1);
			beam.offset = new Vector2(0, 0.5f);
			beam.isTrigger = true;
			Scene.Fill(rays[i]);
			rays[i].GetType().GetField("ray").SetValue(rays[i], m.ray[i]);
			float a = (new[] { 90f, 180f, 270f, 0f }[i] - 45) * 3.14159265f / 180;
			var direction = new Vector3((float)System.Math.Cos(a), (float)System.Math.Sin(a), 0);
			m.colors[i] = Scene.Zone(colours[i], direction * 1.6f, 0.3f, m.col);
			m.colors[i].GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1);
			rays[i].GetType().GetField(colours[i]).SetValue(rays[i], m.colors[i]);
			Scene.Zone("block" + i, direction, 0.3f, m.circle);
		}
		m.green.transform.position = new Vector3(0, -5.5f, 0);
		Host.Run(10);
		Assert.True(m.colors[0].GetComponent<SpriteRenderer>().color.r >= 1);
		Assert.True(m.colors[3].GetComponent<SpriteRenderer>().color.g >= 1);
		Assert.True(m.col.transform.eulerAngles.z < 2);
		Assert.Equal(45, m.circle.transform.eulerAngles.z, 0);
		Assert.Equal(0, levelData.levelState[10]);

		foreach (var ray in rays) Scene.Call(ray, "laButton");
		Host.Run(5);
		Assert.True(m.circle.transform.eulerAngles.z < 2);
		foreach (var ray in rays) Scene.Call(ray, "laButton");
		Host.Run(4);
		Scene.Solved(11);
		Assert.False(m.circle);
		Assert.False(m.power.GetComponent<CircleCollider2D>().enabled);
		Scene.LeaveByGreen(m.green, 11);
	}

	[Fact]
	public void Level12ShowsThePictureForTheCodeThenAnyTouchMovesOn()
	{
		Scene.Reset();
		var m = Scene.Build<L12M>();
		var keypad = Scene.Keypad<L12_keyboard>(m.numpad);
		keypad.background = m.backGround;
		keypad.button = m.key_Button;
		keypad.sprite.name = "L12";
		m.backGround.GetComponent<SpriteRenderer>().sprite = new Sprite { name = "L12_dark" };
		Host.Step();
		m.keyButton();
		Scene.Tap(new Vector3(0, -3, 0));
		Host.Run(1.1f);
		Assert.Null(Host.lastLoadedLevel);
		Scene.Code(keypad, "1300000000", "13000000000", 12);
		Assert.Equal("L12", m.backGround.GetComponent<SpriteRenderer>().sprite.name);
		Assert.False(keypad.logo);
		Assert.False(m.key_Button.interactable);
		Scene.Tap(new Vector3(0, -3, 0));
		Host.Run(1.1f);
		Assert.Equal("level_13", Host.lastLoadedLevel);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void Level13RollsTheBallOverTheFourYellowsAndRedStartsOver()
	{
		Scene.Reset();
		var m = Scene.Build<L13M>();
		m.ball.transform.position = new Vector3(0, 0.7f, 0);
		m.ball.AddComponent<CircleCollider2D>().radius = 0.2f;
		m.ball.AddComponent<Rigidbody2D>();
		var ball = m.ball.AddComponent<L13_ball>();
		Scene.Fill(ball);
		ball.ball = m.ball;
		var yellows = new GameObject[4];
		Vector3[] at = { new Vector3(2, 0.7f, 0), new Vector3(2, 3, 0), new Vector3(-2, 3, 0), new Vector3(-2, 0.7f, 0) };
		for (int i = 0; i < 4; i++)
		{
			yellows[i] = Scene.Object("yellow" + (i + 1), typeof(CircleCollider2D));
			yellows[i].transform.position = at[i];
			yellows[i].GetComponent<CircleCollider2D>().radius = 0.2f;
		}
		var red = Scene.Object("red", typeof(CircleCollider2D));
		red.transform.position = new Vector3(2, -2, 0);
		red.GetComponent<CircleCollider2D>().radius = 0.2f;
		m.green.transform.position = new Vector3(0, -5, 0);
		Host.Step();
		Assert.Equal(Vector2.zero, Physics2D.gravity);

		Scene.Tilt(m.ball, at[0], 2, 7);
		Assert.Equal(new Color(0, 1, 0, 1), yellows[0].GetComponent<SpriteRenderer>().color);
		Scene.Tilt(m.ball, red.transform.position, 2, 7);
		Assert.Equal(new Color(1, 1, 0, 1), yellows[0].GetComponent<SpriteRenderer>().color);
		foreach (var p in at) Scene.Tilt(m.ball, p, 2, 7);
		Scene.Solved(13);
		Assert.Equal(0, Scene.Order(m.green));
		Scene.LeaveByGreen(m.green, 13);
	}

	[Fact]
	public void Level14TurnsTheLinkedDialsUntilAllFourPointAtTheirMarks()
	{
		Scene.Reset();
		var m = Scene.Build<L14M>();
		m.ac = new AudioClip[4];
		m.xuanNiu = new GameObject[5];
		System.Type[] dial = { typeof(L14_m1), typeof(L14_m2), typeof(L14_m3), typeof(L14_m4) };
		float[] start = { -30, -60, -50, -50 };
		for (int i = 0; i < 4; i++)
		{
			var centre = new Vector3(i % 2 == 0 ? -2 : 2, i < 2 ? 2 : -2, 0);
			m.xuanNiu[i] = Scene.Object("xuanNiu" + i, typeof(CircleCollider2D), typeof(BoxCollider2D), dial[i]);
			m.xuanNiu[i].transform.position = centre;
			m.xuanNiu[i].transform.rotation = Quaternion.Euler(0, 0, start[i]);
			m.xuanNiu[i].GetComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.3f);
			m.xuanNiu[i].GetComponent<BoxCollider2D>().offset = new Vector2(0, 1);
			Scene.Zone("mark" + i, centre + new Vector3(0, 1, 0), 0.1f);
		}
		m.xuanNiu[4] = Scene.Object("xuanNiu4");
		m.green.GetComponent<SpriteRenderer>().sortingOrder = -1;
		Host.Step();

		Scene.Hold(m.xuanNiu[0].transform.position, 30);
		Scene.Hold(m.xuanNiu[2].transform.position, 20);
		Scene.Hold(m.xuanNiu[1].transform.position, 40);
		Assert.Equal(0, levelData.levelState[13]);
		Scene.Hold(m.xuanNiu[3].transform.position, 10);
		Scene.Solved(14);
		Host.Run(1.9f);
		Assert.NotEqual(0, Scene.Order(m.green));
		Host.Run(0.2f);
		Assert.Equal(0, Scene.Order(m.green));
		Scene.LeaveByGreen(m.green, 14);
	}

	[Fact]
	public void Level15TakesPiToAnyLengthFromThreeDigits()
	{
		Scene.Reset();
		var m = Scene.Build<L15M>();
		var keypad = Scene.Keypad<L15_keyboard>(m.numpad);
		Host.Step();
		m.keyButton();
		Scene.Enter(keypad, "31");
		Assert.Equal("", keypad.text.text);
		Assert.Equal(0, levelData.levelState[14]);
		Scene.Enter(keypad, "314");
		Scene.Solved(15);
		Assert.False(m.key_Button.interactable);
		Scene.LeaveByGreen(m.green, 15);
	}

	[Fact]
	public void Level16SlidesOverTheMarksInOrderAndLiftingStartsOver()
	{
		Scene.Reset();
		var m = Scene.Build<L16M>();
		for (int i = 0; i < 4; i++)
		{
			m.marks[i].name = "m" + (i + 1);
			m.marks[i].AddComponent<CircleCollider2D>();
			m.marks[i].transform.position = new Vector3(i % 2 == 0 ? -2 : 2, i < 2 ? 2 : -2, 0);
			m.circles[i].SetActive(false);
		}
		m.power.SetActive(false);
		m.green.transform.position = new Vector3(0, -5, 0);
		Host.Step();
		Assert.True(m.circles[0].activeSelf);

		Host.Touch(Host.ScreenPoint(m.marks[0].transform.position));
		Host.Step();
		Host.Touch(Host.ScreenPoint(m.marks[1].transform.position));
		Host.Step();
		Assert.True(m.lines[0].activeSelf || m.lines[1].activeSelf || m.lines[2].activeSelf || m.lines[3].activeSelf || m.lines[4].activeSelf || m.lines[5].activeSelf);
		Host.Release();
		Host.Step();
		Assert.False(m.circles[1].activeSelf);

		Host.Touch(Host.ScreenPoint(m.marks[0].transform.position));
		Host.Step();
		for (int i = 1; i < 4; i++)
		{
			Host.Touch(Host.ScreenPoint(m.marks[i].transform.position));
			Host.Step();
		}
		Host.Step();
		Scene.Solved(16);
		Assert.True(m.power.activeSelf);
		Host.Release();
		Host.Step();
		Scene.LeaveByGreen(m.green, 16);
	}

	[Fact]
	public void Level17CountsSixSwingsIntoTheMark()
	{
		Scene.Reset();
		var m = Scene.Build<L17M>();
		var bob = m.pendulum.AddComponent<CircleCollider2D>();
		bob.radius = 0.3f;
		bob.offset = new Vector2(0, -2);
		var pendulum = m.pendulum.AddComponent<L17_pendulum>();
		Scene.Zone("guoguan", new Vector3(1, -1.73f, 0), 0.2f);
		m.green.SetActive(false);
		Host.Step();
		for (int swing = 0; swing < 6; swing++)
		{
			Assert.Equal(0, levelData.levelState[16]);
			Scene.Drag(new Vector3(0, -2, 0), new Vector3(0.6f, -2, 0));
			Host.Run(1.1f);
		}
		Assert.Equal(6, pendulum.State);
		Host.Step();
		Scene.Solved(17);
		Assert.True(m.green.activeSelf);
		Scene.LeaveByGreen(m.green, 17);
	}

	[Fact]
	public void Level18MixesTheColourFromThreeSliders()
	{
		Scene.Reset();
		var m = Scene.Build<L18M>();
		foreach (var slide in new[] { m.redSlide, m.greenSlide, m.blueSlide })
		{
			slide.AddComponent<Slider>();
			Scene.Child(slide, "Text", typeof(Text));
		}
		Host.Step();
		m.redSlide.GetComponent<Slider>().value = 6;
		m.greenSlide.GetComponent<Slider>().value = 16;
		Host.Step();
		Assert.Equal("16", m.greenSlide.GetComponentInChildren<Text>().text);
		Assert.Equal(new Color(48 / 255f, 128 / 255f, 0, 1), m.backGround.GetComponent<SpriteRenderer>().color);
		m.blueSlide.GetComponent<Slider>().value = 25;
		Host.Step();
		Scene.Solved(18);
		Assert.False(m.blueSlide.GetComponent<Slider>().enabled);
		Scene.LeaveByGreen(m.green, 18);
	}

	[Fact]
	public void Level19TakesTheButtonsInOrderAndAWrongOneStartsOver()
	{
		Scene.Reset();
		var m = Scene.Build<L19M>();
		m.power.SetActive(false);
		Host.Step();
		m.buttons(1);
		m.buttons(3);
		for (int i = 2; i <= 5; i++) m.buttons(i);
		Host.Step();
		Assert.Equal(0, levelData.levelState[18]);
		for (int i = 1; i <= 5; i++) m.buttons(i);
		Host.Step();
		Scene.Solved(19);
		Assert.True(m.power.activeSelf);
		Assert.False(m.butt[0]);
		Scene.LeaveByGreen(m.green, 19);
	}

	[Fact]
	public void Level20HidesTheWhiteForTheCode()
	{
		var m = Scene.SolveByCode<L20M, L20_keyboard>(20, "53294", "53249");
		Assert.False(m.white.activeSelf);
		Assert.True(m.green.GetComponent<CircleCollider2D>().enabled);
		Scene.LeaveByGreen(m.green, 20);
	}

	[Fact]
	public void PauseMenusOfLevels11To20()
	{
		foreach (var t in new[] { typeof(L12M), typeof(L15M), typeof(L16M), typeof(L18M), typeof(L19M), typeof(L20M) })
			Scene.PauseMenu(t, int.Parse(t.Name.Substring(1, t.Name.Length - 2)), m =>
			{
				if (m is L12M) m.GetComponent<L12M>().backGround.GetComponent<SpriteRenderer>().sprite = new Sprite();
				if (m is L18M l18) foreach (var s in new[] { l18.redSlide, l18.greenSlide, l18.blueSlide }) { s.AddComponent<Slider>(); Scene.Child(s, "Text", typeof(Text)); }
			});
		Scene.PauseMenu(typeof(L11M), 11, m =>
		{
			var l = (L11M)m;
			l.power.AddComponent<L11_power>();
			System.Type[] rays = { typeof(L11_ray1), typeof(L11_ray2), typeof(L11_ray3), typeof(L11_ray4) };
			for (int i = 0; i < 4; i++) Scene.Fill(l.ray[i].AddComponent(rays[i]));
		});
		Scene.PauseMenu(typeof(L13M), 13, m => { var l = (L13M)m; l.ball.AddComponent<L13_ball>(); l.ball.AddComponent<Rigidbody2D>(); });
		Scene.PauseMenu(typeof(L14M), 14, m =>
		{
			var l = (L14M)m;
			l.ac = new AudioClip[4];
			l.xuanNiu = new[] { Scene.Object("a", typeof(L14_m1)), Scene.Object("b", typeof(L14_m2)), Scene.Object("c", typeof(L14_m3)), Scene.Object("d", typeof(L14_m4)), Scene.Object("e") };
		});
		Scene.PauseMenu(typeof(L17M), 17, m => ((L17M)m).pendulum.AddComponent<L17_pendulum>());
	}
}
