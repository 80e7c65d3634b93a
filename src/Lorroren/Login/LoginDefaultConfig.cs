/*
 * Implements ILoginConfig with fixed return values: the four string getters return constant
 * strings and IsRisemara returns false. Every method is virtual, so a subclass can override single
 * values.
 */
namespace Lorroren.Login
{
    // ILoginConfig の標準実装
    public class LoginDefaultConfig : ILoginConfig
    {
        public virtual string GetConsumerKey()
        {
            return "YOUR_CONSUMER_KEY";
        }

        public virtual string GetConsumerSecret()
        {
            return "YOUR_CONSUMER_SECRET";
        }

        public virtual string GetToken()
        {
            return "YOUR_ACCESS_TOKEN";
        }

        public virtual string GetTokenSecret()
        {
            return "YOUR_ACCESS_TOKEN_SECRET";
        }

        public virtual bool IsRisemara()
        {
            return false;
        }
    }
}
