/*
 * Counts the pendulum's entries into triggers named "guoguan", and colours each one green on entry
 * and red on exit.
 */
using UnityEngine;

public class L17_pendulum : MonoBehaviour {
  byte state;

  public byte State{
    get{return state;}
  }
  //如果碰到过目标点，则计数
  void OnTriggerEnter2D(Collider2D other){
    if(other.name == "guoguan"){
      state++;
      other.GetComponent<SpriteRenderer>().color = new Color32(0, 255, 0, 255);
      transform.GetComponent<AudioSource>().Play();
    }
  }
  //如果离开过目标点，则印记变红
  void OnTriggerExit2D(Collider2D other){
    if(other.name == "guoguan"){
      other.GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 255);
    }
  }
}
