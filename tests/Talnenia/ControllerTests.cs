using System.Reflection;
using System.Threading;
using Timer = System.Timers.Timer;
using Xunit;

namespace tests.Talnenia
{
    [Collection("Talnenia")]
    public class ControllerTests
    {
        [Fact]
        public void InitializeRaisesCheckForUpdatesWhenItsTimerFires()
        {
            var controller = talnenia.Controller.Controller.Instance;
            var raised = new ManualResetEventSlim();
            controller.CheckForUpdates += () => raised.Set();

            controller.Initialize("SystemMechanic.exe");

            // No entitlement sets the interval, so it is the 60 s default; the test shortens it.
            var timer = (Timer)typeof(talnenia.Controller.Controller).GetField("UpdaterTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller);
            Assert.Equal(60000, timer.Interval);
            // Changing Interval after Initialize resets the count, so the first tick comes within
            // 50 ms instead of a minute.
            timer.Interval = 50;

            // The 5 s bound turns a timer that never fires into a failure rather than a hang.
            Assert.True(raised.Wait(5000));
        }
    }
}
