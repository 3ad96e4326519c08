using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    public interface IWindowsDialogs
    {
        string OpenFolderDialog(IEventAggregator eventAggregator);
        string OpenFile(IEventAggregator eventAggregator);
    }

    /// <summary>
    /// The Windows folder and file pickers. Each returns the chosen path, or an empty string when
    /// the user cancels.
    /// </summary>
    [Export(typeof(WindowsDialogs))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class WindowsDialogs : IWindowsDialogs
    {
        public string OpenFolderDialog(IEventAggregator eventAggregator)
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    return dialog.SelectedPath;
            }
            return string.Empty;
        }

        public string OpenFile(IEventAggregator eventAggregator)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            if (dialog.ShowDialog() == true)
                return dialog.FileName;
            return string.Empty;
        }
    }
}
