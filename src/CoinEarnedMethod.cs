/// <summary>
/// Coin.Interact passes InGame to AddCoins when a lane coin is taken.
/// </summary>
public enum CoinEarnedMethod
{
    InGame,
    Quests,
    Other
}
