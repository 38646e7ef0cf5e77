/// <summary>
/// Nine values, numbered 0 to 8 in the order they are declared.
/// </summary>
public enum FreeCoinItemType
{
    ShareInstagram,
    FollowInstagram,
    LikeFacebook,
    VisitOurGames,
    VideoAd,
    VoteUs,
    UpdateTheGame,
    JoinTelegram,
    InstallMotori2
}
