/*
 * Damages a Hero it strikes, then destroys itself on any collision.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
    public int Dmg;
	private void OnCollisionEnter2D(Collision2D col) {
		if(col.gameObject.tag == "Hero") {
			col.gameObject.SendMessage("Damage", Dmg);
		}
		Destroy(gameObject);
	}
}
