/*
 * Hero unit: it caps its velocity, rights itself when not engaged, trades contact damage with
 * Monster and Boss objects at most once per second, and turns to face monsters entering its
 * trigger. Hazards and rooms reach it via SendMessage with Damage, Heal, applyDOT, applyDebuff,
 * removeDebuff and inBossRoom. Health is Mob's CurrentHp; at zero it plays a sound, spawns blood,
 * notifies the GameController object and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hero : Mob {

    /// <summary>
    /// Monsters currently overlapping a trigger on this object; while it is non-empty the upright
    /// reset in FixedUpdate is skipped.
    /// </summary>
    ArrayList inCombatWith = new ArrayList();
    /// <summary>
    /// Shared by both collision handlers, so contact damage lands once per second in total.
    /// </summary>
    float cooldown;
    Rigidbody2D rb;
    /// <summary>
    /// clips[0] plays on dealing damage, clips[1] on taking it and clips[2] on death, so at least
    /// three must be assigned.
    /// </summary>
    public AudioSource[] clips;
	bool antiMagic;
	bool weaken;
    public GameObject bloodSplatter;
    public GameObject system;
	public GameObject boss;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // system and boss are found by tag, replacing Inspector values; boss is null when no
        // Boss-tagged object exists.
        system = GameObject.FindGameObjectWithTag("GameController");
        CurrentHp = MaxHp;
        boss = GameObject.FindGameObjectWithTag("Boss");
    }

    void FixedUpdate()
    {
        rb.velocity = Vector2.ClampMagnitude(rb.velocity, Spd);
        // eulerAngles.z is in the 0 to 360 range, so this holds for any z of 90 or more, e.g. 350
        // (a 10 degree clockwise tilt) resets while 45 does not.
        if(transform.eulerAngles.z >= 90 || transform.eulerAngles.z <= -90) {
            if(inCombatWith.Count == 0) {
                transform.rotation = new Quaternion(0, 0, 0, 1);
            }
        } 
        // Clearing angular velocity stops collisions from leaving the body spinning.
        rb.angularVelocity = 0.0f;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "Boss" || col.gameObject.tag == "Monster")
        {     
            if(Time.time >= cooldown){
                col.gameObject.SendMessage("Damage", Dmg);
                cooldown = Time.time + 1.0f;
                clips[0].enabled = true;
                clips[0].Play();
            }
        }
    }

    void OnCollisionStay2D(Collision2D col)
    {
        if(col.gameObject.tag == "Boss" || col.gameObject.tag == "Monster")
        {            
            if(Time.time >= cooldown){
                col.gameObject.SendMessage("Damage", Dmg);
                cooldown = Time.time + 1.0f;
                clips[0].Play();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col) {
        if(col.gameObject.tag == "Monster")
        {
            rb.velocity = new Vector2(0f, 0f);
		    // Velocity is zeroed first; the look rotation is reduced to its z and w parts, a turn
		    // about z only.
		    Quaternion look = Quaternion.LookRotation(col.transform.position - transform.position, transform.TransformDirection(Vector3.up));
            transform.rotation = new Quaternion(0, 0,  look.z, look.w);
            // An entry is added per enter event, and Remove drops only the first matching one.
            inCombatWith.Add(col.gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D col) {
        if(col.gameObject.tag == "Monster")
            inCombatWith.Remove(col.gameObject);
    }

    /// <summary>
    /// weaken doubles incoming damage, e.g. 5 becomes 10; the CurrentHp setter floors negatives at
    /// 0, so overkill also lands on exactly 0 and triggers death.
    /// </summary>
    private void Damage(int dmgTaken) {
        // Apply damage to the hit 
        clips[1].enabled = true;
        clips[1].Play();
        if(weaken) {
            CurrentHp = CurrentHp - 2*dmgTaken;
        }  
        else{
            CurrentHp = CurrentHp - dmgTaken;
        }
        if( CurrentHp == 0) {
            clips[2].enabled = true;
            clips[2].Play();
            Instantiate(bloodSplatter, transform.position, transform.rotation);
            // The GameController object is told of the death before Destroy removes this object at
            // frame end.
            system.SendMessage("HeroDeath");
            Destroy(gameObject);
        }
    }

	/// <summary>
	/// Does nothing under antiMagic; otherwise capped at MaxHp, e.g. 90 + 20 with MaxHp 100 gives
	/// 100.
	/// </summary>
	void Heal(int healed){
		if(!antiMagic) {
            if(CurrentHp + healed < MaxHp) {
                CurrentHp = CurrentHp + healed;
            }
            else {
                CurrentHp = MaxHp;
            }
		}
	}
	
	void applyDOT(int dotdmg){
		StartCoroutine(DOT(dotdmg));
	}
	
	/// <summary>
	/// The time check runs before each half-second wait, giving about 20 ticks, e.g. dotdmg 2 deals
	/// about 40.
	/// </summary>
	IEnumerator DOT(int dotdmg) 
	{
	    float startTime = Time.time;
		while(Time.time - startTime < 10.0f) {
            yield return new WaitForSeconds(0.500f);
			Damage(dotdmg);
		}
	}
	
	/// <summary>
	/// Unknown type strings are ignored; slow uses integer division, so an odd Spd of 5 halves to 2
	/// and removeDebuff then restores 4.
	/// </summary>
	void applyDebuff(string type){
		switch(type) {
			case "antiMagic":
				antiMagic = true;
			break;
            case "slow":
				Spd = Spd / 2;
			break;
			case "weaken":
				weaken = true;
			break;
		}
	}
	
	void removeDebuff(string type){
		switch(type) {
			case "antiMagic":
                antiMagic = false;
			break;
            case "slow":
				Spd = Spd * 2;
			break;
			case "weaken":
				weaken = false;
			break;
		}
	}
	
	/// <summary>
	/// Turns about z toward the boss, e.g. a boss straight above gives 90 degrees; does nothing if
	/// no boss was found or it was destroyed.
	/// </summary>
	void inBossRoom(){
        if (boss != null) {
            Vector3 dir = boss.transform.position - transform.position;
            dir.Normalize();
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0f, 0f, angle);
        }
	}
}
