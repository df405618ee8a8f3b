using UnityEngine;

public class Dark_Aura : MonoBehaviour
{
    void Start()
    {
        Invoke("Dark_Aura_Damage", 1f);
    }
    void Update()
    {

    }

    void Dark_Aura_Damage(Vector3 location, float radius, float damage)
    {
        Collider[] hitColliders = Physics.OverlapSphere(location, radius);
        foreach (Collider collider in hitColliders) {
            GameObject g = collider.gameObject;
            if (g.tag == "Hero")
            {
                gameObject.SendMessage("Damage", 5.0f);
            }
        }
        Invoke("Dark_Aura_Damage", 1f);
    }
}
