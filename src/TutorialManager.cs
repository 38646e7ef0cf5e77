using UnityEngine;
using System.Collections;

/// <summary>
/// Leads the first game step by step: hold to start the car, accelerate, brake to a stop, change
/// lane, pick up a passenger and drop them off. Each step shows its hint until it is done, then
/// the HUD's tick. Passengers come from the pickup step on; traffic, obstacles and pedestrians,
/// which their managers keep off in tutorial mode, come at the end, and tutorial mode ends.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public GameObject tutorialBlackScreen;
	public GameObject accelerateHint;
	public GameObject brakeHint;
	public GameObject changeLaneHint;
	public GameObject pickupHint;
	public GameObject dropOffHint;
	public float tickTime = 1f;

	public void StartTutorial()
	{
		StartCoroutine("Tutorial");
	}

	IEnumerator Tutorial()
	{
		// One frame on, so the HUD has hidden its hints in Start before they are shown here.
		yield return null;

		GameManager gameManager = GameManager.instance;
		HUDManager hud = gameManager.hudManager;
		PlayerMoveForward car = gameManager.playerMoveForward;

		hud.tutorialsHelper.SetActive(true);

		hud.holdStartTut.SetActive(true);
		while (car.carOff)
		{
			yield return null;
		}
		hud.holdStartTut.SetActive(false);
		tutorialBlackScreen.SetActive(false);
		StartCoroutine("ShowTick");

		accelerateHint.SetActive(true);
		while (!car.Accelerating)
		{
			yield return null;
		}
		accelerateHint.SetActive(false);
		StartCoroutine("ShowTick");

		brakeHint.SetActive(true);
		while (car.speed != 0)
		{
			yield return null;
		}
		brakeHint.SetActive(false);
		StartCoroutine("ShowTick");

		int lane = gameManager.playerMoveLines.currentLane;
		changeLaneHint.SetActive(true);
		while (gameManager.playerMoveLines.currentLane == lane)
		{
			yield return null;
		}
		changeLaneHint.SetActive(false);
		StartCoroutine("ShowTick");

		gameManager.passengerGenerator.enabled = true;
		pickupHint.SetActive(true);
		while (gameManager.onBoardPassengers.NumberOfPassengers == 0)
		{
			yield return null;
		}
		pickupHint.SetActive(false);
		StartCoroutine("ShowTick");

		dropOffHint.SetActive(true);
		while (gameManager.onBoardPassengers.NumberOfPassengers > 0)
		{
			yield return null;
		}
		dropOffHint.SetActive(false);
		StartCoroutine("ShowTick");

		hud.tutorialsHelper.SetActive(false);
		EndTutorial();
	}

	IEnumerator ShowTick()
	{
		GameManager.instance.hudManager.tutorialTick.SetActive(true);
		yield return new WaitForSeconds(tickTime);
		GameManager.instance.hudManager.tutorialTick.SetActive(false);
	}

	void EndTutorial()
	{
		PlayerPrefs.SetInt("istutorial", 0);
		MainStatic.instance.isTutorial = false;
		QuestManager.Instance.DoNotCount = false;

		GameManager.instance.obstacleManager.enabled = true;
		GameManager.instance.carsManager.enabled = true;
		GameManager.instance.peopleManager.enabled = true;
	}
}
