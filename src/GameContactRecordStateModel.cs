using System.Collections.Generic;
using TabTale;

/// <summary>
/// The saved contact record ("GameContactState"): the boys, the gifts, the chosen boy and the
/// counters. Every setter saves.
/// </summary>
public class GameContactRecordStateModel : StateModel<GameContactRecordStateData>
{
	public List<ContactRoleData> RoleList
	{
		get { return _data.RoleList; }
		set { _data.RoleList = value; Save(); }
	}

	public List<ContactGiftData> GiftList
	{
		get { return _data.GiftList; }
		set { _data.GiftList = value; Save(); }
	}

	public ContactRoleName curRole
	{
		get { return _data.curRoleData; }
		set { _data.curRoleData = value; Save(); }
	}

	public bool callButtonClicked
	{
		get { return _data.isCallButtonClicked; }
		set { _data.isCallButtonClicked = value; Save(); }
	}

	public int giftSendTimes
	{
		get { return _data.giftSendTimes; }
		set { _data.giftSendTimes = value; Save(); }
	}

	public int msgSendTimes
	{
		get { return _data.msgSendTimes; }
		set { _data.msgSendTimes = value; Save(); }
	}
}
