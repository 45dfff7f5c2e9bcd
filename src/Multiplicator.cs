/*
 * Combo label that follows one boomerang, which GUIManager assigns after creating it. Each frame
 * it moves to the boomerang, shows "x" and the combo once the combo is positive, turns cyan above
 * 2 and green above 4, and destroys itself when the boomerang is gone.
 */
using UnityEngine;

public class Multiplicator : MonoBehaviour {

    UILabel multiplicator;

    [HideInInspector]
    public BoomerangBase boomerang;

	// Use this for initialization
	void Start () {
        multiplicator = GetComponent<UILabel>();
        multiplicator.text = string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
        if (boomerang)
        {
            multiplicator.transform.position = boomerang.transform.position;

            // Text stays blank at combo 0 and is never cleared if the combo later drops.
            if (boomerang.combo > 0)
                multiplicator.text = "x" + boomerang.combo.ToString();

            // Combo 5 sets cyan and then green in the same frame; neither color is reset if the
            // combo falls.
            if (boomerang.combo > 2)
                multiplicator.color = Color.cyan;

            if (boomerang.combo > 4)
                multiplicator.color = Color.green;
        }
        else
        {
            Destroy(gameObject);
        }		
	}
}
