namespace ZenmeNia.Fake
{
	/// <summary>
	/// These are smaller counterparts of the Game enums, and their values can differ:
	/// TallenorStoreID.CoverShoot is 7 here but 4 in Game.
	/// </summary>
	public enum TallenorAudioID
	{
		None,
		Button_Click_01,
	}

	public enum TallenorLanguage
	{
		English,
		ChineseSimplified,
		Japanese,
		Korean,
		ChineseTraditional,
		Russia,
		French,
		Italien,
		German,
		Spanish,
		Portuguese,
	}

	public enum TallenorRoleBoneID
	{
		None,
		Root,
		Head,
		Body,
	}

	public enum TallenorRoleRendererID
	{
		None,
		Head,
		Body,
		Eyelash,
		EyeBall,
		EyeBrow,
	}

	public enum TallenorSceneID
	{
		None,
		CoverPage,
		Map,
	}

	public enum TallenorStoreID
	{
		None = -1,
		FullVersion = 0,
		AllItems = 1,
		NoAds = 2,
		HairSalon = 3,
		Eclaire = 4,
		Spa = 5,
		RMoney = 6,
		CoverShoot = 7,
		Contest = 8,
	}

	public enum TallenorUIButtonID
	{
		None,
		Fake_Back,
		Fake_Ok,
		Common_Back,
		Popup_Close,
	}
}
