/*
 * Loads the intro scene once 30 seconds pass with no movement, fire or boomerang input.
 */
using UnityEngine;

public class ReplayIntro : MonoBehaviour {

	private float TimeBeforeIntro = 30;
	private float count;
	private bool introCall;
	
	// Use this for initialization
	void Start () {
		introCall = false;
		count = 0;
	}
	
	// Update is called once per frame
	void Update () {
		count += Time.deltaTime;
		
		// introCall keeps LoadIntro to one call while count keeps growing on later frames.
		if(count >= TimeBeforeIntro && !introCall)
		{
			introCall = true;
			LoadIntro();
		}

		if(Input.GetAxis ("Vertical") != 0
		   || Input.GetAxis ("Horizontal") != 0
		   || Input.GetAxis ("Fire1") != 0
		   || Input.GetAxis ("BoomerangH") != 0
		   || Input.GetAxis ("BoomerangV") != 0)
		{
			// Any nonzero axis restarts the idle timer, so only unbroken idle time counts.
			count = 0;
		}
	}

	void LoadIntro()
	{
		Application.LoadLevel("intro");
	}
}
