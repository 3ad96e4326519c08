using talnenia.Common;
using Xunit;

namespace tests.Talnenia
{
    [Collection("Talnenia")]
    public class TaskSchedulerTests
    {
        [Fact]
        public void TaskExistsIsFalseWithoutTaskScheduler()
        {
            Assert.False(TaskScheduleUtils.TaskExists("talnenia-test-task"));
            // Pending finalizers run now, so any failure in them surfaces inside this test.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }
    }
}
