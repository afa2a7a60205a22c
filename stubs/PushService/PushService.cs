// Stands in for the device's push messaging service (the native plugin behind FireBaseController). Registered, it
// hands the object that takes the push messages this device's token, as the plugin does: by the message
// OnTokenReceived. The token is a local one; no push message ever arrives.
using UnityEngine;

namespace PushService
{
    public static class Push
    {
        /// <summary>This device's token.</summary>
        public const string Token = "local-device-token";

        public static void Register(GameObject receiver)
        {
            receiver.SendMessage("OnTokenReceived", Token);
        }
    }
}
