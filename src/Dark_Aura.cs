/*
 * Starting one second after Start, damages each Hero collider that overlaps a circle of radius
 * around this object, once every second.
 */
using UnityEngine;

public class Dark_Aura : MonoBehaviour
{
    public float radius;
    public int damage;

    void Start()
    {
        Invoke("Dark_Aura_Damage", 1f);
    }
    void Update()
    {

    }

    void Dark_Aura_Damage()
    {
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, radius);
        foreach (Collider2D collider in hitColliders) {
            GameObject g = collider.gameObject;
            if (g.tag == "Hero")
            {
                g.SendMessage("Damage", damage);
            }
        }
        // Rescheduling itself at the end keeps the one-second pulse repeating.
        Invoke("Dark_Aura_Damage", 1f);
    }
}
