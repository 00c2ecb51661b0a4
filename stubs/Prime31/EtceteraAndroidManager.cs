// Stand-in for Prime31's EtceteraAndroidManager: the static alert and prompt events the app listens to, raised when the player answers.
using System;

namespace Prime31
{
    public static class EtceteraAndroidManager
    {
        public static event Action<string> alertButtonClickedEvent;
        public static event Action<string> promptFinishedWithTextEvent;
        public static event Action promptCancelledEvent;

        internal static void OnAlertButtonClicked(string button)
        {
            Action<string> handler = alertButtonClickedEvent;
            if (handler != null)
            {
                handler(button);
            }
        }

        internal static void OnPromptFinishedWithText(string text)
        {
            Action<string> handler = promptFinishedWithTextEvent;
            if (handler != null)
            {
                handler(text);
            }
        }

        internal static void OnPromptCancelled()
        {
            Action handler = promptCancelledEvent;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
