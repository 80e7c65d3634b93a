/*
 * Consumer key and secret, token and token secret strings, plus an IsRisemara flag.
 */
namespace Lorroren.Login {
    public interface ILoginConfig {
        string GetConsumerKey();
        string GetConsumerSecret();
        string GetToken();
        string GetTokenSecret();
        bool IsRisemara();
    }
}
