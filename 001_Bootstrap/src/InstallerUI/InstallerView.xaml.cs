using System.Windows;

namespace InstallerUI
{
    /// <summary>
    /// The setup window's screens; InstallerWindow drives them.
    /// </summary>
    public partial class InstallerView : Window
    {
        public InstallerView()
        {
            InitializeComponent();
        }
    }
}
