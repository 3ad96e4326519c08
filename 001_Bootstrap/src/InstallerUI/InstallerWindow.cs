using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace InstallerUI
{
    /// <summary>
    /// The setup window. Command sets it up (callbacks, locale, first screen); the action button
    /// runs the install, upgrade or uninstall callback, whose ControlEvents drive the progress
    /// screen until the operation completes. The WPF window itself is InstallerView, held here
    /// rather than inherited so that Command, which keeps an InstallerWindow in a static field,
    /// can be loaded where WPF is absent (its command-line jobs run under Mono).
    /// </summary>
    public class InstallerWindow
    {
        private readonly InstallerView view = new InstallerView();

        public delegate void LogCallback(String text);
        public delegate void ClosedCallback(Object sender, EventArgs args);
        public delegate Boolean InstallCallback(Boolean upgrade, String target);
        public delegate Boolean UpgradeCallback(Boolean registerBrand);
        public delegate Boolean UninstallCallback(Boolean keepBrand);

        private LogCallback log;
        private ClosedCallback closed;
        private InstallerCommon.Locale locale;
        private String mode;
        private Func<Boolean> action;
        private Action<String> languageSelected;

        public String InstallFolder { get; set; }
        public Boolean Canceled { get; private set; }
        public int? CancelPoint { get; private set; }
        public Boolean LunchOnClose { get; private set; }

        public InstallerWindow(String productName, String version)
        {
            view.Title = String.Format("{0} {1}", productName, version);
            view.CloseButton.Click += CloseButton_Click;
            view.FinishButton.Click += CloseButton_Click;
            view.CancelButton.Click += CancelButton_Click;
            view.ActionButton.Click += ActionButton_Click;
            view.LanguageList.SelectionChanged += LanguageList_SelectionChanged;
            view.Closed += Window_Closed;
        }

        public void InitializeLogCallback(LogCallback callback)
        {
            log = callback;
        }

        public void Initialize_ClosedCallback(ClosedCallback callback)
        {
            closed = callback;
        }

        public void InitializeLocale(InstallerCommon.Locale locale)
        {
            this.locale = locale;
        }

        /// <summary>
        /// A white-label build shows no product icon.
        /// </summary>
        public void InitializeUI(Boolean isWhiteLabel)
        {
            if (!isWhiteLabel)
            {
                SetIcon(Bootstrap.Properties.Resources.NupIcon);
            }
        }

        public void InitializeConflictingProductScreen(String conflictingProduct)
        {
            view.ConflictText.Text = locale == null ? conflictingProduct
                : locale.GetString("ConflictTitle_TextBlock1").Replace("{ProductName}", Bootstrap.Command.ProductName).Replace("{ConflictingProduct}", conflictingProduct);
            Show(view.ConflictScreen);
        }

        public void InitializeLanguageSelectScreen(String mode, List<String> languages, Action<String> languageSelected)
        {
            this.mode = mode;
            view.LanguageList.ItemsSource = languages.Select(code => new ComboBoxItem { Content = Bootstrap.Properties.Resources.ResourceManager.GetString("Language_" + code) ?? code, Tag = code }).ToList();
            this.languageSelected = languageSelected;
            view.LanguageScreen.Visibility = Visibility.Visible;
        }

        public void InitializeInstallCallback(InstallCallback callback)
        {
            action = () => callback(false, InstallFolder);
        }

        public void InitializeUpgradeCallback(UpgradeCallback callback, Boolean registerBrand)
        {
            action = () => callback(registerBrand);
        }

        public void InitializeUninstallCallback(UninstallCallback callback)
        {
            action = () => callback(false);
        }

        public void InitializeInstallScreen1()
        {
            view.FolderText.Text = InstallFolder;
            view.ActionButton.Content = mode == "UPGRADE" ? "Upgrade" : "Install";
            Show(view.ActionScreen);
        }

        /// <summary>
        /// The uninstall screen, with the P360 icon when the uninstall was started for P360.
        /// </summary>
        public void InitializeUninstallScreen(Boolean p360)
        {
            if (p360)
            {
                SetIcon(Bootstrap.Properties.Resources.P360Icon);
            }

            view.FolderText.Text = InstallFolder;
            view.ActionButton.Content = "Uninstall";
            Show(view.ActionScreen);
        }

        public void ControlEventCallback(Object sender, InstallerCommon.ControlEventArgs e)
        {
            view.Dispatcher.Invoke(() =>
            {
                log?.Invoke(e.Text);
                view.ProgressBar.Value = e.Progress;
                view.StatusText.Text = e.Text;
                if (e.Complete)
                {
                    Show(view.FinishScreen);
                }
            });
        }

        /// <summary>
        /// After an uninstall there is nothing to launch.
        /// </summary>
        public void ControlUninstallEventCallback(Object sender, InstallerCommon.ControlEventArgs e)
        {
            ControlEventCallback(sender, e);
            if (e.Complete)
            {
                view.Dispatcher.Invoke(() => view.LaunchCheck.IsChecked = false);
            }
        }

        public void Show()
        {
            view.Show();
        }

        public bool Activate()
        {
            return view.Activate();
        }

        public bool Focus()
        {
            return view.Focus();
        }

        private void Show(StackPanel screen)
        {
            foreach (StackPanel s in new[] { view.ConflictScreen, view.ActionScreen, view.ProgressScreen, view.FinishScreen })
            {
                s.Visibility = s == screen ? Visibility.Visible : Visibility.Collapsed;
            }

            if (screen != view.ActionScreen)
            {
                view.LanguageScreen.Visibility = Visibility.Collapsed;
            }
        }

        private void SetIcon(System.Drawing.Icon icon)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                icon.Save(stream);
                stream.Position = 0;
                view.Icon = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
        }

        private void LanguageList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem item = view.LanguageList.SelectedItem as ComboBoxItem;
            if (item != null)
            {
                languageSelected((String)item.Tag);
            }
        }

        private void ActionButton_Click(object sender, RoutedEventArgs e)
        {
            Show(view.ProgressScreen);
            Task.Run(action);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Canceled = true;
            CancelPoint = 1;
            view.Close();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            LunchOnClose = view.FinishScreen.Visibility == Visibility.Visible && view.LaunchCheck.IsChecked == true;
            view.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            closed?.Invoke(sender, e);
        }
    }
}
