using talnenia.Common;

namespace talnenia.Infrastructure.Dialogs
{
    /// <summary>Starts the product update in the background when a newer version is available.</summary>
    public static class ASyncUpdater
    {
        /// <summary>
        /// Returns whether an update was started. msg marks a run the user asked for (the
        /// updater's manual mode).
        /// </summary>
        public static bool Run(bool msg, bool noFreeTimeCheck)
        {
            Updater updater = new Updater();
            if (!updater.IsNewVersionAvailable())
            {
                updater.Dispose();
                return false;
            }
            updater.Completed += updater.Dispose;
            updater.Run(msg);
            return true;
        }
    }
}
