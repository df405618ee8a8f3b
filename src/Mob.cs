/*
 * Base class of Hero and Monster holding serialized damage, max health, speed and current health.
 * Dmg and MaxHp are read-only properties, while Spd and CurrentHp can be set.
 */
using UnityEngine;

public abstract class Mob : MonoBehaviour {
    [SerializeField]
    protected int dammage;
    public int Dmg {
		get {
			return dammage;
		}
    }

    [SerializeField]
    private int maxhealth;
    [SerializeField]
    private int speed;
    public int Spd {
        get {
            return speed;
        }
        set {
            speed = value;
        }
    }

    public int MaxHp {
        get {
            return maxhealth;
        }
    }

    [SerializeField]
    private int curentHealth;
    public int CurrentHp {
        get {
            return curentHealth;
        }
        set {
            // Negative values store 0, e.g. 3 minus 5 gives 0, which the death checks depend on.
            if(value >= 0)
                curentHealth = value;
            else
                curentHealth = 0;
        }
    }
}
