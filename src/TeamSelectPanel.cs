/*
 * Team picker that saves a team code under "team" in PlayerPrefs and loads the football game
 * scene, or hides itself on exit.
 */
using UnityEngine;

public class TeamSelectPanel : MonoBehaviour {
	public void EsteghlalOnClick(){
        PlayerPrefs.SetString("team", "es");
        SceneManager.LoadGame("GameSceneFootball");
    }

	public void PersepolicOnClick(){
        PlayerPrefs.SetString("team", "pe");
        SceneManager.LoadGame("GameSceneFootball");
    }


	public void ExitOnClick(){
		this.gameObject.SetActive(false);
	}

}
