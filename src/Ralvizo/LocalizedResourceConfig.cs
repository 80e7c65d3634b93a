/*
 * Subclasses the localized-resource default config without overriding anything.
 */
using Lorroren.Localize;


namespace Ralvizo
{
    public class LocalizedResourceConfig : LocalizedResourceConfigDefault
    {
    }
}
