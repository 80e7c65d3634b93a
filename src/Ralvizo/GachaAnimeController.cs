/*
 * A page that, when shown with parameters, keeps the first one as the gacha result and starts the
 * draw animation on its UnitGachaManger, which reads that result back through this page.
 */
namespace Ralvizo
{
	public class GachaAnimeController : PageRoot
	{
		public UnitGachaManger unitGachaManger;
		public GachaExecRes gachaExecRes;

		public override void Show (object[] parameters = null)
		{
			base.Show (null);

			if (parameters == null) {
				return;
			}
			gachaExecRes = (GachaExecRes)(parameters[0]);

			unitGachaManger.AnimationInitStart ();
		}

		public override void BackPage ()
		{
			
		}
	}
}
