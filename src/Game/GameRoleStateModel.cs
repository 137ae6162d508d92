using System.Collections.Generic;
using TabTale;

namespace Game
{
    /// <summary>
    /// The saved roles. The lists and selectRoleDB are handed out as they are: changes to them are
    /// kept once PublicSave (or another save) runs. Choosing a girl saves at once.
    /// </summary>
    public class GameRoleStateModel : StateModel<GameRoleStateData>
    {
        public List<GameRoleDB> roleDB { get { return _data.roleDB; } }
        public List<GameRoleDB> roleBaiscDB { get { return _data.roleBaiscDB; } }
        public GameRoleDB selectRoleDB { get { return _data.selectRoleDB; } }

        public GameRoleID curGameRoleId
        {
            get { return _data.curGameRoleId; }
            set
            {
                _data.curGameRoleId = value;
                _data.hasSelectedRole = true;
                Save();
            }
        }

        /// <summary>
        /// True once a girl has been chosen.
        /// </summary>
        public bool HasSelectedRole { get { return _data.hasSelectedRole; } }
    }
}
