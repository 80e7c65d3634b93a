/*
 * Static pass-throughs that read and replace the IDaldatraIdentifierConfig held by
 * DefaultContainer. Both are marked obsolete in favour of calling the container directly.
 */
namespace Lorroren.NativeInterfaces
{
	public class DaldatraIdentifierConfigManager
	{
		[System.ObsoleteAttribute("use DefaultContainer.Resolve<IDaldatraIdentifierConfig>()")]
		public static IDaldatraIdentifierConfig GetConfig ()
		{
			return Common.DefaultContainer.Resolve<IDaldatraIdentifierConfig> ();
		}

		[System.ObsoleteAttribute("use DefaultContainer.Bind<IDaldatraIdentifierConfig>()")]
		public static void SetConfig (IDaldatraIdentifierConfig _config)
		{
			Common.DefaultContainer.Bind<IDaldatraIdentifierConfig> (_config);
		}
	}
}
