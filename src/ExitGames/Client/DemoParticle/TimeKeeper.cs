/*
 * Throttles repeated work: while IsEnabled, ShouldExecute is true once more than Interval
 * milliseconds of Environment.TickCount have passed since construction or the last Reset, or after
 * it was set to true, and Reset clears both.
 */
namespace ExitGames.Client.DemoParticle
{
	public class TimeKeeper
	{
		public int Interval { get; set;}
		public bool IsEnabled { get; set;}
		public bool ShouldExecute 
		{
			get { return this.IsEnabled && (this.shouldExecute || (System.Environment.TickCount -this.lastExecutionTime) > this.Interval); } set { this.shouldExecute = value; }
		}
		
		public TimeKeeper (int interval)
		{
			this.IsEnabled = true;
			this.Interval = interval;
		}
		
		public void Reset ()
		{
			this.shouldExecute = false;
			this.lastExecutionTime = System.Environment.TickCount;
		}
				
		private bool shouldExecute;
		private int lastExecutionTime = System.Environment.TickCount;
	}
}
