/*
 * Adds a settable tag, a settable timeout and a read-only url to an IOperation.
 */
using Lorroren.Coroutines;

namespace Lorroren.Http {
    public interface IConnectionOperation : IOperation {
        object Tag { get; set; }
        string Url { get; }
        float Timeout { get; set; }
    }
}
