/*
 * Animates two bars and their count labels growing from zero to final values. Activate sizes each
 * bar against the larger of the two counts and enables the component. Update waits half a second,
 * then passes a progress from 0 to 1 to _ShowBars and disables the component when the progress
 * reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class FootballLeaderboardAnimation : MonoBehaviour {

	public GameObject myGameObject;
	public Text[] texts;
	public RectTransform[] barTransforms;
	public int maxHeight;
	public float animationDuration;
	public string format;

	
	private float[] scales = new float[2];
	private int[] finals = new int[2];
	private float t;
	
	public void Activate (int esteghlalis, int perspolisis) {

		finals[0] = esteghlalis;
		finals[1] = perspolisis;
		
		int maximum = Mathf.Max(finals[0], finals[1]);
		for(int i = 0; i < 2; i++){
			// When both counts are zero, both bars stay flat and no division by zero happens. For
			// example, 30 and 60 with maxHeight 200 give heights 100 and 200.
			if(maximum == 0)
				scales[i] = 0f;
			else
				scales[i] = maxHeight * ((float)finals[i] / (float)maximum);
		}
		
		_ShowBars(0f);
		
		// The negative start delays growth by 0.5 seconds, because Update draws only once t is
		// above 0.
		t = -0.5f;
		enabled = true;
		
		myGameObject.SetActive(true);
	}
	
	void Update () {
		
		t += Time.deltaTime;
		if(t > 0){
			float current = t / animationDuration;
			if(current >= 1f){
				_ShowBars(1f);
				enabled = false;
			}else{
				_ShowBars(current);
			}
		}
		
	}
	
	private void _ShowBars(float t){
		for(int i = 0; i < 2; i++){
			// Each label shows its final count times the progress, rounded and inserted into
			// format.
			texts[i].text = string.Format(format, Mathf.RoundToInt(finals[i] * t));
			barTransforms[i].SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, scales[i] * t);
		}
	}
	
	public void Deactivate(){
		myGameObject.SetActive(false);
	}
}
