/*
 * On click, runs the base handling, then invokes targetEvent only when handleEvents is set.
 */
using ZenmeNia;
using UnityEngine.Events;

namespace Game
{
	public class GameUINormalButton : TallenorUINormalButton
	{
		public bool handleEvents;
		public UnityEvent targetEvent;

		protected override void OnClick()
		{
			base.OnClick();
			if (handleEvents)
			{
				targetEvent.Invoke();
			}
		}
	}
}
