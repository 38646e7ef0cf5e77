/*
 * Base car component holding identity numbers, five part images, health, four condition values and
 * damage state; SetNativeSpriteSizes resizes each part image to its current sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarInfoMaster : MonoBehaviour {
	public Car car;
	public int carNumber;
	public int localCarNumber;

	public Image body;
	public Image bumper;
	public Image spoiler;
	public Image tyreR;
	public Image tyreL;

	public float currentHealth;

	/// <summary>
	/// Condition values are treated as 0–100 by NewCarInfo.SetPropertyBars, which divides them by
	/// 100.
	/// </summary>
	public float oilProperty;
	public float tyreProperty;
	public float lentProperty;
	public float shamProperty;

    public DamageState damageState;
    public CarCondition condition;

    string healthKey = "health";

    public void SetNativeSpriteSizes()
    {
        body.SetNativeSize();
        bumper.SetNativeSize();
        spoiler.SetNativeSize();
        tyreR.SetNativeSize();
        tyreL.SetNativeSize();
    }
}
