/*
 * A pickup that adds its value to the game manager's score when a Hero-tagged collider enters,
 * then hides, plays a sound and destroys itself.
 */
using UnityEngine;

public class PurseItem : MonoBehaviour {
	public int value = 50;
	/// <summary>
	/// Blocks a second entry from scoring again during the half-second before deletion.
	/// </summary>
	private bool taken = false;
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Hero" && !taken)
		{
			other.transform.parent.GetComponentInParent<GameManager>().scoreManager.score += value;
			taken = true;
			transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
			GetComponent<AudioSource>().Play();
			Invoke("Delete", 0.5f);
		}
	}
	
	void Delete()
	{
		Destroy(gameObject);
	}
}
