/*
 * Sets this sprite green when an object named ic1 to ic8 enters its trigger and red when one
 * leaves; L80M's check reads the green channel.
 */
using UnityEngine;

public class L80_c : MonoBehaviour {

    // 碰撞开始
    void OnTriggerEnter2D(Collider2D other) {
        switch (other.name) {
            case "ic1":
            case "ic2":
            case "ic3":
            case "ic4":
            case "ic5":
            case "ic6":
            case "ic7":
            case "ic8":
                // 碰撞成功后变绿色
                transform.GetComponent<SpriteRenderer>().color = new Color32(0, 255, 0, 255);
                break;
        }
    }
    // 碰撞结束
    void OnTriggerExit2D(Collider2D other) {
        // Any ic exit sets red, even if another ic object still overlaps.
        switch (other.name) {
            case "ic1":
            case "ic2":
            case "ic3":
            case "ic4":
            case "ic5":
            case "ic6":
            case "ic7":
            case "ic8":
                // 还原成红色
                transform.GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 255);
                break;
        }
    }
}
