/*
 * Code-behind for the main window. It resizes the window edges through native calls, drags the
 * title area or toggles maximize on a double click, and restores a maximized window under the
 * cursor when it is dragged. Once the native handle exists, it installs a window-procedure hook
 * and checks the theme menu item that matches the saved theme. Theme menu clicks switch the theme
 * through ThemeManager, and an activation click runs the view model's activate command. A
 * browser-selected event from the event aggregator opens a view that carries a browser URL event
 * and the event payload.
 */
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using talnenia.Infrastructure;
using Microsoft.Win32;
using SystemMechanic.Dashboard.Views;
using talnenia.Common.Settings;
using System.Threading;

namespace SystemMechanic.Dashboard
{
    [Export]
    public partial class Shell : Window
    {
        /// <summary>
        /// Set when the left button goes down on a maximized window. The next mouse move consumes
        /// it to restore the window and start a drag, and button-up clears it.
        /// </summary>
        bool isMouseButtonDown;
        /// <summary>
        /// Native window handle, which stays zero until SourceInitialized fills it in.
        /// </summary>
        IntPtr hWnd = IntPtr.Zero;
        int sizeMaxHeight;
        int sizeMaxWidth;
        [Import]
        public MenuControlViewModel Model { get; set; }

        /// <summary>
        /// The MEF setter assigns the DataContext, so the imported view model becomes the binding
        /// source. The getter returns null when the DataContext holds anything else.
        /// </summary>
        [Import]
        private ShellViewModel ViewModel
        {
            get => DataContext as ShellViewModel;
            set => DataContext = value;
        }

        public Shell() : base()
        {
            isMouseButtonDown = false;
            hWnd = IntPtr.Zero;
            sizeMaxHeight = Convert.ToInt32(SystemParameters.PrimaryScreenHeight);
            sizeMaxWidth = Convert.ToInt32(SystemParameters.PrimaryScreenWidth);
            InitializeComponent();

            // UI resources follow the culture of the thread that builds the window.
            talnenia.Resources.CultureManager.UICulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // Native setup waits for SourceInitialized because the window handle does not exist
            // yet during construction.
            MainWindow.SourceInitialized += Shell_SourceInitialized;

            // This resolves the event aggregator through ServiceLocator, so the locator must
            // already be configured when the Shell is constructed.
            SubscribeShellEvents();
        }

        private void Shell_SourceInitialized(object sender, EventArgs e)
        {
            hWnd = new WindowInteropHelper(this).Handle;

            var hwndSource = HwndSource.FromHwnd(hWnd);
            // The hook receives the messages sent to this window's handle before WPF processes
            // them.
            hwndSource.AddHook(NativeMethods.MaximizedSizeFixWindowProc);

            MenuItem cur_theme = null;
            ThemeManager.Init();
            // Any theme other than LIGHT checks the dark menu item.
            if (ThemeManager.CurrentTheme == ThemeManager.Theme.LIGHT)
                cur_theme = LightTheme;
            else
                cur_theme = DarkTheme;

            CheckThemeMenuItem(ThemeSwitch, cur_theme);
        }

        #region Drag/Size methods
        /// <summary>
        /// The sizing handlers differ only in the SizingAction they pass to NativeMethods.DragSize
        /// along with this window's handle.
        /// </summary>
        private void OnSizeSouth(object sender, MouseButtonEventArgs e)
        {
            var window = this as Window;
            if (window != null)
            {
                var helper = new WindowInteropHelper(window);

                NativeMethods.DragSize(helper.Handle, SizingAction.SOUTH);
            }
        }

        private void OnSizeNorth(object sender, MouseButtonEventArgs e)
        {
            var window = this as Window;
            if (window != null)
            {
                var helper = new WindowInteropHelper(window);

                NativeMethods.DragSize(helper.Handle, SizingAction.NORTH);
            }
        }

        private void OnSizeEast(object sender, MouseButtonEventArgs e)
        {
            var window = this as Window;
            if (window != null)
            {
                var helper = new WindowInteropHelper(window);

                NativeMethods.DragSize(helper.Handle, SizingAction.EAST);
            }
        }

        private void OnSizeWest(object sender, MouseButtonEventArgs e)
        {
            var window = this as Window;
            if (window != null)
            {
                var helper = new WindowInteropHelper(window);

                NativeMethods.DragSize(helper.Handle, SizingAction.WEST);
            }
        }

        private void OnSizeNorthWest(object sender, MouseButtonEventArgs e)
        {
            var window = this as Window;
            if (window != null)
            {
                var helper = new WindowInteropHelper(window);

                NativeMethods.DragSize(helper.Handle, SizingAction.NORTHWEST);
            }
        }

