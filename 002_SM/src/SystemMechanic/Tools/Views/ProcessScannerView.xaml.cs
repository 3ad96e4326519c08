/*
 * A WPF list view of scanned processes that MEF exports under the contract name
 * "ProcessScannerView", with a new instance per request because of the NonShared policy. MEF
 * injects the view model through a private property that stores it as the DataContext. Header
 * resize handlers keep columns from shrinking below fixed minimum widths, and the terminate button
 * forwards a row's process ID to the view model.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using SystemMechanic.Tools.ViewModels;

namespace SystemMechanic.Tools.Views
{
    [Export("ProcessScannerView")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ProcessScannerControl : UserControl
    {
        public ProcessScannerControl()
        {
            InitializeComponent(); 
        }

        /// <summary>
        /// MEF fills this import after the constructor runs, so DataContext holds no view model
        /// until composition finishes; the getter returns null if DataContext holds another type.
        /// </summary>
        [Import]
        private ProcessScannerViewModel ViewModel
        {
            get { return DataContext as ProcessScannerViewModel; }
            set { DataContext = value; }
        }

        void HandleNameColumnHeaderSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            // A minimum width: dragging the Name column to 80 marks the event handled and snaps
            // the column back to 100.
            if (sizeChangedEventArgs.NewSize.Width <= 100)
            {
                sizeChangedEventArgs.Handled = true;
                ((GridViewColumnHeader) sender).Column.Width = 100;
            }
        }

        void HandleCommunityColumnHeaderSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            // The same floor pattern, here 180 for the Community column.
            if (sizeChangedEventArgs.NewSize.Width <= 180)
            {
                sizeChangedEventArgs.Handled = true;
                ((GridViewColumnHeader) sender).Column.Width = 180;
            }
        }

        void HandleImportanceColumnHeaderSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            if (sizeChangedEventArgs.NewSize.Width <= 120)
            {
                sizeChangedEventArgs.Handled = true;
                ((GridViewColumnHeader) sender).Column.Width = 120;
            }
        }

        void HandleStatusColumnHeaderSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            if (sizeChangedEventArgs.NewSize.Width <= 230)
            {
                sizeChangedEventArgs.Handled = true;
                ((GridViewColumnHeader) sender).Column.Width = 230;
            }
        }

        /// <summary>
        /// A shared 120 floor, identical to the Importance handler's, for any header wired to it.
        /// </summary>
        void HandleColumnHeaderSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            if (sizeChangedEventArgs.NewSize.Width <= 120)
            {
                sizeChangedEventArgs.Handled = true;
                ((GridViewColumnHeader) sender).Column.Width = 120;
            }
        }

        void TerminateButtonClick(object sender, RoutedEventArgs e)
        {
            var button = (Button) sender;
            // Tag is bound to ProcessID in the row template, so the unboxing cast assumes that
            // property is an int; a null or other type throws here.
            var procID = (int) button.Tag;
            // The view model does the termination; this handler only passes the ID.
            ViewModel.TerminateProcessClicked(procID);
        }
    }
}
