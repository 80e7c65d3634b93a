/*
 * Lists the namespaces to pass to a typemap generator.
 */
namespace Lorroren.Http {
    public interface IMsgPackConfig {
        string[] GetSubjectNamespacesForTypemapGenerator();
    }
}
