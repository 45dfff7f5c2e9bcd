/*
 * A spawn effect: at 0.75 seconds it creates the enemy prefab indexed by difficulty, half
 * transparent; at one second it makes the enemy opaque and hides its own sprite. After that enemy
 * is destroyed, it destroys itself, telling its parent Wave first when flagged.
 */
using UnityEngine;

public class Vortex : MonoBehaviour {

	public GameObject[] enenemies;
	public int difficulty;
	[HideInInspector]
	public bool waveSon;
	private GameObject enemy;
	private bool ready;

	// Use this for initialization
	void Start () {
		Invoke("SetEnemy", 0.75f);
		Invoke("Hide", 1f);
		GetComponent<Animator>().SetInteger ("level", difficulty);
	}
	
	void SetEnemy()
	{
		enemy = Instantiate(enenemies[difficulty], transform.position, Quaternion.identity) as GameObject;
		enemy.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0.5f);
		ready = true;
	}
	
	void Hide()
	{
		if(enemy)
		{
			enemy.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1);
		}
		GetComponent<SpriteRenderer>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// ready is false until SetEnemy runs, so the empty enemy slot before spawning is not taken
		// as a kill.
		if(ready && !enemy)
		{
			Delete ();
			ready = false;
		}
	}
	
	void Delete()
	{
		if(waveSon)
		{
			transform.parent.GetComponent<Wave>().numberKill ++;
		}
		Destroy(gameObject);
	}
}
