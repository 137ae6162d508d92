using UnityEngine;
using Game;
using ZenmeNia;

/// <summary>
/// The fans leaderboard. The player's place follows her fans (GameRecordStateModel.CharacterFans): with none she
/// is last (MaxRank), and every FansPerPlace fans lift her one place, up to first. The saved place is
/// CharacterLastIndex. What the rank popup has still to show is kept in the record too: the place a climb
/// started from, and the fans it showed last.
/// </summary>
public class RankItemData
{
    public const int MaxRank = 100;
    public const int FansPerPlace = 40;

    private const string ClimbFromKey = "RankClimbFrom";
    private const string ShownFansKey = "RankShownFans";

    private static RankItemData instance;

    public static RankItemData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RankItemData();
            }
            return instance;
        }
    }

    private GameRecordStateModel Record
    {
        get { return TallenorRoot.GetInstance<GameRecordStateModel>(); }
    }

    public static int RankOfFans(int fans)
    {
        return Mathf.Clamp(MaxRank - fans / FansPerPlace, 1, MaxRank);
    }

    /// <summary>
    /// Part of the way from the current place to the next one, 0..1 (full at first place).
    /// </summary>
    public static float ProgressOfFans(int fans)
    {
        if (RankOfFans(fans) == 1)
        {
            return 1f;
        }
        return (fans % FansPerPlace) / (float)FansPerPlace;
    }

    /// <summary>
    /// Puts a player who has no saved place yet on the board at the place her fans give; true when it did.
    /// </summary>
    public bool EnsureRanked()
    {
        GameRecordStateModel record = Record;
        int last = record.CharacterLastIndex;
        if (last > 0 && last <= MaxRank)
        {
            return false;
        }
        record.CharacterLastIndex = RankOfFans(record.CharacterFans);
        record.SetData(ShownFansKey, record.CharacterFans);
        return true;
    }

    /// <summary>
    /// Brings the saved place up to the fans. A first ranking (no saved place yet) is only stored. A better
    /// place is saved, the place it climbed from is kept for the popup's runner, and true is returned.
    /// </summary>
    public bool IsLevelup()
    {
        if (EnsureRanked())
        {
            return false;
        }
        GameRecordStateModel record = Record;
        int rank = RankOfFans(record.CharacterFans);
        int last = record.CharacterLastIndex;
        if (rank >= last)
        {
            return false;
        }
        if (ClimbFrom == 0)
        {
            record.SetData(ClimbFromKey, last);
        }
        record.CharacterLastIndex = rank;
        return true;
    }

    /// <summary>
    /// The place a climb not yet shown started from; 0 when there is none.
    /// </summary>
    public int ClimbFrom
    {
        get { return Record.GetInt(ClimbFromKey); }
    }

    /// <summary>
    /// The fans the rank popup showed last.
    /// </summary>
    public int ShownFans
    {
        get { return Record.GetInt(ShownFansKey); }
    }

    /// <summary>
    /// The player has fans the popup has not shown yet.
    /// </summary>
    public bool HasNewFans
    {
        get { return Record.CharacterFans > ShownFans; }
    }

    /// <summary>
    /// The popup has shown the current place and fans.
    /// </summary>
    public void MarkShown()
    {
        GameRecordStateModel record = Record;
        record.SetData(ClimbFromKey, 0);
        record.SetData(ShownFansKey, record.CharacterFans);
    }
}
