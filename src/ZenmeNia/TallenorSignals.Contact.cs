using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// The static signals of the phone contacts, which carry the contacts' own types.
	/// </summary>
	public static partial class TallenorSignals
	{
		public static readonly Signal<GameContactRoleItem> ContactGiftButtonClick = new Signal<GameContactRoleItem>();
		public static readonly Signal<ContactGiftData> OnContactGiftItemSendSuccess = new Signal<ContactGiftData>();
	}
}
