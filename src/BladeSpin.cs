/*
 * Spins five degrees each physics step and damages a Hero whenever a collision begins.
 */
using UnityEngine;

public class BladeSpin : MonoBehaviour
{
    public int Dmg;
    void FixedUpdate() {
        transform.Rotate(0, 0, 5);
    }

    void OnCollisionEnter2D(Collision2D col) {
		if(col.gameObject.tag == "Hero") {
			col.gameObject.SendMessage("Damage", Dmg);
		}
	}
}
