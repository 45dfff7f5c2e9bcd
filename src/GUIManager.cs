/*
 * Runs the in-game HUD and the round's opening and closing sequences. Start shows the drapes, then
 * a chain of Invoke calls raises them, plays the song for the current act, and shows and later
 * hides the tutorial tweens. Each frame Update copies the boomerang count, score and hearts from
 * the player and score manager, and creates a combo label for any boomerang handed over. Once the
 * player is gone, it lowers the drapes and stops the particles. It then shows the final score,
 * stores a new best in PlayerPrefs and sets gameOver so GameManager accepts input to leave.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour {

    GameManager parent;
    public Camera cam;

    public UILabel boomerangCount;
    public UILabel scoreLabel;
    
    public GameObject[] hearts;
    int numberOfHeart = 4;

    public UILabel multiplicator;

    [HideInInspector]
    public BoomerangBase boomerang;

    public UILabel acteLabel;
    public UI2DSprite resumeSprite;
    public Sprite[] acteSprite;

    public TweenPosition drapes;

    bool callDeath;
    public UILabel endScore;

    public TweenPosition[] tuto;

	// Use this for initialization
	void Start ()
    {
        drapes.gameObject.SetActive(true);
        parent = transform.parent.GetComponent<GameManager>();
        Invoke("UpDrapes", 1f);
	}

    void ShowTuto()
    {
        tuto[0].gameObject.SetActive(true);
        tuto[1].gameObject.SetActive(true);

        Invoke("HideTuto", 5.5f);
    }

    void HideTuto()
    {
        tuto[0].Play(false);
        tuto[1].Play(false);
    }

    void UpDrapes()
    {
        parent.effectManager.flower.Play();
        drapes.Play(true);

        // Songs are indexed as act plus one because index 0 is the song played at the end of a
        // round.
        SoundManager.Instance.PlaySong(SoundManager.Instance.musics[parent.enemyManager.acte+1]);
        Invoke("ShowTuto", 1.5f);
    }

    void DownDrapes()
    {
        drapes.Play(false);
        parent.effectManager.flower.Stop();
        parent.effectManager.leaf.Stop();
        parent.effectManager.snow.Stop();
        Invoke("EndScore", 2f);
    }
	
	// Update is called once per frame
	void Update ()
    {
        boomerangCount.text = " x " + parent.player.NumberOfBoomerangs.ToString();
        scoreLabel.text = parent.scoreManager.score.ToString();
        UpdateLifeLabel();

        // A boomerang handed over by the Player gets its own combo label, which follows it.
        if (boomerang)
        {
            UILabel label = Instantiate(multiplicator, boomerang.transform.position, Quaternion.identity) as UILabel;
            label.transform.parent = transform;
            label.GetComponent<Multiplicator>().boomerang = boomerang;
            boomerang = null;
        }

        // callDeath makes sure DownDrapes is scheduled only once.
        if (parent.player == null && !callDeath)
        {
            Invoke("DownDrapes", 1f);
            callDeath = true;
        }
	}

    public void ActeUpEffect()
    {
        resumeSprite.sprite2D = acteSprite[parent.enemyManager.acte];
        // The label is one-based, so act index 1 shows "Acte 2".
        acteLabel.text = "Acte " + (parent.enemyManager.acte + 1).ToString();
        acteLabel.GetComponent<TweenAlpha>().Play(false);
        Invoke("HideActe", 3f);
        SoundManager.Instance.FadeOutMusic();
        // The fade runs for half a second, then PlaySong stops it and restores full volume for the
        // next act's song.
        Invoke("NextSong", 0.5f);
    }

    void NextSong()
    {
        SoundManager.Instance.PlaySong(SoundManager.Instance.musics[parent.enemyManager.acte+1]);
    }

    void HideActe()
    {
        acteLabel.GetComponent<TweenAlpha>().Play(true);
    }

    void EndScore()
    {
        SoundManager.Instance.PlaySong(SoundManager.Instance.musics[0]);

        // PlayerPrefs.GetInt returns 0 for a missing key, so the first positive score is stored.
        if (parent.scoreManager.score > PlayerPrefs.GetInt("Score"))
        {
            PlayerPrefs.SetInt("Score", parent.scoreManager.score);
        }

        endScore.text = "Score\r\n \r\n" +  parent.scoreManager.score.ToString();
        endScore.gameObject.SetActive(true);
        endScore.GetComponent<TweenAlpha>().Play(true);

        parent.gameOver = true;
    }

    void UpdateLifeLabel()
    {
        numberOfHeart = parent.player.life;

        // Always four hearts: life 2 shows indexes 0 and 1 and hides 2 and 3; life 0 or below
        // hides all, and life above 4 shows all.
        for (int i = 0; i < 4; i++)
        {
            if (i > numberOfHeart - 1)
            {
                hearts[i].SetActive(false);
            }
            else
            {
                hearts[i].SetActive(true);
            }
        }
    }
}
