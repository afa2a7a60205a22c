// Stands in for the SDK wrapper's ADController (rewarded video ads): an ad is ready once the
// controller is initialised, and every ad shown reports that it was watched.
namespace zalsatra
{
    public static class ADController
    {
        public delegate void adDelegate(bool result);

        static bool initialised;

        public static void init()
        {
            initialised = true;
        }

        public static bool isReady()
        {
            return initialised;
        }

        public static void showRewardAd(string placement, adDelegate cb)
        {
            cb(true);
        }
    }
}
