/*
 * Adds health and death handling on top of movement. LoseLife subtracts damage. A surviving enemy
 * becomes semi-transparent on another layer for half a second, until StopInvulnerability restores
 * it. At zero life or below, the hero plays its death animation, shakes the camera with a gunshot
 * after one second and is destroyed after two, while any other entity spawns its FX and dies at
 * once.
 */
using UnityEngine;

public class LifeMethods : MoveCapability
{
    [HideInInspector]
    public bool invulnerable;

    [Header("Life Methods : ")]
	public int life = 1;
    [HideInInspector]
    public bool alive = true;

    public ParticleSystem FX;

	public void AddLife(int bonus)
	{
		life += bonus;
	}
	
	public void LoseLife(int malus)
	{
        // Set on every hit, but only the enemy branch schedules StopInvulnerability to clear it
        // again.
        invulnerable = true;
		life -= malus;
        if (gameObject.tag == "Enemy" && life > 0)
        {
            GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0.5f);
            gameObject.layer = LayerMask.NameToLayer("invulnerable");
            Invoke("StopInvulnerability", 0.5f);
            
        }	
		if (life <= 0)
        {
            if (gameObject.tag == "Hero")
            {
                // alive keeps further hits during the two-second death delay from scheduling
                // GunShot and Die again.
                if (alive)
                {
                    gameObject.GetComponent<Animator>().SetBool("dead", true);
                    alive = false;
                    Invoke("GunShot", 1f);
                    Invoke("Die", 2f);
                    gameObject.layer = LayerMask.NameToLayer("enemyiddle");
                }
            }
            else
            {
                Instantiate(FX, transform.position, Quaternion.identity);
                Die();
            }
        }
	}

    void StopInvulnerability()
    {
        gameObject.layer = LayerMask.NameToLayer("Enemy");
        GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1f); 
        invulnerable = false;
    }

    void GunShot()
    {
        // Expects the hero to be a child of the GameManager object.
        transform.parent.GetComponent<GameManager>().effectManager.Shake();
        SoundManager.Instance.PlayGunShot();
    }

    protected virtual void Die()
    {	
        if (gameObject)
            Destroy(gameObject);
    }
}
