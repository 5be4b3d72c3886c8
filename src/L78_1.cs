/*
 * Until any collider stays inside this trigger, an object named c1, c2 or c3 that leaves it takes
 * this sprite's color.
 */
using UnityEngine;

public class L78_1 : MonoBehaviour {

    // 是否有彩色圆球碰撞到
    private byte state = 0;

    public byte State {
        get { return state; }
    }
    // 黑色圆盘碰撞中
    void OnTriggerStay2D(Collider2D other) {
        // Never reset, so after the first stay, exits recolor nothing.
        state = 1;
    }
    // 黑色圆盘碰撞结束
    void OnTriggerExit2D(Collider2D other) {
        // 如果状态未改变，则把离开的彩色圆球染成本圆盘的颜色
        if (state == 0) {
            switch (other.name) {
                case "c1":
                case "c2":
                case "c3":
                    other.gameObject.GetComponent<SpriteRenderer>().color = transform.GetComponent<SpriteRenderer>().color;
                    break;
            }
        }
    }
}
