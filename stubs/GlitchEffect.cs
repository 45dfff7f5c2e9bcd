// Stand-in for the glitch image effect: a shader would draw with these values; here they are only kept.
using UnityEngine;

public class GlitchEffect : MonoBehaviour
{
    public float intensity;
    public Color Color = Color.white;
}
