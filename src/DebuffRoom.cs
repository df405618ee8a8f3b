/*
 * A Hero entering the trigger gets the debuff named by type, and the same debuff is removed on
 * exit, so it lasts only while inside.
 */
using UnityEngine;

public class DebuffRoom : MonoBehaviour
{
    public string type;
    
    void OnTriggerEnter2D(Collider2D col){
        if(col.gameObject.tag == "Hero")
        {
            col.gameObject.SendMessage("applyDebuff", type);
        }
    }

       void OnTriggerExit2D(Collider2D col){
        if(col.gameObject.tag == "Hero")
        {
            col.gameObject.SendMessage("removeDebuff", type);
        }
    }
}
