using UnityEngine;

/// <summary>
/// The buttons of the mode-select scene: each saves its mode under "gamemode", as UIManager reads
/// it, and opens the main menu.
/// </summary>
public class GameModeSelector : MonoBehaviour
{
	public void ClassicButtonOnClick()
	{
		SelectMode("classic");
	}

	public void FootballButtonOnClick()
	{
		SelectMode("football");
	}

	public void PoliceButtonOnClick()
	{
		SelectMode("police");
	}

	void SelectMode(string mode)
	{
		PlayerPrefs.SetString("gamemode", mode);
		SceneManager.LoadScene("MenuScene");
	}
}
