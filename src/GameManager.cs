/*
 * Central hub holding the managers and player, which the other scripts reach through their
 * parent's GameManager. Start creates the persistent sound manager only when no object tagged
 * SoundManager exists, and then plays the first act's song. After gameOver is set, any input on
 * the jump or boomerang axes loads the menu scene.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public EnemyManager enemyManager;
    public ScoreManager scoreManager;
    public GUIManager guiManager;
    public Player player;
    public EffectManager effectManager;
    public GameObject soundManager;

    [HideInInspector]
    public bool gameOver;

    void Start()
    {
        GameObject instance = GameObject.FindGameObjectWithTag("SoundManager");

        if (!instance)
        {
            Instantiate(soundManager, Vector3.zero, Quaternion.identity);
            SoundManager.Instance.PlaySong(SoundManager.Instance.musics[1]);
        }
    }

    public void PlayerHurt()
    {
        effectManager.Shake();
    }

    public void ReturnToMenu()
    {
        Application.LoadLevel("menu");
    }

    void Update()
    {
        if (gameOver)
        {
            // GetAxis can be negative, so either direction of the boomerang axes counts.
            if (Input.GetAxis("Jump") != 0 || Input.GetAxis("BoomerangH") != 0 || Input.GetAxis("BoomerangV") != 0)
            {
                ReturnToMenu();
            }
        }
    }
}
