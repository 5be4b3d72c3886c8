using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Fires m_OnLongpress once after the pointer has been held longer than interval seconds.
/// </summary>
public class L3_RepeatPressEventTrigger: MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	private float lastInvokeTime;
	public float interval = 10f;
	private bool isPointDown;
	private bool isFirst;

	[SerializeField]
	private UnityEvent m_OnLongpress = new UnityEvent();    // Longpress 이벤트

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// isFirst is never reset, so the event fires at most once for the life of this component.
		if (!isFirst)
		{
			// A release or exit clears isPointDown, and each press restarts the timer, so only one
			// unbroken hold counts.
			if (isPointDown && Time.time - lastInvokeTime > interval)
			{
				isFirst = true;
				m_OnLongpress.Invoke();
				lastInvokeTime = Time.time;
			}


		}
	}

	// 버튼을 눌렀을 경우 효과음을 재생하고 누른 시간을 기록
	public void OnPointerDown(PointerEventData eventData)
	{	
		GetComponent<AudioSource> ().Play ();
		isPointDown = true;
		lastInvokeTime = Time.time;
	}

	// 버튼을 놓았을 경우 이벤트 호출을 중지하기위해 플래그를 false로 설정
	public void OnPointerUp(PointerEventData eventData)
	{
		isPointDown = false;
	}

	// 버튼에서 손가락이 벗어났을경우에도 이벤트 호출을 중지하기위해 플래그를 false로 설정
	public void OnPointerExit(PointerEventData eventData)
	{
		isPointDown = false;
	}
}
