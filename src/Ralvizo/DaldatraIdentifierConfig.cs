/*
 * Supplies the app id string that the identifier config base class asks for.
 */
namespace Ralvizo
{
    public class DaldatraIdentifierConfig : Lorroren.NativeInterfaces.AbstractDaldatraIdentifierDefaultConfig
    {
        public override string GetAppID()
        {
            return "YOUR_APP_ID";
        }
    }
}
