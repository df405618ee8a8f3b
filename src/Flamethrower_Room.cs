/*
 * Mirrors itself horizontally every 0.1 seconds and, at most once per second, starts a
 * damage-over-time effect on each Hero inside its box collider.
 */
using UnityEngine;

public class Flamethrower_Room : MonoBehaviour
{
    private float cooldown;
    public int damagePerTick;

void Start()
    {
      cooldown = 0.0f;
      // Start replaces any Inspector value of damagePerTick with 2.
      damagePerTick = 2;
      Invoke("FlipFire", 0.1f);
    }
    void FlipFire()
    {
      this.transform.localScale = new Vector3(-this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);
      Invoke("FlipFire", 0.1f);
    }

    void FixedUpdate()
    {
      if(Time.time>cooldown){
        // The overlap area spans the box collider's world bounds; cooldown is set only when a Hero
        // is found, so the scan repeats every physics step until one is.
        Collider2D[] collider = Physics2D.OverlapAreaAll(this.gameObject.GetComponent<BoxCollider2D>().bounds.max, this.gameObject.GetComponent<BoxCollider2D>().bounds.min);
        foreach(Collider2D col in collider)
        {
           if(col.tag == "Hero")
           {
                col.gameObject.SendMessage("applyDOT", damagePerTick);
                // Each applyDOT starts a separate ten-second effect on the Hero, so staying inside
                // stacks a new one every second.
                cooldown = Time.time + 1.0f;
           }
        }
      }
    }
}
