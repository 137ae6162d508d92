/// <summary>
/// Enumerations for the contact feature: the values of a call mini-game (numbers one to six plus
/// scissors, stone and cloth), gift names, message emoji and text choices, unlock and popup states,
/// contact characters, sources of favor points, and two sets of gift lock states.
/// </summary>
public enum CallMsgGameVale
{
    None,
    One,
    Two,
    Three,
    Four,
    Five,
    Six,
    Scissors,
    Stone,
    Cloth,
}

public enum ContactGiftName
{
    None = 0,
    /// <summary>
    /// Gift values start at 101 and rise by one up to FishTank at 120, so a gift's value is not its
    /// position in the list.
    /// </summary>
    Pen = 101,
    Books = 102,
    SportsBracelet = 103,
    Shoes = 104,
    Keyboard = 105,
    Mobile = 106,
    Rose = 107,
    Perfume = 108,
    Watch = 109,
    Chocklate = 110,
    Cake = 111,
    Backpack = 112,
    Camera = 113,
    CDPlayer = 114,
    Earphone = 115,
    Speaker = 116,
    Drawingbook = 117,
    Watercolor = 118,
    Pottedcactus = 119,
    FishTank = 120,
}

public enum ContactMsgEmojiType
{
    None,
    Img_001,
    Img_002,
    Img_003,
    Img_004,
    Img_005,
    Img_006,
    Img_007,
    Img_008,
    Img_009,
    Img_010,
    Img_011,
    Img_012,
    Img_013,
    Img_014,
    Img_015,
}

public enum ContactMsgTextType
{
    None,
    Text_001,
    Text_002,
    Text_003,
    Text_004,
    Text_005,
    Text_006,
    Text_007,
    Text_008,
    Text_009,
    Text_010,
    Text_011,
    Text_012,
    Text_013,
    Text_014,
}

public enum ContactNewUnlockType
{
    Locked,
    CanUnlock,
    Unlocked,
}

public enum ContactPopupState
{
    Contact,
    Gift,
    Msg,
    Call,
}

public enum ContactRoleName
{
    None,
    Boy,
    Evan,
    Charlie,
    Guide,
    Paul,
    Kurt,
    Brian,
    Scott,
    Yuri,
    Victor,
}

public enum FavorPointsActivityType
{
    None,
    DanceWin,
    DanceLose,
    Photo,
    Gym,
}

public enum GiftInLockState
{
    /// <summary>
    /// There is no member at 0, so default(GiftInLockState) is not a named value.
    /// </summary>
    Free = 1,
    RV = 2,
}

public enum GiftOutLockState
{
    /// <summary>
    /// IAPUnlock is 0, so it is the value an uninitialised GiftOutLockState holds.
    /// </summary>
    IAPUnlock = 0,
    Free = 1,
    TimeLock = 2,
    IAPLock = 3,
}
