/*
 * Drives the boss enemy, which gets its damage and hit points from Mob. While gameState is on, it
 * spawns a zombie at its first child every ZombieInterval seconds; GameController flips gameState
 * through "ToggleState" at the start and end of each round. Heroes touching it take Dmg at most
 * once per second, through one cooldown shared by both collision callbacks. Heroes inside its
 * trigger take DarkAuraDmg once per pulse, while the second child's scale animates the wave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss : Mob {

    public int DarkAuraDmg;
    public float DarkAruaInterval;
    /// <summary>
    /// Next time the aura may hurt heroes; it is set from animationCooldown one physics step late,
    /// by DelayCoolDownReset.
    /// </summary>
    private float darkAuraCoolDown;
    private float animationCooldown;
    private float cooldown;
    private float zombieCoolDown;
    public float ZombieInterval;
    public GameObject zombie;
    private Transform spawnpoint;
    private bool gameState;
    private Transform wave;
    public GameObject system;

	void Start () {
        spawnpoint = transform.GetChild(0);
        CurrentHp = MaxHp;
        wave = transform.GetChild(1);
	}

    void FixedUpdate() {
        if(Time.time > zombieCoolDown && gameState) {
            Instantiate(zombie, spawnpoint.position, spawnpoint.rotation);
            zombieCoolDown = Time.time + ZombieInterval;
        }   
    }

	void OnCollisionEnter2D(Collision2D col) {
        if(col.gameObject.tag == "Hero") {
		    // Shares cooldown with OnCollisionStay2D, so contact damage lands at most once per
		    // second whichever callback fires.
		    if(Time.time >= cooldown) {
				col.gameObject.SendMessage("Damage", Dmg);
				cooldown = Time.time + 1.0f;
		    }
	    }
	}

    void OnCollisionStay2D(Collision2D col) {
        if(col.gameObject.tag == "Hero") {
		    if(Time.time >= cooldown) {
				col.gameObject.SendMessage("Damage", Dmg);
				cooldown = Time.time + 1.0f;
		    }
	    }
    }

    void OnTriggerStay2D(Collider2D col) {
        if(col.gameObject.tag == "Hero" && Time.time >= animationCooldown) {
            StartCoroutine(PulseDelay());
            animationCooldown = Time.time + DarkAruaInterval;
        }
        // Every hero still inside the trigger during this step passes the check, because
        // darkAuraCoolDown is only moved forward after the step ends.
        if(col.gameObject.tag == "Hero" && Time.time >= darkAuraCoolDown) {
            col.gameObject.SendMessage("Damage", DarkAuraDmg);
            StartCoroutine(DelayCoolDownReset() );
        }
    }

    /// <summary>
    /// Waiting a fixed step lets each hero in the aura take the pulse's damage before the cooldown
    /// closes; it is then aligned with the next pulse time.
    /// </summary>
    IEnumerator DelayCoolDownReset() 
	{
        yield return new WaitForFixedUpdate();
        darkAuraCoolDown = animationCooldown;
	}

	void Damage(int dmgTaken) {
		CurrentHp = CurrentHp - dmgTaken;
		if( CurrentHp == 0) {
			system.SendMessage("GameOver");
			Destroy(gameObject);
		}
	}

    /// <summary>
    /// Zeroing the aura cooldown lets the first pulse of a new phase hit at once.
    /// </summary>
    void ToggleState() {
        gameState = !gameState;
        darkAuraCoolDown = 0;
    }

    /// <summary>
    /// Grows the wave by 0.1 per resume, about once per frame since 0.001 s is shorter than a
    /// frame. From 0.5 that takes 35 steps to reach 4, and then it snaps back to 0.5.
    /// </summary>
    IEnumerator PulseDelay() 
	{
        while(wave.localScale.x < 4.0f){
            yield return new WaitForSeconds(0.001f);
            wave.localScale = wave.localScale + new Vector3(0.1f, 0.1f, 0);
        }
        wave.localScale = new Vector3(0.5f, 0.5f, 0);
	}
}
