/*
 * Data and UI references for one entry in a scrolling purchase list: preview, price, bought state,
 * names and model.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollObjectInfo : MonoBehaviour
{
    public Image preview;
    public GameObject priceObj;
    public Text priceText;
    public int price;
    public GameObject tick;
    public int number;
    public bool hasBought;
    public string farsiName;
    public string engName;
    public int model;
}
