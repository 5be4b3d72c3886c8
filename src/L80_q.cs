/*
 * Runs a push-block puzzle on a 5×5 grid for the object this script sits on. A single-finger drag
 * picks a direction, and lifting the finger moves the object one cell that way. A cell holding 1
 * counts as a block; the move goes ahead only if the cell beyond that block is free. The grid cell
 * is updated later in OnTriggerEnter2D, when the object touches the pushed block. The map, qePos
 * and state fields carry the move from Update to that trigger.
 */
using UnityEngine;

public class L80_q : MonoBehaviour {
    /// <summary>
    /// Last drag direction: 1 right, 2 left, 3 up, 4 down. It stays 0 until the first drag that
    /// passes the threshold, and while it is 0 a release moves nothing.
    /// </summary>
    private byte flag;
    /// <summary>
    /// Set to the direction of a push and used up by OnTriggerEnter2D, which moves the touched
    /// block and puts it back to 0; while it is 0, touching a block does nothing.
    /// </summary>
    private byte state;
    /// <summary>
    /// True from the first Moved touch phase until the Ended phase that carries out the step.
    /// </summary>
    private bool isLock;
    private Vector2 touchMov;
    /// <summary>
    /// Flattened index of the object's grid cell, row * 5 + column; 12 is row 2, column 2, the
    /// centre cell that setMap leaves empty.
    /// </summary>
    private int qePos = 12;
    /// <summary>
    /// Grid indexed [row, column]. Row 0 is the top, since moving up subtracts 1 from the row. A 0
    /// is an empty cell and a 1 is a block.
    /// </summary>
    private int[,] map = new int[5, 5];

    void Start() {
        setMap();
    }

