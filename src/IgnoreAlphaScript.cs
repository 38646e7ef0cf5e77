/*
 * Makes this object's Image ignore clicks where the pixel alpha is below 0.5, which needs a
 * readable sprite texture.
 */
using UnityEngine;

public class IgnoreAlphaScript : MonoBehaviour
{
	UnityEngine.UI.Image theButton;
	// Use this for initialization
	void Start ()
	{
		theButton = GetComponent<UnityEngine.UI.Image>();
		theButton.alphaHitTestMinimumThreshold = 0.5f;
	}
}
