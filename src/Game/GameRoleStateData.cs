using System.Collections.Generic;
using TabTale;

namespace Game
{
    /// <summary>
    /// Saved roles under the state name "GameRoleState": the preset looks, the player's roles, the
    /// look being picked and the girl chosen.
    /// </summary>
    public class GameRoleStateData : IStateData
    {
        public List<GameRoleDB> roleDB = new List<GameRoleDB>();
        public List<GameRoleDB> roleBaiscDB = new List<GameRoleDB>();
        public GameRoleDB selectRoleDB = new GameRoleDB();
        public GameRoleID curGameRoleId = GameRoleID.Tallenor;
        public bool hasSelectedRole;

        public string GetStateName()
        {
            return "GameRoleState";
        }

        public string ToLogString()
        {
            return string.Format("roles:{0} presets:{1} current:{2}", roleDB.Count, roleBaiscDB.Count, curGameRoleId);
        }

        public IStateData Clone()
        {
            return (IStateData)MemberwiseClone();
        }
    }
}
