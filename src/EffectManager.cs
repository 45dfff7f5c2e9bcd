/*
 * Handles the visual changes tied to each act and the camera shake when the player is hurt.
 * IncreaseLevel reads the current act from the enemy manager through the parent GameManager. It
 * raises the glitch intensity, picks a color and background for that act, and swaps or retunes the
 * particle systems; at act 4 it removes the clouds and shows the vortex. Shake sets a flag that
 * FixedUpdate turns into random camera jitter, and EndShake, scheduled by Invoke, returns the
 * camera to the position stored in Start.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    GameManager parent;

	public ParticleSystem snow;
    public ParticleSystem leaf;
    public ParticleSystem flower;

    GlitchEffect shaderEffect;
    public SpriteRenderer background;
    public Sprite[] bgSprite;
    public Color[] effectColor;

    public Camera shakeCam;
    bool shaking;
    float duration = 0.2f;
    float magnitude = 0.1f;
    Vector3 posBeforeShake = Vector3.zero;

    public GameObject clouds;
    public GameObject vortex;

	// Use this for initialization
	void Start () {
        shaderEffect = GetComponent<GlitchEffect>();
        parent = transform.parent.GetComponent<GameManager>();

        posBeforeShake = shakeCam.transform.position;
	}

	public void IncreaseLevel()
	{
        shaderEffect.intensity += 0.2f;
        // effectColor is indexed by the act with no bound check, so it needs at least five entries
        // once act 4 is reached, while bgSprite is only read for acts 0 to 3.
        shaderEffect.Color = effectColor[parent.enemyManager.acte];
        if (parent.enemyManager.acte < 4)
        {
            background.sprite = bgSprite[parent.enemyManager.acte];
        }

        if (parent.enemyManager.acte == 1)
        {
            flower.gameObject.SetActive(false);
            leaf.gameObject.SetActive(true);
        }

        if (parent.enemyManager.acte == 2)
        {
            leaf.gameObject.SetActive(false);
            snow.emissionRate = 50;
            snow.gameObject.SetActive(true);
        }

        if (parent.enemyManager.acte == 3)
        {
            snow.emissionRate = 100;
        }

        if (parent.enemyManager.acte == 4)
        {
            Destroy(clouds.gameObject);
            snow.Stop();
            background.sprite = null;
            vortex.SetActive(true);
        }
	}	
    void FixedUpdate()
    {
        if (shaking)
            ShakeEffect();
    }

    public void Shake()
    {
        // A second Shake before the first ends schedules another EndShake, so the earlier
        // scheduled call ends the jitter first.
        Invoke("EndShake", duration);
        shaking = true;
    }

    void ShakeEffect()
    {
        // Offsets add to the current position every physics step, so the camera drifts up to 0.1
        // units per step; zeroing Z keeps it on its plane.
        Vector3 shakeVibrate = Random.insideUnitSphere * magnitude;
        shakeVibrate = new Vector3(shakeVibrate.x, shakeVibrate.y, 0);
        shakeCam.transform.position += shakeVibrate;
    }

    void EndShake()
    {
        shaking = false;
        // Restores the position captured once in Start, not the position just before this shake.
        shakeCam.transform.position = posBeforeShake;
    }
}
