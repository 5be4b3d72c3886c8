/*
 * Records which marker the arrow's trigger overlaps: objects named 2, 4, 6, 8, 9 and 11 map to
 * indices 0 to 5, which L43M reads to choose the grabbable piece.
 */
using UnityEngine;

public class L43_arrow : MonoBehaviour {
    /// <summary>
    /// 9 matches no piece in L43M; any trigger exit resets to it.
    /// </summary>
    private byte isTrigger = 9;
    public byte IsTrigger {
        get {
            return isTrigger;
        }
    }

    private void OnTriggerStay2D(Collider2D other) {
        switch (other.gameObject.name) {
            case "2":
                isTrigger = 0;
                break;
            case "4":
                isTrigger = 1;
                break;
            case "6":
                isTrigger = 2;
                break;
            case "8":
                isTrigger = 3;
                break;
            case "9":
                isTrigger = 4;
                break;
            case "11":
                isTrigger = 5;
                break;
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        isTrigger = 9;
    }
}
