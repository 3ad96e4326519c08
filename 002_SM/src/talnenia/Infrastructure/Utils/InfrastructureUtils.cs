using System.Threading;
using talnenia.Common;

namespace talnenia.Infrastructure.Utils
{
    public static class InfrastructureUtils
    {
        /// <summary>Signals the governor's exit events (global and session) where the governor created them.</summary>
        public static void StopGovernor()
        {
            foreach (string name in new[] { CommonConstants.GovernorExitEventGlobal, CommonConstants.GovernorExitEventLocal })
            {
                EventWaitHandle exitEvent;
                if (EventWaitHandle.TryOpenExisting(name, out exitEvent))
                {
                    using (exitEvent)
                        exitEvent.Set();
                }
            }
        }
    }
}
