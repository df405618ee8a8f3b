/*
 * Sends inBossRoom to a Hero on every physics step it stays inside.
 */
using UnityEngine;

public class BossRoomAura : MonoBehaviour {
    void OnTriggerStay2D(Collider2D col){
        if(col.gameObject.tag == "Hero")
        {
            col.SendMessage("inBossRoom");
        }
     }
}
