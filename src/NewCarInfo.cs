/*
 * Car card that extends the shared car data with a used-car price, inspection fill bars, limit
 * bars and a price label.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewCarInfo : CarInfoMaster {
	public int usedCarPrice;
	 
	[Header("MOT")]
	public Image oilBar;
	public Image lentBar;
	public Image tyreBar;
	public Image shamBar;

	public Image oilLimitBar;
	public Image lentLimitBar;
	public Image tyreLimitBar;
	public Image shamLimitBar;

	public Text priceLabel;
    
	/// <summary>
	/// Maps each 0–100 condition value to a 0–1 fill, e.g. oilProperty 75 gives 0.75; the limit
	/// bars are not set here.
	/// </summary>
	public void SetPropertyBars(){
		oilBar.fillAmount = oilProperty/100;
		lentBar.fillAmount = lentProperty/100;
		tyreBar.fillAmount = tyreProperty/100;
		shamBar.fillAmount = shamProperty/100;
	}
}
