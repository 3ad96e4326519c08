using System;

namespace talnenia.Infrastructure
{
    /// <summary>UI-wide notices raised outside the event aggregator.</summary>
    public static class GlobalUIEvents
    {
        /// <summary>Raised to start (true) or stop (false) the navigation animation.</summary>
        public static event Action<bool> AnimationEvent;

        public static void FireAnimationEvent(bool start)
        {
            AnimationEvent?.Invoke(start);
        }
    }
}
