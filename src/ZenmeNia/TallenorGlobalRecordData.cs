using TabTale;

namespace ZenmeNia
{
	/// <summary>
	/// Saved app-wide counters read by TallenorGlobalRecordModel under the state name
	/// "TallenorGlobalRecord".
	/// </summary>
	public class TallenorGlobalRecordData : IStateData
	{
		public int gameDuration;
		public int sessionNumber;
		public int funnelSceneCount;
		public bool firstTimeFlowOver;

		public string GetStateName()
		{
			return "TallenorGlobalRecord";
		}

		public string ToLogString()
		{
			return string.Format("sessions:{0} duration:{1}s funnel:{2} flowOver:{3}", sessionNumber, gameDuration, funnelSceneCount, firstTimeFlowOver);
		}

		public IStateData Clone()
		{
			return (IStateData)MemberwiseClone();
		}
	}
}
