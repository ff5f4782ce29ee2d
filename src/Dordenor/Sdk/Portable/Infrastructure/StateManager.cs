using System;

namespace Dordenor.Sdk.Portable.Infrastructure
{
    /// <summary>
    /// The app calls OnAppPaused and OnAppResumed from its lifecycle; services listen to the events.
    /// </summary>
    public static class StateManager
    {
        public static event Action AppPaused;
        public static event Action AppResumed;

        public static void OnAppPaused()
        {
            AppPaused?.Invoke();
        }

        public static void OnAppResumed()
        {
            AppResumed?.Invoke();
        }
    }
}
