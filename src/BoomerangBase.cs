using UnityEngine;

/// <summary>
/// A thrown boomerang: flies out along its direction, then comes back to its thrower, who catches it.
/// </summary>
public class BoomerangBase : MoveCapability
{
    [HideInInspector]
    public GameObject thrower;
    [HideInInspector]
    public int combo;

    float flightTime = 0.5f;
    float catchDistance = 0.3f;
    float flown;

    public void SetDirection(float x, float y)
    {
        direction = new Vector3(x, y, 0);
    }

    void FixedUpdate()
    {
        if (!thrower)
        {
            Destroy(gameObject);
            return;
        }

        flown += Time.fixedDeltaTime;
        if (flown < flightTime)
        {
            MoveToDirection(direction);
            return;
        }

        MoveToTarget(thrower.transform.position);
        if (Vector3.Distance(transform.position, thrower.transform.position) < catchDistance)
        {
            thrower.GetComponent<Player>().NumberOfBoomerangs++;
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            EnemyBase enemy = other.GetComponent<EnemyBase>();
            if (!enemy.invulnerable)
            {
                enemy.LoseLife(1);
                combo++;
            }
        }
    }
}
