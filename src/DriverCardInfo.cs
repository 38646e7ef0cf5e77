/*
 * Inspector-wired fields for one driver shop card: number, price, lock state, picture, description
 * and display widgets.
 */
using UnityEngine;
using UnityEngine.UI;

public class DriverCardInfo : MonoBehaviour {
	public int driverNum;
	public int price;

	public GameObject activatedTick;
	public GameObject lockImage;
	
	public Text priceText;
	public Text nameText;

	public bool isLocked;

	public Button cardButton;
	
	public Image picture;
	public Text description;
}
