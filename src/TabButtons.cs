/*
 * Holds references to six tab button images; it has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabButtons : MonoBehaviour {

    public Image myCarsButton;
    public Image repairsButton;
    public Image buyCarsButton;
    public Image driversButton;
    public Image cassettesButton;
    public Image hornsButton;
	
}
