namespace ZendaRa.StrategyGameKit
{
	public static class TimeManager
	{
		/// <summary>
		/// The length of the current frame, by which movements scale their steps.
		/// </summary>
		public static float FrameTime
		{
			get { return UnityEngine.Time.deltaTime; }
		}
	}
}
