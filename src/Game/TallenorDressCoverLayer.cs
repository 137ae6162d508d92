namespace Game
{
    /// <summary>
    /// The layer a dress item covers, so whole layers can be shown or hidden at once.
    /// </summary>
    public enum TallenorDressCoverLayer
    {
        None,
        Head_Glasses,
        Top_Underwear,
        Top_Coat,
        Top_Necklace,
    }
}
