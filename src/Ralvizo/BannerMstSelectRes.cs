/*
 * Response carrying the banner master rows as a BannerMstRecord array.
 */
namespace Ralvizo
{
    [MsgpackTypemapAttribute]
    public class BannerMstSelectRes : AppResBase
    {
        public BannerMstRecord[] bannerMstList;
	}
}
