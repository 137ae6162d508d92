/// <summary>
/// Store analytics context: which entry the main store was opened from ("buttonStore", "buildingStore"), so the
/// store's events can name it.
/// </summary>
public static class StoreFlurryManager
{
    public static string mainStoreName = string.Empty;
}
