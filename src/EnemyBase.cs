using UnityEngine;

/// <summary>
/// An enemy: walks toward the hero and, when it dies, leaves one of its drops where it fell.
/// </summary>
public class EnemyBase : LifeMethods
{
    public GameObject[] drops;

    void Update()
    {
        GameObject hero = GameObject.FindGameObjectWithTag("Hero");

        if (hero)
        {
            MoveToTarget(hero.transform.position);
        }
    }

    protected override void Die()
    {
        Instantiate(drops[Random.Range(0, drops.Length)], transform.position, Quaternion.identity);
        base.Die();
    }
}
