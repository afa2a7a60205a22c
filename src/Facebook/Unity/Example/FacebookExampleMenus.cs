/*
 * Example menus in which each button in GetGui calls one SDK feature and hands the result to the
 * inherited HandleResult; the app-event button instead sets Status and writes to LogView.
 */
using System.Collections.Generic;

namespace Facebook.Unity.Example
{
    /// <summary>
    /// Asks the SDK's mobile interface to refresh the current access token.
    /// </summary>
    internal class AccessTokenMenu : MenuBase
    {
        protected override void GetGui()
        {
            if (Button("Refresh Access Token"))
            {
                FB.Mobile.RefreshCurrentAccessToken(new FacebookDelegate<IAccessTokenRefreshResult>(HandleResult));
            }
        }
    }

    internal class AppEvents : MenuBase
    {
        protected override void GetGui()
        {
            if (Button("Log FB App Event"))
            {
                Status = "Logged FB.AppEvent";
                string eventName = "fb_mobile_achievement_unlocked";
                // A null valueToSum logs the event without a numeric value.
                float? valueToSum = null;
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("fb_description", "Clicked 'Log AppEvent' button");
                FB.LogAppEvent(eventName, valueToSum, parameters);
                // Points the user to the analytics page for this app's id.
                LogView.AddLog("You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId);
            }
        }
    }

    internal class AppLinks : MenuBase
    {
        protected override void GetGui()
        {
            if (Button("Get App Link"))
            {
                FB.GetAppLink(new FacebookDelegate<IAppLinkResult>(HandleResult));
            }

            // Because && stops at the first false, the deferred-link button is drawn only on
            // mobile.
            if (Constants.IsMobile && Button("Fetch Deferred App Link"))
            {
                FB.Mobile.FetchDeferredAppLinkData(new FacebookDelegate<IAppLinkResult>(HandleResult));
            }
        }
    }
}
