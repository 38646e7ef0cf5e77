using UnityEngine;
using System.Collections;

/// <summary>
/// Gives the player a police ticket: the fine is taken from the coins, the HUD ticket slides in
/// for fineShowTime seconds, and the ticket counts for the quests.
/// </summary>
public class PoliceFines : MonoBehaviour
{
	public int honkingFine;
	public int nearMissFine;
	public int layiFine;
	public int escapeFine;
	public float fineShowTime;

	public void Honked()
	{
		GiveTicket(honkingFine);
	}

	public void NearMiss()
	{
		GiveTicket(nearMissFine);
	}

	public void Layi()
	{
		GiveTicket(layiFine);
	}

	public void EscapedPolice()
	{
		GiveTicket(escapeFine);
	}

	/// <summary>
	/// Stops a ticket that is still showing from sliding out after the restart.
	/// </summary>
	public void ResetFiningStates()
	{
		StopAllCoroutines();
	}

	void GiveTicket(int fine)
	{
		MainStatic.instance.moneySystem.DecreaseCoins(fine);
		QuestManager.Instance.GetTicket();

		// A new ticket restarts the showing time of one still on screen.
		StopAllCoroutines();
		StartCoroutine(ShowTicket());
	}

	IEnumerator ShowTicket()
	{
		MoveInOut fineImage = GameManager.instance.hudManager.policeFineImage;
		fineImage.gameObject.SetActive(true);
		fineImage.MoveIn();
		yield return new WaitForSeconds(fineShowTime);
		fineImage.MoveOut();
	}
}
