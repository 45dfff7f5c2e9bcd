/*
 * Spawns enemy waves grouped by act. Two seconds after Start, Begin creates the first wave of act
 * one as a child of this object. Update starts the next wave whenever the current one reports
 * every enemy killed. LevelUp, called by the score manager, raises the act, notifies the GUI and
 * effect managers, and switches the wave list. From act 4 it also spawns single enemies on a
 * timer, and the timer is cancelled once the player object is gone.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour {

    GameManager parent;

    public GameObject enemyPrefab;
    public float mapHeight;
    public float mapWidth;

    [HideInInspector]
    public int acte;

    Wave currentWave;
    Wave[] currentActeWave;

    public Wave[] acte1Wave;
    public Wave[] acte2Wave;
    public Wave[] acte3Wave;
    public Wave[] acte4Wave;
    public Wave[] acte5Wave;

    int waveDone;
    bool end;
    
	void Start ()
    {
        parent = transform.parent.GetComponent<GameManager>();
        Invoke("Begin", 2f);
	}

    void Begin()
    {
        currentActeWave = acte1Wave;
        currentWave = Instantiate(currentActeWave[0], transform.position, Quaternion.identity) as Wave;
        currentWave.transform.parent = transform;
    }

	void Update ()
    {
        // currentWave is null until Begin runs two seconds in, so the check waits until then.
        if (currentWave && currentWave.numberKill == currentWave.numberOfEnemy)
        {
            NextWave();
        }

        if (parent.player == null && !end)
        {
            end = true;
            // The end flag keeps this cancel to a single call.
            CancelInvoke("AddEnemy");
        }
	}

    void NextWave()
    {
        waveDone++;
        // waveDone 1 and 2 take indexes 1 and 2 in order, and later waves pick at random, so each
        // act's list needs at least three waves; after LevelUp resets waveDone, the next wave is
        // index 1 of the new list.
        int i = Random.Range(0, currentActeWave.Length);
        if (waveDone < 3)
            i = waveDone; 
        
        currentWave = Instantiate(currentActeWave[i], transform.position, Quaternion.identity) as Wave;
        currentWave.transform.parent = transform;
    }

    void AddEnemy()
    {
        float x = Random.Range(-mapWidth, mapWidth);
        float y = Random.Range(-mapHeight, mapHeight);
        GameObject newEnemy = Instantiate(enemyPrefab, new Vector3(x, y, 0), Quaternion.identity) as GameObject;
        // Integer Random.Range excludes the maximum, so at act 4 difficulty is 0 to 3.
        newEnemy.GetComponent<Vortex>().difficulty = Random.Range(0, acte);
        newEnemy.transform.parent = transform;
    }

    public void LevelUp()
    {
        acte++;
        // The running wave is not replaced, so the new list is used only after it is cleared.
        waveDone = 0;
        parent.guiManager.ActeUpEffect();
        parent.effectManager.IncreaseLevel();
        if (acte == 1)
            currentActeWave = acte2Wave;

        if (acte == 2)
            currentActeWave = acte3Wave;

        if (acte == 3)
            currentActeWave = acte4Wave;

        if (acte == 4)
        {
            // Timed spawns begin 3 seconds after act 4 starts and repeat every 4 seconds.
            InvokeRepeating("AddEnemy", 3f, 4f);
            currentActeWave = acte5Wave;
        }
    }
}
