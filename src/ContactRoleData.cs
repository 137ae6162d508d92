using System.Collections.Generic;

/// <summary>
/// One boy of the phone contacts, as GameContactData seeds him and the contact record saves him:
/// who he is, how much he likes the player (relationship, kept between minRelationship and 100),
/// how fast that fades, the rank that unlocks him and what the player has done with him.
/// </summary>
public class ContactRoleData
{
	public ContactRoleName name;
	public int aga;
	/// <summary>The leaderboard place at which he can be unlocked (100th at the start).</summary>
	public int unLockRank;
	/// <summary>Skill level 0..10, two levels a star.</summary>
	public float skill;
	public int relationship;
	/// <summary>Added per 12 hours without activity.</summary>
	public int timeDownRelationship;
	/// <summary>Added after a dance.</summary>
	public int showDownRelationship;
	public int minRelationship;
	/// <summary>The relationship from which he accepts an invitation.</summary>
	public int minNecessaryRelationship;
	public List<BoyHobby> Hobby = new List<BoyHobby>();
	public ContactNewUnlockType isNewUnLock;
	public bool hadActivity;
	/// <summary>UTC ticks.</summary>
	public long lastActivity;
	/// <summary>UTC ticks from which a message adds hearts again.</summary>
	public long lastSendMessageTime;
	public int getGiftNumber;
	public int getMsgNumber;
	public bool hadNewGiftMsg;

	public ContactRoleData(int name, int aga, int unLockRank, float skill, int relationship, int timeDownRelationship,
		int showDownRelationship, int minRelationship, int minNecessaryRelationship)
	{
		this.name = (ContactRoleName)name;
		this.aga = aga;
		this.unLockRank = unLockRank;
		this.skill = skill;
		this.relationship = relationship;
		this.timeDownRelationship = timeDownRelationship;
		this.showDownRelationship = showDownRelationship;
		this.minRelationship = minRelationship;
		this.minNecessaryRelationship = minNecessaryRelationship;
	}

	public void InitHobbies(BoyHobby[] pHobbies)
	{
		Hobby = new List<BoyHobby>(pHobbies);
	}
}
