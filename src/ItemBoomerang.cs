/*
 * Pickup that gives one boomerang to the hero touching it, hides its sprite, plays its sound and
 * removes itself half a second later.
 */
using UnityEngine;

public class ItemBoomerang : MonoBehaviour {

    bool taken;

    void OnTriggerEnter2D(Collider2D other)
    {
        // taken blocks a second pickup during the half second the object and its collider still
        // exist.
        if (other.tag == "Hero" && !taken)
        {
            Player player = other.GetComponent<Player>();
            player.NumberOfBoomerangs += 1;
            taken = true;
            transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
            GetComponent<AudioSource>().Play();
            // The delay lets the pickup sound play before the object and its AudioSource are
            // destroyed.
            Invoke("Delete", 0.5f);
        }
    }

    void Delete()
    {
        Destroy(gameObject);
    }
}