    void Update() {
        //获取移动方向
        if (Input.touchCount == 1) {
            if (Input.GetTouch(0).phase == TouchPhase.Moved) {
                touchMov = Input.GetTouch(0).deltaPosition;
                // A frame's delta picks an axis only when it is larger than 2 pixels on that axis
                // and larger than the other axis. For example, (5, 3) gives right, while (1.5, 0)
                // changes nothing and keeps the previous flag.
                if (touchMov.x > 2.0f && (Mathf.Abs(touchMov.x) > Mathf.Abs(touchMov.y))) {
                    flag = 1;
                    transform.rotation = Quaternion.Euler(0f, 0f, 90f);
                } else if (touchMov.x < -2.0f && (Mathf.Abs(touchMov.x) > Mathf.Abs(touchMov.y))) {
                    flag = 2;
                    transform.rotation = Quaternion.Euler(0f, 0f, 270f);
                } else if (touchMov.y > 2.0f && (Mathf.Abs(touchMov.y) > Mathf.Abs(touchMov.x))) {
                    flag = 3;
                    transform.rotation = Quaternion.Euler(0f, 0f, 180f);
                } else if (touchMov.y < -2.0f && (Mathf.Abs(touchMov.y) > Mathf.Abs(touchMov.x))) {
                    flag = 4;
                    transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                }
                // This is set on every Moved frame, even when no branch matched, so a short drag
                // still steps in the last chosen direction on release.
                isLock = true;
            }
        }
        //根据移动方向进行移动
        if (isLock) {
            if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                switch (flag) {
                    // The first test pushes, which needs a block next door and a free cell two
                    // columns over; column < 3 keeps column + 2 inside the grid. Otherwise the
                    // object steps right only if the next cell is already free. From 12 the push
                    // holds at the start: map[2,3] is 1 and map[2,4] is 0.
                    case 1:
                    //判断是否需要推动图标
                    if (qePos % 5 < 3 && map[qePos / 5, qePos % 5 + 2] == 0 && map[qePos / 5, qePos % 5 + 1] == 1) {
                        transform.Translate(1, 0, 0, Space.World);
                        // The object moves into the block's cell, so qePos already points there by
                        // the time the trigger fires.
                        qePos = cellIndex(qePos / 5, qePos % 5 + 1);
                        // This arms OnTriggerEnter2D to shift the block one more cell in the same
                        // direction.
                        state = flag;
                    } else if (qePos % 5 < 4 && map[qePos / 5, qePos % 5 + 1] == 0) {
                        transform.Translate(1, 0, 0, Space.World);
                        qePos = cellIndex(qePos / 5, qePos % 5 + 1);
                    }
                    break;
                    case 2:
                    // Same as the rightward case mirrored: column > 1 lets column - 2 stay at 0 or
                    // above.
                    if (qePos % 5 > 1 && map[qePos / 5, qePos % 5 - 2] == 0 && map[qePos / 5, qePos % 5 - 1] == 1) {
                        transform.Translate(-1, 0, 0, Space.World);
                        qePos = cellIndex(qePos / 5, qePos % 5 - 1);
                        state = flag;
                    } else if (qePos % 5 > 0 && map[qePos / 5, qePos % 5 - 1] == 0) {
                        transform.Translate(-1, 0, 0, Space.World);
                        qePos = cellIndex(qePos / 5, qePos % 5 - 1);
                    }
                    break;
                    case 3:
                    // Up lowers the row, so the push needs row > 1 and the plain step needs row >
                    // 0.
                    if (qePos / 5 > 1 && map[qePos / 5 - 2, qePos % 5] == 0 && map[qePos / 5 - 1, qePos % 5] == 1) {
                        transform.Translate(0, 1, 0, Space.World);
                        qePos = cellIndex(qePos / 5 - 1, qePos % 5);
                        state = flag;
                    } else if (qePos / 5 > 0 && map[qePos / 5 - 1, qePos % 5] == 0) {
                        transform.Translate(0, 1, 0, Space.World);
                        qePos = cellIndex(qePos / 5 - 1, qePos % 5);
                    }
                    break;
                    case 4:
                    // Down raises the row: row < 3 for a push, row < 4 for a plain step.
                    if (qePos / 5 < 3 && map[qePos / 5 + 2, qePos % 5] == 0 && map[qePos / 5 + 1, qePos % 5] == 1) {
                        transform.Translate(0, -1, 0, Space.World);
                        qePos = cellIndex(qePos / 5 + 1, qePos % 5);
                        state = flag;
                    } else if (qePos / 5 < 4 && map[qePos / 5 + 1, qePos % 5] == 0) {
                        transform.Translate(0, -1, 0, Space.World);
                        qePos = cellIndex(qePos / 5 + 1, qePos % 5);
                    }
                    break;
                }
                // The collider is switched on after every release, whether or not a step was
                // taken.
                transform.GetComponent<BoxCollider2D>().enabled = true;
                isLock = false;
            }
        }
    }

    //转换物体通过位置
    void OnTriggerEnter2D(Collider2D other) {
        // Only objects named ic1 to ic8 react; any other collider is ignored.
        switch (other.name) {
            case "ic1":
            case "ic2":
            case "ic3":
            case "ic4":
            case "ic5":
            case "ic6":
            case "ic7":
            case "ic8":
                switch (state) {
                    case 1:
                    other.gameObject.transform.Translate(1, 0, 0);
                    // qePos is already the block's old cell, so that cell is cleared and the next
                    // one in the push direction is marked. For example, at qePos 13 after pushing
                    // right, map[2,3] becomes 0 and map[2,4] becomes 1.
                    map[qePos / 5, qePos % 5] = 0;
                    map[qePos / 5, qePos % 5 + 1] = 1;
                    state = 0;
                    break;
                    case 2:
                    other.gameObject.transform.Translate(-1, 0, 0);
                    map[qePos / 5, qePos % 5] = 0;
                    map[qePos / 5, qePos % 5 - 1] = 1;
                    state = 0;
                    break;
                    case 3:
                    other.gameObject.transform.Translate(0, 1, 0);
                    map[qePos / 5, qePos % 5] = 0;
                    map[qePos / 5 - 1, qePos % 5] = 1;
                    state = 0;
                    break;
                    case 4:
                    other.gameObject.transform.Translate(0, -1, 0);
                    map[qePos / 5, qePos % 5] = 0;
                    map[qePos / 5 + 1, qePos % 5] = 1;
                    state = 0;
                    break;
                }
                break;
        }
    }

    //初始化地图数组
    private void setMap() {
        // Fills the border with 0 and the inner 3×3 with 1, then empties the centre, which leaves
        // eight blocks around the starting cell.
        for (byte i = 0; i < 5; ++i) {
            for (byte j = 0; j < 5; ++j) {
                if (i > 0 && i < 4) {
                    if (j > 0 && j < 4) {
                        map[i, j] = 1;
                    } else {
                        map[i, j] = 0;
                    }
                } else {
                    map[i, j] = 0;
                }
            }
        }

        map[2, 2] = 0;
    }

    //二维坐标转一维下标
    private int cellIndex(int a, int b) {
        // Row and column to flat index: (2, 3) gives 13, the reverse of qePos / 5 and qePos % 5.
        return a * 5 + b;
    }
}
