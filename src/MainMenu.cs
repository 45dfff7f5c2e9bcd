/*
 * Menu scene controller. Start shows the best score from PlayerPrefs, fades the menu and score in
 * after half a second, and creates the persistent sound manager if none tagged one exists. Play
 * plays the button sound, and a quarter second later the music fades and the "Test" scene loads.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

    public TweenAlpha menuAppear;
    public UILabel scoreLabel;

    public GameObject soundManager;

    public AudioSource playButton;
    bool playCalled = false;

	// Use this for initialization
	void Start () {
        // GetInt returns 0 for a missing key, so this writes the key on first run without changing
        // a stored best.
        if (PlayerPrefs.GetInt("Score") == 0)
        {
            PlayerPrefs.SetInt("Score", 0);
        }

        scoreLabel.text = "Meilleur Score\r\n \r\n" + PlayerPrefs.GetInt("Score").ToString();
        Invoke("Init", 0.5f);

        GameObject instance = GameObject.FindGameObjectWithTag("SoundManager");

        if (!instance)
        {
            Instantiate(soundManager, Vector3.zero, Quaternion.identity);
        }
	}

    void Init()
    {
        menuAppear.Play(true);
        scoreLabel.gameObject.SetActive(true);
        scoreLabel.GetComponent<TweenAlpha>().Play(true);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Play()
    {
        // playCalled stays true, so only the first press takes effect.
        if (!playCalled)
        {
            playButton.Play();
            Invoke("LoadLevel", 0.25f);
            playCalled = true;
        }
    }

    void LoadLevel()
    {
        SoundManager.Instance.FadeOutMusic();
        Application.LoadLevel("Test");
    }
}
