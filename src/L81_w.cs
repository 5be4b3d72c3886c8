/*
 * Shows a temperature on the child TextMesh for the object g1 to g4 it touches, and goes back to a
 * base reading when any contact ends.
 */
using UnityEngine;

public class L81_w : MonoBehaviour {
    void OnTriggerEnter2D(Collider2D other) {
        switch (other.name) {
            case "g1":
            transform.GetComponentInChildren<TextMesh>().text = "45  ℃";
            break;
            case "g2":
            transform.GetComponentInChildren<TextMesh>().text = "8  ℃";
            break;
            case "g3":
            transform.GetComponentInChildren<TextMesh>().text = "62  ℃";
            break;
            case "g4":
            transform.GetComponentInChildren<TextMesh>().text = "17  ℃";
            break;
            }
    }

    void OnTriggerExit2D(Collider2D other) {
        // Any exit, even from an object not listed above, restores the base reading.
        transform.GetComponentInChildren<TextMesh>().text = "29  ℃";
    }
}
