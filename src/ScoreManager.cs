/*
 * Holds the score and moves the act forward when it crosses 5000, 15000, 30000 and 45000 for acts
 * 0 to 3. LevelUp raises the act at once, so each threshold fires once and later checks in the
 * same Update see the new act. For example, a score of 16000 at act 0 climbs to act 2 in one
 * frame.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {

    GameManager parent;
    public int score;

	// Use this for initialization
	void Start () {
        parent = transform.parent.GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
        if (score >= 5000 && parent.enemyManager.acte == 0)
            parent.enemyManager.LevelUp();

        if (score >= 15000 && parent.enemyManager.acte == 1)
            parent.enemyManager.LevelUp();

        if (score >= 30000 && parent.enemyManager.acte == 2)
            parent.enemyManager.LevelUp();

        if (score >= 45000 && parent.enemyManager.acte == 3)
            parent.enemyManager.LevelUp();
  	}
}
