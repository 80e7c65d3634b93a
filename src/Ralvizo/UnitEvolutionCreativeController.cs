namespace Ralvizo
{
	/// <summary>
	/// Page of the evolution artwork. Show takes the UnitEvolutionRes and starts the manager's
	/// animation, which reads it from here.
	/// </summary>
	public class UnitEvolutionCreativeController : PageRoot
	{
		public UnitEvolutionCreativeManager unitEvolutionCreativeManager;

		public UnitEvolutionRes unitEvolutionRes;

		public override void Show (object[] parameters = null)
		{
			base.Show ();
			if (parameters == null || !(parameters [0] is UnitEvolutionRes)) {
				return;
			}
			unitEvolutionRes = (UnitEvolutionRes)parameters [0];
			unitEvolutionCreativeManager.AnimationInitStart ();
		}
	}
}
