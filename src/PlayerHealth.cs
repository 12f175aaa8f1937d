/*
 * Holds an integer health that damage clamps at zero, with every hit also stunning the
 * playerController that Start caches, so TakeDamage must not be called before Start.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour {

    private playerController cntrl;
    public int fullHealth = 3;

    /// <summary>
    /// Starts at 3 regardless of fullHealth until ResetHealth is called.
    /// </summary>
    private int health = 3;



    // Use this for initialization
    void Start () {
        cntrl = gameObject.GetComponent<playerController>();
	}
	
    public int GetHealth()
    {
        return health;
    }

    public void SetHealth(int amount)
    {
        health = amount;
    }

    public void ResetHealth()
    {
        health = fullHealth;
    }

    public void TakeDamage(int dmg)

    {
        health -= dmg;
        if (health < 0) { health = 0; }
        cntrl.Stun();
    }

    public void TakeDamage(int dmg, float stunTime)

    {
        health -= dmg;
        if (health < 0) { health = 0; }
        cntrl.Stun(stunTime);
    }

    /// <summary>
    /// No upper bound is applied, so health can exceed fullHealth.
    /// </summary>
    public void Heal(int amount)
    {
        health += amount;
    }


}
