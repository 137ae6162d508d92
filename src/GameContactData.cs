/*
 * Holds the contact feature's role and gift data behind a lazily created singleton. It reads and
 * writes that data through the GameContactRecordStateModel obtained from CCTool, and reads the
 * player's ranking from Game.GameRecordStateModel. The first access to Instance seeds ten roles
 * and twenty gifts, but only into lists that are still empty, so loaded progress is kept. Most
 * members work on the role whose name equals the model's curRole. Changes to relationship go
 * through AddHeart, which clamps the value and saves, and changes to unlock state also end with
 * Save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TabTale;
public class GameContactData
{
    static GameContactData _instance;

    /// <summary>
    /// Init runs only on the first read, right after construction, so the seeding checks happen
    /// once per run.
    /// </summary>
    public static GameContactData Instance 
    {
        get 
        {
            if (_instance == null)
            {
                _instance = new GameContactData ();
                _instance.Init ();
            }
            return _instance;
        }
    }

    GameContactRecordStateModel _ContactRecordStateModel;
    Game.GameRecordStateModel _GameRecordStateModel;
    public GameContactRecordStateModel recordModel { get { return _ContactRecordStateModel; } }

    /// <summary>
    /// 构造函数
    /// </summary>
    public GameContactData()
    {
        // Both models come from CCTool.GetInstance, and every later read and write in this class
        // goes through these two references.
        _ContactRecordStateModel = CCTool.GetInstance<GameContactRecordStateModel> ();
        _GameRecordStateModel = CCTool.GetInstance<Game.GameRecordStateModel> ();
    }

    /// <summary>
    /// 保存为本地文件
    /// </summary>
    public void Save()
    {
        // Every change to roles or gifts is written out through this one call on the contact
        // model.
        _ContactRecordStateModel.PublicSave ();
    }

    /// <summary>
    /// 当前角色数据
    /// </summary>
    /// <value>The current role data.</value>
    public ContactRoleData curRoleData
    {
        // The lookup by name runs on every read, so it follows changes to curRole; it returns null
        // when no role has that name.
        get { return _ContactRecordStateModel.RoleList.Find (item => item.name == _ContactRecordStateModel.curRole); }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        // Roles are seeded before gifts, and each step skips itself when its list already has
        // entries.
        InitRole ();
        InitGift ();
    }

    /// <summary>
    /// 角色数据初始化
    /// </summary>
    void InitRole()
    {
        // A non-empty list means data is already present, so seeding stops here and never
        // overwrites it.
        if (_ContactRecordStateModel.RoleList.Count != 0)
        {
            return;
        }

        var list = new List<ContactRoleData> ();
        ContactRoleData role;

        {

            // The first role is the only one that also sets hadActivity to false. All ten seeded
            // roles start as Unlocked.
            role = new ContactRoleData (1, 21, 100, 1, 80, 0, 0, 80, 65);
            role.InitHobbies (new BoyHobby[]{ BoyHobby.Reading, BoyHobby.Cooking});
            role.hadActivity = false;
            role.isNewUnLock = ContactNewUnlockType.Unlocked;
            list.Add (role);
        }
        {
            role = new ContactRoleData (2, 18, 75, 2, 50, -1, -2, 50, 65);
            role.InitHobbies (new BoyHobby[]{ BoyHobby.Sports, BoyHobby.Camping});
            role.isNewUnLock = ContactNewUnlockType.Unlocked;
            list.Add (role);
        }
        {
            role = new ContactRoleData (3, 19, 75, 3, 30, -2, -5, 30, 65);
            role.InitHobbies (new BoyHobby[]{ BoyHobby.Technology, BoyHobby.Singing});
            role.isNewUnLock = ContactNewUnlockType.Unlocked;
            list.Add (role);
        }
        {
            role = new ContactRoleData (4, 18, 65, 4, 20, -5, -7, 20, 65);
            role.InitHobbies (new BoyHobby[]{ BoyHobby.Fashion, BoyHobby.Painting});
            role.isNewUnLock = ContactNewUnlockType.Unlocked;
            list.Add (role);
        }
        {
            role = new ContactRoleData (5, 20, 55, 5, 10, -7, -10, 20, 65);
            role.InitHobbies (new BoyHobby[]{ BoyHobby.Food, BoyHobby.Gardening});
            role.isNewUnLock = ContactNewUnlockType.Unlocked;
            list.Add (role);
        }
        {
            role = new ContactRoleData (6, 21, 45, 6, 30, -10, -12, 20, 65);
            role.InitHobbies (new BoyHobby[]{ BoyHobby.Travel, BoyHobby.Writing});
            role.isNewUnLock = ContactNewUnlockType.Unlocked;
            list.Add (role);
        }
        {
            role = new ContactRoleData (7, 18, 35, 7, 20, -12, -15, 10, 65);
            role.InitHobbies (new BoyHobby[]{ BoyHobby.Dance, BoyHobby.Fitness});
            role.isNewUnLock = ContactNewUnlockType.Unlocked;
            list.Add (role);
        }
        {

            role = new ContactRoleData (8, 20, 30, 8, 40, -15, -17, 10, 65);
            role.InitHobbies (new BoyHobby[]{ BoyHobby.Drawing, BoyHobby.Hiking});
            role.isNewUnLock = ContactNewUnlockType.Unlocked;
            list.Add (role);
        }
        {
            role = new ContactRoleData (9, 22, 20, 9, 50, -17, -20, 10, 65);
            role.InitHobbies (new BoyHobby[]{ BoyHobby.Gardening, BoyHobby.Bakery});
            role.isNewUnLock = ContactNewUnlockType.Unlocked;
            list.Add (role);
        }
        {
            role = new ContactRoleData (10, 24, 10, 10, 30, -20, -25, 10, 65);
            role.InitHobbies (new BoyHobby[]{ BoyHobby.Music, BoyHobby.Reading});
            role.isNewUnLock = ContactNewUnlockType.Unlocked;
            list.Add (role);
        }

        // The new list replaces the model's list in one assignment. Nothing is saved here, so it
        // stays in memory until the next Save.
        _ContactRecordStateModel.RoleList = list;
    }

    /// <summary>
    /// 礼物数据初始化
    /// </summary>
    void InitGift()
    {
        // Same rule as InitRole: an existing gift list is kept as it is.
        if (_ContactRecordStateModel.GiftList.Count != 0)
        {
            return;
        }

        var list = new List<ContactGiftData> ();
        ContactGiftData gift;
        // Twenty gifts are added, each marked GiftInLockState RV or Free; their position in the
        // list follows the order of these calls, not the first argument.
        gift = new ContactGiftData (109, 20, 10, GiftInLockState.RV);
        list.Add (gift);

        gift = new ContactGiftData (111, 20, 30, GiftInLockState.RV);
        list.Add (gift);

        gift = new ContactGiftData (110, 10, 480, GiftInLockState.Free);
        list.Add (gift);

        gift = new ContactGiftData (107, 25, 60, GiftInLockState.RV);
        list.Add (gift);

        gift = new ContactGiftData (101, 10, 240, GiftInLockState.Free);
        list.Add (gift);

        gift = new ContactGiftData (102, 20, 15, GiftInLockState.RV);
        list.Add (gift);

        gift = new ContactGiftData (103, 10, 240, GiftInLockState.Free);
        list.Add (gift);

        gift = new ContactGiftData (104, 20, 5, GiftInLockState.RV);
        list.Add (gift);

        gift = new ContactGiftData (105, 5, 240, GiftInLockState.Free);
        list.Add (gift);

        gift = new ContactGiftData (106, 15, 30, GiftInLockState.RV);
        list.Add (gift);

        gift = new ContactGiftData (108, 10, 240, GiftInLockState.Free);
        list.Add (gift);

        gift = new ContactGiftData (112, 10, 240, GiftInLockState.Free);
        list.Add (gift);

        gift = new ContactGiftData (113, 20, 15, GiftInLockState.RV);
        list.Add (gift);

        gift = new ContactGiftData (114, 5, 480, GiftInLockState.Free);
        list.Add (gift);

        gift = new ContactGiftData (115, 15, 30, GiftInLockState.RV);
        list.Add (gift);

        gift = new ContactGiftData (116, 15, 30, GiftInLockState.RV);
        list.Add (gift);

        gift = new ContactGiftData (117, 10, 240, GiftInLockState.Free);
        list.Add (gift);

        gift = new ContactGiftData (118, 20, 5, GiftInLockState.RV);
        list.Add (gift);

        gift = new ContactGiftData (119, 10, 240, GiftInLockState.Free);
        list.Add (gift);

        gift = new ContactGiftData (120, 20, 15, GiftInLockState.RV);
        list.Add (gift);

        // Like the role list, this is not saved here.
        _ContactRecordStateModel.GiftList = list;
    }
    #region 与角色相关

    /// <summary>
    /// 角色是否锁定
    /// </summary>
    /// <returns><c>true</c>, if the role is locked, <c>false</c> otherwise.</returns>
    /// <param name="pRoleData">P role data.</param>
    public bool RoleLock(ContactRoleData pRoleData)
    {
        // Any state other than Unlocked, including CanUnlock, counts as locked.
        if (pRoleData.isNewUnLock == ContactNewUnlockType.Unlocked)
            return false;

        return true;
    }

    /// <summary>
    ///  当前女孩角色所在排行榜的名次
    /// </summary>
    /// <value>The current girl pair rank.</value>
    public int curGirlPairRank
    {
        get
        {
            // The rank is logged at error level on every read, including each read made while
            // AddNewUnLockRole walks the role list.
            Debug.LogError ("角色当前排名 " + _GameRecordStateModel.CharacterLastIndex);
            return _GameRecordStateModel.CharacterLastIndex;
        }
    }

    /// <summary>
    /// 获取角色当前心
    /// </summary>
    /// <returns>The heart.</returns>
    public int GetHeart(ContactRoleData pRoleData)
    {
        return pRoleData.relationship;
    }

    /// <summary>
    /// 角色增加心
    /// </summary>
    /// <param name="pHeart">P heart.</param>
    public void AddHeart(ContactRoleData pRoleData, int pHeart)
    {
        // The sum is clamped between the role's own minRelationship and 100, and the result is
        // saved right away; e.g. 95 plus 18 becomes 100.
        int lastHeart = GetHeart (pRoleData) + pHeart;
        lastHeart = Mathf.Clamp (lastHeart, pRoleData.minRelationship, 100);
        pRoleData.relationship = lastHeart;
        Save ();
    }

    /// <summary>
    /// 角色心随着时间自动减少
    /// </summary>
    public void HeartAutoReduce(ContactRoleData pRoleData)
    {
        // Only Unlocked roles lose relationship. lastActivity is held in ticks and compared with
        // the current UTC time.
        if (pRoleData.isNewUnLock == ContactNewUnlockType.Unlocked)
        {
            var span = new TimeSpan (DateTime.UtcNow.Ticks - pRoleData.lastActivity);
            if (span.TotalHours < 12)
                return;

            // Only whole 12-hour periods count. For example, 30 hours gives 2 periods, so a rate
            // of -5 applies -10. lastActivity moves forward by the periods charged, so a later
            // call counts only the hours after them.
            int times = (int)span.TotalHours / 12;
            pRoleData.lastActivity += TimeSpan.FromHours (times * 12).Ticks;
            AddHeart (pRoleData, times * pRoleData.timeDownRelationship);
            Save ();
        }
    }

    /// <summary>
    /// 玩家完成一局舞曲后，角色会根据能量槽连击的程度，降低自己的好感值
    /// </summary>
    public void HeartAutoReduceAfterDance()
    {
        // showDownRelationship is added unchanged, so a negative value lowers the relationship,
        // still clamped by AddHeart.
        AddHeart (curRoleData, curRoleData.showDownRelationship);
    }

    /// <summary>
    /// 更新角色好感度加值
    /// </summary>
    /// <param name="pType">P type.</param>
    public void UpdateFavorPoints(FavorPointsActivityType pType)
    {
        int favorPoints = 0;
        switch (pType)
        {
        case FavorPointsActivityType.DanceWin:
            favorPoints = 18;
            break;
        case FavorPointsActivityType.DanceLose:
            favorPoints = 4;
            break;
        case FavorPointsActivityType.Photo:
            // Random.Range with int bounds excludes the upper bound, so Photo gives 3 to 6 and Gym
            // gives 5 to 10.
            favorPoints = UnityEngine.Random.Range (3, 7);
            break;
        case FavorPointsActivityType.Gym:
            favorPoints = UnityEngine.Random.Range (5, 11);
            break;
        }

        // Any other activity type leaves favorPoints at 0 and skips AddHeart, so nothing changes
        // or is saved.
        if (favorPoints != 0)
        {
            AddHeart (curRoleData, favorPoints);
        }
    }

    /// <summary>
    /// 获取角色数据
    /// </summary>
    /// <returns>The role data.</returns>
    /// <param name="pRoleName">P role name.</param>
    public ContactRoleData GetRoleData(ContactRoleName pRoleName)
    {
        // Returns the first role with that name, or null if there is none.
        return _ContactRecordStateModel.RoleList.Find (item => item.name == pRoleName);
    }

    /// <summary>
    /// 随机换装
    /// </summary>
    public List<string> GetRandomBoyDress()
    {
        // 男生部分
        int headIndex = UnityEngine.Random.Range (1, 11);
        // Head and body share one index so they match; e.g. 7 gives Boy_Head_007_1 and
        // Boy_Body_007_1. The other parts are drawn separately: shoes from 1 to 6, and tops and
        // bottoms from style 1 to 8 with variant 1 to 4.
        var boyHead = string.Format ("Boy_Head_{0:D3}_1", headIndex);
        var boyBody = string.Format ("Boy_Body_{0:D3}_1", headIndex);
        var boyEyeball = string.Format ("Boy_Eyeball_{0:D3}_1", UnityEngine.Random.Range (1, 11));
        var boyHair = string.Format ("boy_hair_{0:D3}_1", UnityEngine.Random.Range (1, 11));
        var boyShoes = string.Format ("boy_shoes_{0:D3}_1", UnityEngine.Random.Range (1, 7));
        var boyTop = string.Format ("Boy_Top_{0:D3}_{1}", UnityEngine.Random.Range (1, 9), UnityEngine.Random.Range (1, 5));
        var boyBottom = string.Format ("Boy_Bottom_{0:D3}_{1}", UnityEngine.Random.Range (1, 9), UnityEngine.Random.Range (1, 5));

        // The list always has eight entries in this fixed order: head, body, eyeball, flag, hair,
        // shoes, top, bottom.
        var list = new List<string> ();
        list.Add (boyHead);
        list.Add (boyBody);
        list.Add (boyEyeball);
        list.Add ("flag_002"); //遮挡全部换成flag_002
        list.Add (boyHair);
        list.Add (boyShoes);
        list.Add (boyTop);
        list.Add (boyBottom);

        return list;
    }

    /// <summary>
    /// 是否有新角色解锁
    /// </summary>
    public bool HadNewUnLock()
    {
        // True while any role is in the CanUnlock state.
        var role = NewUnLockRole ();
        return role != null;
    }

    /// <summary>
    /// 首个能解锁的角色
    /// </summary>
    /// <returns>The un lock role.</returns>
    public ContactRoleData NewUnLockRole()
    {
        // Roles are scanned in list order, so the earliest CanUnlock role is returned, or null if
        // there is none.
        return _ContactRecordStateModel.RoleList.Find (item => item.isNewUnLock == ContactNewUnlockType.CanUnlock);
    }

    /// <summary>
    /// 达到排行榜
    /// </summary>
    public void AddNewUnLockRole()
    {
        _ContactRecordStateModel.RoleList.ForEach ((role) =>
        {
            // Only Locked roles change, and only to CanUnlock; roles that are already CanUnlock or
            // Unlocked keep their state. For example, with a rank of 5, a Locked role whose
            // unLockRank is 5 or more becomes CanUnlock.
            if (role.unLockRank >= curGirlPairRank)
            {
                if (role.isNewUnLock == ContactNewUnlockType.Locked)
                {
                    role.isNewUnLock = ContactNewUnlockType.CanUnlock;
                }
            }
        });
        Save ();
    }

    /// <summary>
    /// 解锁的角色个数
    /// </summary>
    /// <returns>The un lock role count.</returns>
    public int AllUnlockRoleCount()
    {
        // FindAll returns a list that is empty when no role matches, so the count is 0 in that
        // case.
        var list = _ContactRecordStateModel.RoleList.FindAll (role => role.isNewUnLock == ContactNewUnlockType.Unlocked);
        if (list == null)
            return 0;
        return list.Count;
    }


    /// <summary>
    /// 设置默认的角色
    /// </summary>
    public void SetDefaultRole()
    {
        // When the current role's relationship drops below its minNecessaryRelationship, the
        // selection falls back to ContactRoleName.Boy. This change is not saved here.
        if (curRoleData.relationship < curRoleData.minNecessaryRelationship)
        {
            recordModel.curRole = ContactRoleName.Boy;
        }
    }

    /// <summary>
    /// 对所有角色解锁
    /// </summary>
    public void UnLockAllRole()
    {
        _ContactRecordStateModel.RoleList.ForEach ((role) =>
        {
            // Sets every role to Unlocked whatever its state, unlike AllowUnLockAllRole, which
            // only moves Locked roles to CanUnlock.
            role.isNewUnLock = ContactNewUnlockType.Unlocked;
        });
        Save ();
    }

    /// <summary>
    /// 是否都都解锁了
    /// </summary>
    public bool IsAllUnlock()
    {
        // True when no role is Locked or CanUnlock, which includes an empty role list.
        var role = _ContactRecordStateModel.RoleList.Find (role1 => role1.isNewUnLock == ContactNewUnlockType.Locked || role1.isNewUnLock == ContactNewUnlockType.CanUnlock);
        if (role == null)
            return true;
        return false;
    }

    /// <summary>
    /// 对所有可以解锁的角色解锁
    /// </summary>
    public void AllowUnLockAllRole()
    {
        _ContactRecordStateModel.RoleList.ForEach ((role) =>
        {
            // Roles that are already Unlocked are left alone, so this never locks anything again.
            if (role.isNewUnLock == ContactNewUnlockType.Locked)
                role.isNewUnLock = ContactNewUnlockType.CanUnlock;
        });

        Save ();
    }

    /// <summary>
    /// 是否都可以解锁
    /// </summary>
    public bool IsAllAllowUnlock()
    {
        // CanUnlock roles are ignored; only a Locked role makes this false.
        var role = _ContactRecordStateModel.RoleList.Find (role1 => role1.isNewUnLock == ContactNewUnlockType.Locked);
        if (role == null)
            return true;
        return false;
    }

    /// <summary>
    /// 当前是最新解锁得女生角色  比如一共解锁了十个, 当前为第十个
    /// </summary>
    public bool isLatestUnlocked
    {
        get{
            // Compares the integer value of the current role's name with the number of Unlocked
            // roles; e.g. with ten unlocked roles it is true only for the name whose value is 10.
            var current = (int)curRoleData.name;
            return current == AllUnlockRoleCount ();
        }
    }

    /// <summary>
    /// True when no Unlocked role has strictly more gifts than the current role, so a tie still
    /// counts as the most.
    /// </summary>
    public bool isMostGift
    {
        get{
            var more = _ContactRecordStateModel.RoleList.Find (role => role.getGiftNumber > curRoleData.getGiftNumber && role.isNewUnLock == ContactNewUnlockType.Unlocked);
            return more == null;
        }
    }


    /// <summary>
    /// Same test as isMostGift, using getMsgNumber instead.
    /// </summary>
    public bool isMostMsg
    {
        get{
            var more = _ContactRecordStateModel.RoleList.Find (role => role.getMsgNumber > curRoleData.getMsgNumber && role.isNewUnLock == ContactNewUnlockType.Unlocked);

            return more == null;
        }
    }
    #endregion
}
