/*
 * Keeps the player's coin balance in PlayerPrefs and shows it on a label, along with a short-lived
 * label for each change. It also downloads a remote prices file to set the shop multipliers held
 * in BuyCoinMenu, and raises an offer banner when they differ from 1. Start refreshes the labels,
 * hides the change label and calls CheckForOffer. Later calls to CheckForOffer download the file
 * again only after checkTime seconds have passed since the last successful read; before that they
 * reuse the multipliers already stored in BuyCoinMenu.
 */
using Parse;
using UnityEngine;
using System.Collections;
using System.Globalization;
using System.IO;
using UnityEngine.UI;

public class MoneySystem : MonoBehaviour
{
    public Text coinLabel;

    public Text addingCoinLabel;
    public Text offerText;
    public Animator offerAnimator;

    public string offFormatString;
    public string offerString;

    public float checkTime;
    private float disappearTime;
    /// <summary>
    /// Starts far in the past, so the first CheckForOffer call always downloads the file unless
    /// checkTime is enormous.
    /// </summary>
    private float lastCheckTime = -10000000f;

    /// <summary>
    /// Each get and set goes straight to PlayerPrefs under the "coins" key, so the balance is never
    /// cached on this object.
    /// </summary>
    public int CurrentCoins
    {
        get
        {
            return PlayerPrefs.GetInt("coins", 0);
        }
        set
        {
            PlayerPrefs.SetInt("coins", value);
        }
    }

	// Use this for initialization
	void Start ()
	{
	    ResetLabel();
        addingCoinLabel.enabled = false;
        CheckForOffer();
	}

    public void AddCoins(int amount, CoinEarnedMethod earnedMethod)
    {
        // Only coins earned in play trigger the sound and quest progress, but every earning is
        // added to the stats.
        if (earnedMethod == CoinEarnedMethod.InGame)
        {
            SoundManager.instance.PlayCoinSound();
            QuestManager.Instance.EarnedMoney(amount);
        }
        _showAddingCoins(amount);
        CurrentCoins = CurrentCoins + amount;
        MainStatic.instance.statsManager.AddMoneyEarned(amount);
        ResetLabel();
    }

    void _showAddingCoins(int amount)
    {
        // While the label is still showing, its text (for example "+1,500") is parsed back and
        // added to, so adding 1500 and then 200 within two seconds shows "+1,700". Parsing uses
        // the same culture as the format, so the thousands separators are accepted.
        if (addingCoinLabel.enabled)
        {
            int oldAmount = 0;
            int.TryParse(addingCoinLabel.text, NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out oldAmount);
            amount += oldAmount;
        }

        addingCoinLabel.text = string.Format("{0:#,###0}", amount);
        // A zero amount takes the else branch, so it shows in red with no sign.
        if (amount > 0)
        {
            addingCoinLabel.text = "+" + addingCoinLabel.text;
            addingCoinLabel.color = Color.green;
        }
        else
        {
            addingCoinLabel.color = Color.red;
        }
        addingCoinLabel.enabled = true;
        // Each new change restarts the two-second countdown that Update runs.
        disappearTime = 2f;
    }

    public void DecreaseCoins(int amount)
    {
        // The label shows the full amount taken even when the balance is later clamped to zero.
        _showAddingCoins(-amount);
        CurrentCoins = CurrentCoins - amount;
        if (CurrentCoins < 0)
        {
            CurrentCoins = 0;
        }
        ResetLabel();
    }

    void ResetLabel()
    {
        // Any balance of 9,999,999 or more shows this fixed text instead of the number.
        if (CurrentCoins < 9999999)
        {
            coinLabel.text = string.Format("{0:#,###0}", CurrentCoins);
        }
        else
        {
            coinLabel.text = "9,999,999+";
        }
    }

	// Update is called once per frame
	void Update ()
	{
        if (addingCoinLabel.enabled)
        {
            // Unscaled, so the label also goes while the coin shop has the game paused.
            disappearTime -= Time.unscaledDeltaTime;
            if (disappearTime <= 0f)
            {
                addingCoinLabel.enabled = false;
            }
        }
	}

    public void HideOffer()
    {
        offerAnimator.SetBool("in", false);
    }

    public void ShowOfferIfNecessary()
    {
        // When both multipliers apply, the percentage text is written last and replaces
        // offerString. For example, priceK 0.75 gives 25. When neither applies, the banner is left
        // as it is.
        if (((BuyCoinMenu.coinsK>1f)||(BuyCoinMenu.priceK<1f)))
        {
            if (BuyCoinMenu.coinsK > 1f)
            {
                offerText.text = offerString;
            }
            if (BuyCoinMenu.priceK < 1f)
            {
                offerText.text = string.Format(offFormatString, Mathf.RoundToInt((1f - BuyCoinMenu.priceK)*100f));
            }
            offerAnimator.SetBool("in", true);
        }
    }

    public void CheckForOffer()
    {
		
        if (Time.time - lastCheckTime > checkTime)
        {
            StartCoroutine(ReadPricesFile());
        }
        else
        {
            ShowOfferIfNecessary();
        }
    }

    IEnumerator ReadPricesFile()
    {
        // The download starts one second after the coroutine begins.
        yield return new WaitForSeconds(1f);
        var www = new WWW(GeneralSettings.Instance.PricesFileUrl);
		
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            var sr = new StringReader(www.text);
            // The first and third lines of the file are skipped. The second line holds the price
            // multiplier and the fourth holds the coin multiplier.
            sr.ReadLine();
            float priceK = 0f;
            // A value is accepted only if it parses with invariant culture and lies above 0 and at
            // most 2. Otherwise the previous static value stays.
            if (float.TryParse(sr.ReadLine(), NumberStyles.Float, CultureInfo.InvariantCulture, out priceK)&&priceK>0f&&priceK<=2f)
            {
                BuyCoinMenu.priceK=priceK;
                if (Debug.isDebugBuild)
                {
                    Debug.Log("Price multiplyer loaded from website="+priceK);
                }
            }
            sr.ReadLine();
            float coinsK = 0f;
            if (float.TryParse(sr.ReadLine(), NumberStyles.Float, CultureInfo.InvariantCulture, out coinsK)&&coinsK>0f&&coinsK<=2f)
            {
                BuyCoinMenu.coinsK=coinsK;
                if (Debug.isDebugBuild)
                {
                    Debug.Log("Coins multiplyer loaded from website="+coinsK);
                }
            }

            // The time is recorded only after a successful download, so a failed download is
            // retried on the next CheckForOffer call.
            lastCheckTime = Time.time;
            ShowOfferIfNecessary();
            sr.Close();
            www.Dispose();
            www = null;
        }
        else
        {
            Debug.Log("error fetching prices file, err="+www.error);
            www.Dispose();
        }
    }
}
