using Game;

namespace ZenmeNia
{
	/// <summary>
	/// Global data of the framework: where the player is. The game's data class extends it and
	/// fills itself in Init, which TallenorRoot runs once the saved models are bound.
	/// </summary>
	public class TallenorGlobalData
	{
		/// <summary>
		/// The scene being played, set by TallenorMainController.EnterScene.
		/// </summary>
		public TallenorSceneID CurSceneID { get; set; }

		/// <summary>
		/// The scene played before the current one (None at the first scene).
		/// </summary>
		public TallenorSceneID FrontSceneID { get; set; }

		/// <summary>
		/// A scene to return to when the current one was opened from another flow; None when the
		/// scene was entered normally.
		/// </summary>
		public TallenorSceneID BackToSceneID { get; set; }

		private bool m_Inited;

		internal void Setup()
		{
			if (m_Inited) {
				return;
			}
			m_Inited = true;
			Init();
		}

		protected virtual void Init()
		{
		}

		/// <summary>
		/// Drops what a rewarded video unlocked for the time being; run when a scene is left.
		/// </summary>
		public virtual void ClearRvRelease()
		{
		}
	}
}
