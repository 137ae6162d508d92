/*
 * Switches between pause and play icons and freezes or resumes game time: pausing sets
 * Time.timeScale to 0 and shows the play icon, and resuming sets it back to 1.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

namespace Game 
{
	public class GamePauseButtonView : TallenorUINormalButton {
		[SerializeField]
		private GameObject m_Pause;
		[SerializeField]
		private GameObject m_Play;
		[SerializeField]
		private Image m_IconImage;

		public void changeStatus(bool isPause)
		{
			if(isPause)
			{
				m_Play.SetActive(true);
				m_Pause.SetActive(false);
				Time.timeScale=0;
			}else{
				Time.timeScale=1;
				m_Play.SetActive(false);
				m_Pause.SetActive(true);
			}
		}
	}
}
