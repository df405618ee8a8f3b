/*
 * Stretches a blood sprite to a random size, then fades it by alphaStep each physics step and
 * destroys it once almost transparent.
 */
using UnityEngine;

public class BloodFade : MonoBehaviour
{
    SpriteRenderer r;
    public float alphaStep;

    void Start()
    {
        r = GetComponent<SpriteRenderer>();
        transform.localScale = new Vector3(Random.Range(0.5f, 3), Random.Range(0.5f, 3), 0);     
    }

    void FixedUpdate()
    {
        r.color -= new Color(0, 0, 0, alphaStep);

        if (r.color.a < 0.01) {
            Destroy(gameObject);
        }
    }
}
