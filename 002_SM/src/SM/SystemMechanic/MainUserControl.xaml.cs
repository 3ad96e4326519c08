/*
 * Defines the shared view for WorkspaceRegion, whose task-pane column opens or closes as shell
 * selection events arrive. The constructor builds the XAML before subscribing, so the column
 * exists for any handler. Four selection events open the pane; three close it unless the
 * SystemMechanic entitlement is visible.
 */
using System.Windows.Controls;
using System.ComponentModel.Composition;
using talnenia.Infrastructure;
using System.Windows;
using Microsoft.Practices.ServiceLocation;
using talnenia.Controller;

namespace SM.SystemMechanic
{
	/// <summary>
	/// Interaction logic for MainUserControl.xaml
	/// </summary>

	[Export("MainUserControl")]
	[ViewExport(RegionName = "WorkspaceRegion")]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class MainUserControl : UserControl
	{

		public MainUserControl()
		{
			InitializeComponent();
			SubscribeShellEvents();
		}

		//subscribers for the Shell Events

		private void SubscribeShellEvents()
		{
			// Taken from the global service locator; if it returns null, no handlers are attached
			// and the column keeps its XAML width.
			var withShellEvents = ServiceLocator.Current.GetInstance<Microsoft.Practices.Prism.Events.IEventAggregator>() as Microsoft.Practices.Prism.Events.IEventAggregator;
			if (null != withShellEvents)
			{
				withShellEvents.GetEvent<OverviewSelectedEvent>().Subscribe(OnShowSubMenu);
				withShellEvents.GetEvent<PrivacyGuardianDashboardSelectedEvent>().Subscribe(OnShowSubMenu);
				withShellEvents.GetEvent<ByePassSelectedEvent>().Subscribe(OnShowSubMenu);
				withShellEvents.GetEvent<MalwareKillerSelectedEvent>().Subscribe(OnShowSubMenu);
				withShellEvents.GetEvent<AntiMalwareProSelectedEvent>().Subscribe(OnHideSubMenu);
				withShellEvents.GetEvent<SearchRecoverySelectedEvent>().Subscribe(OnHideSubMenu);
				withShellEvents.GetEvent<DriveScrubberSelectedEvent>().Subscribe(OnHideSubMenu);
			}
		}

		//Show the Task Pane when the Workspace changes


		private void OnShowSubMenu(object obj)
		{
			// Queued on the application dispatcher so the width is changed on the UI thread,
			// whichever thread published the event.
			Application.Current.Dispatcher.BeginInvoke(((System.Action)((() =>
			{
				this.TaskPaneColumn.Width = new GridLength(50);
			}))));
		}
		private void OnHideSubMenu(object obj)
		{
			Application.Current.Dispatcher.BeginInvoke(((System.Action)((() =>
			{
				// The entitlement is read when the queued action runs, not when the event is
				// published.
				if (!EntitlementController.SystemMechanic.IsVisible)
					this.TaskPaneColumn.Width = new GridLength(0);
			}))));
		}
	}
}
