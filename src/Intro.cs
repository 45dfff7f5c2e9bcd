/*
 * Plays a timed intro sequence in which each step schedules the next with Invoke. After 3 seconds
 * the dedication fades out while the curtain and quote fade in and the particles stop. Eight
 * seconds later the signature appears, two seconds after that both texts fade out, and 1.25
 * seconds later the menu scene loads, about 14.25 seconds in all.
 */
using UnityEngine;

public class Intro : MonoBehaviour {

	public TweenAlpha dedicace;
	public TweenAlpha citation;
	public TweenAlpha signature;
	public TweenAlpha rideau;
	public ParticleSystem part;

	// Use this for initialization
	void Start () {
        Invoke("HideDedicace", 3f);
	}
	
	void HideDedicace()
    {
        dedicace.Play(false);
        rideau.gameObject.SetActive(true);
        rideau.Play(true);
        citation.gameObject.SetActive(true);
        citation.Play(true);
        Invoke("ShowAutor", 8f);
        part.Stop();
    }

    void ShowAutor()
    {
        signature.gameObject.SetActive(true);
        signature.Play(true);
        Invoke("HideAll", 2f);
    }

    void HideAll()
    {
        citation.Play(false);
        signature.Play(false);
        Invoke("ToMenu", 1.25f);
    }

    void ToMenu()
    {
        Application.LoadLevel("menu");
    }
}
