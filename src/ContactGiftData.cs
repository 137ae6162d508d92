using System;

/// <summary>
/// One gift of the contacts' catalogue: the hearts it gives, how long it stays locked after it is
/// sent, and whether it is free or needs a rewarded video.
/// </summary>
public class ContactGiftData
{
	public ContactGiftName giftName;
	public int relationships;
	/// <summary>Seconds the gift stays locked after it is sent.</summary>
	public int lockTime;
	public GiftInLockState lockState;
	/// <summary>UTC ticks at which the gift can be sent again.</summary>
	public long nextUnLockTime;
	/// <summary>Extra hearts when the gift matches one of the boy's hobbies.</summary>
	public int matchBoyHobbyAddScore = 3;

	public ContactGiftData(int giftName, int relationships, int lockTime, GiftInLockState lockState)
	{
		this.giftName = (ContactGiftName)giftName;
		this.relationships = relationships;
		this.lockTime = lockTime;
		this.lockState = lockState;
	}

	public bool TimeCountFinished()
	{
		return nextUnLockTime <= DateTime.UtcNow.Ticks;
	}
}
