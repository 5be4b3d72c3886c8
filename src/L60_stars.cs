/*
 * Seven near-identical trigger components, one per star. Each reports State 1 while its star
 * overlaps the collider carrying its own target name, c1 to c7, for L60M to poll.
 */
using UnityEngine;

public class L60_1 : MonoBehaviour {
	byte state;

	public byte State {
		get {return state;}
	}

	/// <summary>
	/// Unity calls this repeatedly while the colliders overlap, so a state cleared by an exit is
	/// set again on the next call if the target still overlaps.
	/// </summary>
	void OnTriggerStay2D(Collider2D other) {
		if (other.name == "c1") {
			state = 1;
		}
	}

	/// <summary>
	/// Any collider leaving clears the state, not only the target.
	/// </summary>
	void OnTriggerExit2D(Collider2D other) {
		state = 0;
	}
}

public class L60_2 : MonoBehaviour {
	byte state;

	public byte State {
		get {return state;}
	}

	void OnTriggerStay2D(Collider2D other) {
		if (other.name == "c2") {
			state = 1;
		}
	}
	
	void OnTriggerExit2D(Collider2D other) {
		state = 0;
	}
}

public class L60_3 : MonoBehaviour {
	byte state;

	public byte State {
		get {return state;}
	}

	void OnTriggerStay2D(Collider2D other) {
		if (other.name == "c3") {
			state = 1;
		}
	}
	
	void OnTriggerExit2D(Collider2D other) {
		state = 0;
	}
}

public class L60_4 : MonoBehaviour {
	byte state;

	public byte State {
		get {return state;}
	}

	void OnTriggerStay2D(Collider2D other) {
		if (other.name == "c4") {
			state = 1;
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		state = 0;
	}
}

public class L60_5 : MonoBehaviour {
	byte state;

	public byte State {
		get {return state;}
	}

	void OnTriggerStay2D(Collider2D other) {
		if (other.name == "c5") {
			state = 1;
		}
	}
	
	void OnTriggerExit2D(Collider2D other) {
		state = 0;
	}
}

public class L60_6 : MonoBehaviour {
	byte state;

	public byte State {
		get {return state;}
	}

	void OnTriggerStay2D(Collider2D other) {
		if (other.name == "c6") {
			state = 1;
		}
	}
	
	void OnTriggerExit2D(Collider2D other) {
		state = 0;
	}
}

public class L60_7 : MonoBehaviour {
	byte state;

	public byte State {
		get {return state;}
	}

	void OnTriggerStay2D(Collider2D other) {
		if (other.name == "c7") {
			state = 1;
		}
	}
	
	void OnTriggerExit2D(Collider2D other) {
		state = 0;
	}
}
