/*
 * Holds coin amounts and prices set in the Inspector, reachable through a static Instance that the
 * latest Awake assigns.
 */
using UnityEngine;

public class CoinsSettings : MonoBehaviour
{
    private static CoinsSettings _instance;

    public static CoinsSettings Instance { get => _instance; }

    public int DefaultCoins;
    public int SecondChancePrice;
    public float SecondChancePriceMultiplyer;
    public int[] inAppCoins;
    public int[] inAppPrices;

    public int UpdateReward;

    void Awake()
    {
        _instance = this;
    }

}
