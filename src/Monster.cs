/*
 * Enemy unit: it caps its velocity, resets its facing when disengaged, deals contact damage to a
 * Hero at most once per second, and turns toward a Hero entering its trigger. Damage arrives
 * through SendMessage, and reaching zero health spawns blood and destroys the monster.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Monster : Mob {

    float cooldown;
    Rigidbody2D rb;
	public GameObject bloodSplatter;
    /// <summary>
    /// Heroes currently overlapping a trigger on this object; while it is non-empty the facing
    /// reset is skipped.
    /// </summary>
    public ArrayList inCombatWith = new ArrayList();

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        CurrentHp = MaxHp;
    }

    void FixedUpdate()
    {
        rb.velocity = Vector2.ClampMagnitude(rb.velocity, Spd);
        if(transform.eulerAngles.z >= 90 || transform.eulerAngles.z <= -90) {
            if(inCombatWith.Count == 0) {
                // (0,0,-1,0) is a 180 degree turn about z; since 180 still passes the test, a
                // disengaged monster is held at 180 each step, while angles below 90 are left
                // alone.
                transform.rotation = new Quaternion(0, 0, -1, 0);
            }
        } 
        rb.angularVelocity = 0.0f;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "Hero")
        {
            // cooldown is shared with the stay handler, so a hit here blocks the next one for a
            // second.
            if(Time.time >= cooldown){
                col.gameObject.SendMessage("Damage", Dmg);
                cooldown = Time.time + 1.0f;
            }
        }
    }

    void OnCollisionStay2D(Collision2D col)
    {
        if(col.gameObject.tag == "Hero")
        {            
            if(Time.time >= cooldown){
                col.gameObject.SendMessage("Damage", Dmg);
                cooldown = Time.time + 1.0f;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col) {
        if(col.gameObject.tag == "Hero") {
		    rb.velocity = new Vector2(0f,0f);
		    // Velocity is zeroed; only the z and w parts of the look rotation are kept, so it
		    // turns about z alone.
		    Quaternion look = Quaternion.LookRotation(col.transform.position - transform.position, transform.TransformDirection(Vector3.up));
            transform.rotation = new Quaternion(0, 0,  look.z, look.w);
            inCombatWith.Add(col.gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D col) {
        if(col.gameObject.tag == "Hero")
            inCombatWith.Remove(col.gameObject);
    }

    /// <summary>
    /// There is no weaken doubling, sound or death notice here; the CurrentHp setter floors at 0,
    /// so any killing blow triggers the check.
    /// </summary>
    private void Damage(int dmgTaken) {
        // Apply damage to the hit 
        CurrentHp = CurrentHp - dmgTaken;
        if( CurrentHp == 0) {
			Instantiate(bloodSplatter, transform.position, transform.rotation);
			Destroy(gameObject);
        }
    }
}
