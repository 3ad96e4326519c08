/*
 * Creates a single toaster window and moves it on and off screen when show and hide events come
 * from the event aggregator. ShowActiveCareWindow must run first, because it stores the
 * aggregator, subscribes the handlers and creates the window that those handlers use.
 */
using System;
using System.Windows;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using talnenia.Infrastructure;

namespace SM.SystemMechanic
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(WindowFactory))]
    public class WindowFactory : IWindowFactory
    {
		ActiveCareToaster _windowToaster = null;
		IEventAggregator _eventAggregator = null;

		public void ShowActiveCareWindow(IEventAggregator eventAggregator)
		{
			ThemeManager.Init();

			_eventAggregator = eventAggregator;
			_eventAggregator.GetEvent<ActiveCareShowEvent>().Subscribe(OnShowEvent);
			_eventAggregator.GetEvent<ActiveCareHideEvent>().Subscribe(OnHideEvent);

			// Open up toaster window
			_windowToaster = new ActiveCareToaster();
			_windowToaster.DataContext = ServiceLocator.Current.GetInstance<ActiveCareToasterViewModel>();

			// move off screen while we activate...
			_windowToaster.Left = -4000;
			_windowToaster.Top = -4000;
			_windowToaster.Show();
		}

		private void OnShowEvent(int id)
		{
			// Events may be raised on other threads, so the move is marshalled to the window's
			// dispatcher.
			_windowToaster.Dispatcher.Invoke(new Action(() => Show(true)));
		}
		private void OnHideEvent(int id)
		{
			_windowToaster.Dispatcher.Invoke(new Action(() => Show(false)));
		}
		private void Show(bool bShow)
		{
			Rect workAreaSize = SystemParameters.WorkArea;

			double height = _windowToaster.Height;

			if (bShow)
			{
				// Example: a reported height of 0 becomes 375, so Top is the work area's bottom
				// minus 375.
				if (height < 100)
					height = 375;  // toaster is starting off with real size, set to something reasonable

				// This puts the window flush against the bottom-right corner of the work area.
				_windowToaster.Left = (workAreaSize.Right - _windowToaster.Width);
				_windowToaster.Top = (workAreaSize.Bottom - height);
				_windowToaster.Show();
			}
			else
			{
				_windowToaster.Left = -4000;
				_windowToaster.Top = -4000;
				_windowToaster.Hide();
			}
		}
    }
}
