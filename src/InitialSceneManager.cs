/*
 * Waits one second of scaled time after Awake, then loads the game mode selection scene unless a
 * MainStatic object already exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitialSceneManager : MonoBehaviour {


    void Awake() {
        
        StartCoroutine(LoadSelectGameModeScene());
    }
	private IEnumerator LoadSelectGameModeScene () {

        yield return new WaitForSeconds(1);

        if (MainStatic.instance == false)
        {
            SceneManager.LoadGame("SelectGameModeScene");
        }
	}
}
