namespace Lorroren.Localize {
    /// <summary>
    /// Base of the app's localized resource config; it adds nothing to the defaults.
    /// </summary>
    public class LocalizedResourceConfigDefault {
    }
}
