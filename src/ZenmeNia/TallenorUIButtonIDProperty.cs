using Game;

namespace ZenmeNia
{
    /// <summary>
    /// Names a button the way it is routed: by its ID or by its key.
    /// </summary>
    public class TallenorUIButtonIDProperty
    {
        public readonly bool UseButtonID;
        public readonly TallenorUIButtonID ButtonID;
        public readonly string ButtonKey;

        public TallenorUIButtonIDProperty(TallenorUIButtonID buttonID)
        {
            UseButtonID = true;
            ButtonID = buttonID;
        }

        public TallenorUIButtonIDProperty(string buttonKey)
        {
            ButtonKey = buttonKey;
        }

        public bool Matches(TallenorUINormalButton button)
        {
            return UseButtonID ? button.UseButtonID && button.ButtonID == ButtonID : !button.UseButtonID && button.ButtonKey == ButtonKey;
        }
    }
}
