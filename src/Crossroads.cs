using UnityEngine;
using System.Collections;

/// <summary>
/// Zebra crossing with a traffic light shown on the HUD. While the light is red and the player's
/// front is still behind the crossing, the player counts as behind a red light; crossing it
/// reports the light's colour once per activation.
/// </summary>
public class Crossroads : ZebraCrossing
{
	[Header("Lights")]
	public float lightChangeTime;
	public LightState currentLightState;
	bool lightNotStarted;
	bool passedLight;

	protected new void Update()
	{
		base.Update();
		// Deferred start of the light coroutine, since the object is still inactive in Activating.
		if (lightNotStarted)
		{
			lightNotStarted = false;
			StartCoroutine("LightStateChanger");
		}
	}

	public override void Activating()
	{
		base.Activating();

		passedLight = false;
		GameManager.instance.hudManager.trafficLight.gameObject.SetActive(true);
		SetLight(Random.Range(0, 2) == 0 ? LightState.Red : LightState.Green);
		lightNotStarted = true;
	}

	public override void Deactivating()
	{
		base.Deactivating();

		StopCoroutine("LightStateChanger");
		GameManager.instance.isBehindRedLight = false;
		GameManager.instance.hudManager.trafficLight.gameObject.SetActive(false);
	}

	public void CheckTrafficLights()
	{
		if (passedLight)
		{
			return;
		}
		PlayerCollision playerCol = GameManager.instance.playerCollision;
		if (playerCol.myTransform.position.x + playerCol.rightX < myTransform.position.x)
		{
			GameManager.instance.isBehindRedLight = currentLightState == LightState.Red;
		}
		else
		{
			passedLight = true;
			GameManager.instance.isBehindRedLight = false;
			QuestManager.Instance.PassLight(currentLightState == LightState.Red);
		}
	}

	IEnumerator LightStateChanger()
	{
		while (true)
		{
			yield return new WaitForSeconds(lightChangeTime);
			SetLight(currentLightState == LightState.Green ? LightState.Red : LightState.Green);
		}
	}

	void SetLight(LightState state)
	{
		currentLightState = state;
		HUDManager hud = GameManager.instance.hudManager;
		hud.lightImage.sprite = state == LightState.Red ? hud.redLight : hud.greenLight;
	}
}
