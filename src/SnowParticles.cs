using UnityEngine;

public class SnowParticles : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Draws the snow on the Foreground sorting layer, in front of the scene.
		particleSystem.renderer.sortingLayerName = "Foreground";
	}
}
