/*
 * Fires the arrow prefab every interval seconds, rotated 90 degrees about z from this object's
 * rotation.
 */
using UnityEngine;

public class Shooter : MonoBehaviour {
    float cooldown;
    public GameObject arrow;
    public float interval;


void FixedUpdate()
{
  // cooldown starts at 0, so the first arrow fires on the first physics step.
  if(Time.time>=cooldown){
    Quaternion rot = new Quaternion();
    rot.eulerAngles = transform.rotation.eulerAngles + new Vector3(0, 0, 90);
    Instantiate(arrow, transform.position, rot);
    cooldown = Time.time + interval;
  }
}
}
