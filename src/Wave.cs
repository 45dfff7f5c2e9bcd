/*
 * Hides each listed Vortex at start and marks it as the wave's, then reactivates one every quarter
 * second in array order until all have appeared.
 */
using UnityEngine;

public class Wave : MonoBehaviour {

	public Vortex[] spawn;
	[HideInInspector]
	public int numberOfEnemy;
	private int numberInstantiate;
	[HideInInspector]
	public int numberKill;

	// Use this for initialization
	void Start () {
		for(int i = 0; i < spawn.Length; i ++)
		{
			spawn[i].waveSon = true;
			spawn[i].gameObject.SetActive(false);
		}
		numberOfEnemy = spawn.Length;
		InvokeRepeating ("Appear", 0.25f, 0.25f);
	}

	void Appear()
	{
		spawn[numberInstantiate].gameObject.SetActive(true);
		
		numberInstantiate ++;
		if(numberOfEnemy <= numberInstantiate)
		{
			CancelInvoke ("Appear");
		}
	}
}
