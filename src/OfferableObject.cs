/// <summary>
/// SpecialOfferManager keeps these as ints in currentOffer; Car is 0 there.
/// </summary>
public enum OfferableObject
{
    Car,
    Bumper,
    Spoiler,
    Tyre,
    Driver,
    Cassette,
    Horn
}