        private void OnSizeNorthEast(object sender, MouseButtonEventArgs e)
        {
            var window = this as Window;
            if (window != null)
            {
                var helper = new WindowInteropHelper(window);

                NativeMethods.DragSize(helper.Handle, SizingAction.NORTHEAST);
            }
        }

        private void OnSizeSouthEast(object sender, MouseButtonEventArgs e)
        {
            var window = this as Window;
            if (window != null)
            {
                var helper = new WindowInteropHelper(window);

                NativeMethods.DragSize(helper.Handle, SizingAction.SOUTHEAST);
            }
        }

        private void OnSizeSouthWest(object sender, MouseButtonEventArgs e)
        {
            var window = this as Window;
            if (window != null)
            {
                var helper = new WindowInteropHelper(window);

                NativeMethods.DragSize(helper.Handle, SizingAction.SOUTHWEST);
            }

        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A double click toggles between maximized and normal and skips any drag.
                if (e.ClickCount == 2)
                {
                    WindowState = WindowState == System.Windows.WindowState.Maximized ? System.Windows.WindowState.Normal : System.Windows.WindowState.Maximized;
                    return;
                }

                // A maximized window is not moved here. The flag defers restoring to the first
                // mouse move, so a plain click leaves the window maximized.
                if (this.WindowState == WindowState.Maximized)
                {
                    this.isMouseButtonDown = true;
                }
                else
                {
                    // DragMove runs a move loop that returns only when the mouse button is
                    // released.
                    this.DragMove();
                }
            }
            catch
            {

            }

        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isMouseButtonDown = false;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!isMouseButtonDown)
                return;

            // The flag is cleared before the work, so only the first move after the press restores
            // the window.
            isMouseButtonDown = false;

            try
            {
                double mouseX = e.GetPosition(this).X;
                double width = this.ActualWidth;
                // The restored window keeps the cursor at the same relative spot. For example,
                // cursor X 960 in a 1920-wide window gives 0.5, and a restore width of 800 gives
                // 400. A screen cursor X of 960 then puts Left at 560.
                double percentHorizontal = mouseX / width;
                double targetHorizontal = this.RestoreBounds.Width * percentHorizontal;
                double mouseY = e.GetPosition(this).Y;
                double height = this.ActualHeight;
                double percentVertical = mouseY / height;
                double targetVertical = this.RestoreBounds.Height * percentVertical;
                // The window is restored before positioning, so Left and Top place the
                // normal-sized window under the cursor.
                this.WindowState = System.Windows.WindowState.Normal;
                NATIVE_POINT point;
                UnsafeNativeMethods.GetCursorPos(out point);
                this.Left = point.X - targetHorizontal;
                this.Top = point.Y - targetVertical;
                this.DragMove();
            }
            catch
            {

            }
        }
        #endregion

        private void CheckThemeMenuItem(MenuItem main, MenuItem check_item)
        {
            // A null target leaves all checkmarks as they are. Otherwise exactly the matching item
            // is checked and every other item is unchecked.
            if (check_item == null) return;
            foreach (MenuItem item in main.Items)
                item.IsChecked = item == check_item;
        }

        /// <summary>
        /// The theme changes even when the sender is not a MenuItem. In that case the null target
        /// leaves the checkmarks untouched.
        /// </summary>
        private void DarkTheme_Click(object sender, RoutedEventArgs e)
        {
            ThemeManager.SetTheme(ThemeManager.Theme.DARK);
            CheckThemeMenuItem(ThemeSwitch, (sender as MenuItem));
        }

        private void LightTheme_Click(object sender, RoutedEventArgs e)
        {
            ThemeManager.SetTheme(ThemeManager.Theme.LIGHT);
            CheckThemeMenuItem(ThemeSwitch, (sender as MenuItem));
        }

        private void OnActivatePressed(object sender, MouseButtonEventArgs e)
        {
            // The command runs only while the product is not activated. Marking the event handled
            // stops it from routing further.
            if (ViewModel != null && ViewModel.ProductNotActivated)
            {
                ViewModel.ActivateCommand.Execute(null);
                e.Handled = true;
            }
        }

        private void SubscribeShellEvents()
        {
            IEventAggregator agg = ServiceLocator.Current.GetInstance<IEventAggregator>();
            if (agg != null)
            {
                agg.GetEvent<BrowserSelectedEvent>().Subscribe(OnBrowserSelected);
            }
        }

        /// <summary>
        /// Opens a view whose context carries the BrowserURLEvent and the payload of the selected
        /// event.
        /// </summary>
        private void OnBrowserSelected(object obj)
        {
            talnenia.Infrastructure.AppContext.DisplayView(new ViewContext(MethodHelper.TrimTrailingZeros(131), "",
                ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<BrowserURLEvent>(), obj), true);
        }
    }
}
