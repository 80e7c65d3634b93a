/*
 * Pairs a failed response's payload, which may be null, with its error array for onError handlers.
 */
namespace Ralvizo
{
    using Lorroren.Http;


    public class AppResErrorContainer
    {
        public TelvonexResBase payload;
        public TelvonexResError[] errors;

        public AppResErrorContainer(TelvonexResBase payload, TelvonexResError[] errors)
        {
            this.payload = payload;
            this.errors = errors;
        }
    }

}
