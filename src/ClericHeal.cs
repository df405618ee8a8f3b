/*
 * Heals a Hero inside its trigger by 20, at most once per second.
 */
using UnityEngine;

public class ClericHeal : MonoBehaviour {
    private float cooldown;

    void OnTriggerStay2D(Collider2D col){
        if(col.gameObject.tag == "Hero" && Time.time >= cooldown){

            col.gameObject.SendMessage("Heal", 20);
            cooldown = Time.time + 1.0f;
        }
     }

}
