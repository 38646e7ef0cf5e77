/*
 * Inspector-wired fields for one cassette shop card: number, price, lock state and the widgets
 * showing them.
 */
using UnityEngine;
using UnityEngine.UI;

public class CassetteCardInfo : MonoBehaviour {
    public int cassetteNum;
    public int price;
    public GameObject lockImage;
    public Text priceText;
    public Text nameText;
    public bool isLocked;
    public Button cardButton;
    public Button playMusicButton;
    public GameObject tick;
}
