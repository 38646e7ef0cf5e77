using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Frame-rate counter: shows the frames counted since lastTime once updateInterval has passed.
/// Setting lastTime to 0 starts a new count.
/// </summary>
public class FPS : MonoBehaviour
{
	public Text fpsText;
	public float updateInterval = 1f;

	[HideInInspector]
	public float lastTime;

	int frames;

	void Update()
	{
		frames++;
		float now = Time.unscaledTime;
		if (now - lastTime >= updateInterval)
		{
			fpsText.text = Mathf.RoundToInt(frames / (now - lastTime)).ToString();
			frames = 0;
			lastTime = now;
		}
	}
}
