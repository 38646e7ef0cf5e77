/*
 * Component whose only method, Start, is empty and does nothing.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour {

	void Start () {
	}

}
