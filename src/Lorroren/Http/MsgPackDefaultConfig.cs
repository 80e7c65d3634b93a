namespace Lorroren.Http
{
    public class MsgPackDefaultConfig : IMsgPackConfig
    {
        /// <summary>
        /// An array of namespace prefixes that identifies which types should be included in serialization.
        /// Example:
        /// If you have two classes, StockPrice & StockPriceList, in namespace Lorroren.Stock, and a class StockMM in the Lorroren.Stock.MM namespace, you can 
        /// serialize all of those classes by returning "Lorroren" from this method.
        /// 
        /// If you return "Lorroren.Stock" instead, StockMM will NOT be included in serialzation.
        /// </summary>
        /// <returns></returns>
        public virtual string[] GetSubjectNamespacesForTypemapGenerator()
        {
            // Prefix match, so every type whose namespace starts with Lorroren is included, nested
            // namespaces too.
            return new string[] { "Lorroren" };
        }
    }
}
