/// <summary>
/// Value type naming a gift by category and item ID with a reason; isFull defaults to true.
/// </summary>
public struct GiftStruct
{
    public int CategoryID;
    public int ItemID;
    public string Reason;
    public bool isFull;

    public GiftStruct(int catID, int itemID, string reason, bool isFull = true)
    {
        CategoryID = catID;
        ItemID = itemID;
        Reason = reason;
        this.isFull = isFull;
    }
}
