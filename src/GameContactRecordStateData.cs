/*
 * State record for the contact feature. It holds the role and gift lists, the selected role, two
 * click flags and per-round send counters, and it identifies itself as "GameContactState" through
 * GetStateName, ToString and ToLogString.
 */
using UnityEngine;
using System.Collections.Generic;
using TabTale;
#region 状态数据
public class GameContactRecordStateData : IStateData
{  
	public List<ContactRoleData> RoleList = new List<ContactRoleData>();

	public List<ContactGiftData> GiftList = new List<ContactGiftData>();

	public  ContactRoleName curRoleData = ContactRoleName.Boy;

	public bool isCallButtonClicked=false;

	public bool isTalkPopupButtonClicked=false;

	/// <summary>
	/// 每局送礼次数
	/// </summary>
	public int giftSendTimes = 0;

	/// <summary>
	/// 每局送文字消息的次数
	/// </summary>
	public int msgSendTimes = 0;

    public string GetStateName()
    {
        return "GameContactState";
    }
    public override string ToString()
    {
        return GetStateName();
    }
    public string ToLogString()
    {
        return ToString();
    }
    public IStateData Clone()
    {
        // The value fields are copied, but the new object gets the same RoleList and GiftList
        // instances, so a role or gift changed through either object shows in both.
        return new GameContactRecordStateData
        { 
            RoleList =RoleList, 
            GiftList =GiftList,
			curRoleData= curRoleData,
			isCallButtonClicked=isCallButtonClicked,
			isTalkPopupButtonClicked=isTalkPopupButtonClicked,
			giftSendTimes = giftSendTimes,
			msgSendTimes = msgSendTimes
        };
    }
}
#endregion
