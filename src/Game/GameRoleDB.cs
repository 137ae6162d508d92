namespace Game
{
    /// <summary>
    /// One role's look: name, face-shape indexes (each picks one of six shapes), eye and brow
    /// textures, skin and hair colour indexes.
    /// </summary>
    public class GameRoleDB
    {
        public GameRoleID roleID;
        public string name = string.Empty;
        public int eyeball;
        public int eyebrow;
        public int skincolor;
        public int facesize;
        public int eyesize;
        public int nosesie;
        public int mouthsize;
        public int headsize;
        public int hairColorIndex;
    }
}
