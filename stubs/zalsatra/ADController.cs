// Stands in for the SDK wrapper's ADController (rewarded video ads): an ad is ready once the
// controller is initialised; an ad shown reports that it was not watched, unless the caller has set
// NextAdWatched for it.
namespace zalsatra
{
    public static class ADController
    {
        public delegate void adDelegate(bool result);

        static bool initialised;

        /// <summary>What the next ad shown reports; it goes back to "not watched" once reported.</summary>
        public static bool NextAdWatched;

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
            bool watched = NextAdWatched;
            NextAdWatched = false;
            cb(watched);
        }
    }
}
