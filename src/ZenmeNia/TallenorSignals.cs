using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// Signals shared through static fields rather than injection; they live as long as the app.
	/// </summary>
	public static partial class TallenorSignals
	{
		public static readonly Signal TallenorCloseAllStoryDialog = new Signal();
		public static readonly Signal refreshButtonRvSignal = new Signal();
		public static readonly Signal<ContactMsgEmojiType> OnContactCallTalkEmojiButtonClick = new Signal<ContactMsgEmojiType>();
		public static readonly Signal<ContactMsgTextType> OnContactCallTalkTextButtonClick = new Signal<ContactMsgTextType>();
		public static readonly Signal<ContactMsgEmojiType> OnContactRoleTalkButtonClick = new Signal<ContactMsgEmojiType>();
	}
}
