using talnenia.Common;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.Infrastructure.Utils;
using talnenia.SDKModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using SMCommon;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace SM.PrivacyGuardian.ViewModels
{
	/// <summary>
	/// Shared creation policy gives one instance per MEF container. The engine and aggregator
	/// subscriptions made in the constructor are never removed, so they last as long as that
	/// instance.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.Shared)]
	[Export(typeof(PGBrowsersViewModel))]
	public class PGBrowsersViewModel : BindableBase
	{
		/// <summary>
		/// To raise application event
		/// </summary>
		private IEventAggregator appEventAggregator = null;

		#region Commands

		/// <summary>
		/// To open privacy guardian options
		/// </summary>
		public ICommand OpenPGSettingsCommand { get; set; }

		public ICommand EnableAllCommand { get; set; }

		public ICommand DisableAllCommand { get; set; }

		#endregion Commands

		private bool chromeAvailable = false;

		/// <summary>
		/// True when the installed-browser list contains this browser. It is filled each time the
		/// browsers view is loaded.
		/// </summary>
		public bool ChromeAvailable
		{
			get { return chromeAvailable; }
			set { SetProperty(ref chromeAvailable, value); }
		}

		private bool fireFoxAvailable = false;

		public bool FireFoxAvailable
		{
			get { return fireFoxAvailable; }
			set { SetProperty(ref fireFoxAvailable, value); }
		}

		private bool internetExplorerAvailable = false;

		public bool InternetExplorerAvailable
		{
			get { return internetExplorerAvailable; }
			set { SetProperty(ref internetExplorerAvailable, value); }
		}

		private bool edgeAvailable = false;

		public bool EdgeAvailable
		{
			get { return edgeAvailable; }
			set { SetProperty(ref edgeAvailable, value); }
		}

		private bool operaAvailable = false;

		public bool OperaAvailable
		{
			get { return operaAvailable; }
			set { SetProperty(ref operaAvailable, value); }
		}

		/// <summary>
		/// Holds the last value read from or sent to the engine. The engine callbacks overwrite it
		/// directly by ref.
		/// </summary>
		private bool chromeEnabled = false;

		public bool ChromeEnabled
		{
			get { return chromeEnabled; }
			set
			{
				SetProperty(ref chromeEnabled, value);
				// Every browser toggle sends the full set of five flags to the engine, taking the
				// other four from their current properties. The order is chrome, ie, opera,
				// firefox, edge, which differs from the order of the properties in this class.
				SetDetectionForBrowsers(value, InternetExplorerEnabled, OperaEnabled, FireFoxEnabled, EdgeEnabled);
			}
		}

		private bool fireFoxEnabled = false;

		public bool FireFoxEnabled
		{
			get { return fireFoxEnabled; }
			set
			{
				SetProperty(ref fireFoxEnabled, value);
				SetDetectionForBrowsers(ChromeEnabled, InternetExplorerEnabled, OperaEnabled, value, EdgeEnabled);
			}
		}

		private bool internetExplorerEnabled = false;

		public bool InternetExplorerEnabled
		{
			get { return internetExplorerEnabled; }
			set
			{
				SetProperty(ref internetExplorerEnabled, value);
				SetDetectionForBrowsers(ChromeEnabled, value, OperaEnabled, FireFoxEnabled, EdgeEnabled);
			}
		}

		private bool edgeEnabled = false;

		public bool EdgeEnabled
		{
			get { return edgeEnabled; }
			set
			{
				SetProperty(ref edgeEnabled, value);
				SetDetectionForBrowsers(ChromeEnabled, InternetExplorerEnabled, OperaEnabled, FireFoxEnabled, value);
			}
		}

		private bool operaEnabled = false;

		public bool OperaEnabled
		{
			get { return operaEnabled; }
			set
			{
				SetProperty(ref operaEnabled, value);
				SetDetectionForBrowsers(ChromeEnabled, InternetExplorerEnabled, value, FireFoxEnabled, EdgeEnabled);
			}
		}

		/// <summary>
		/// Tells whether the detection settings are processing
		/// </summary>
		private bool isProcessing = false;

		/// <summary>
		/// Bound to the progress dialog. It is set true before any engine work and cleared by the
		/// engine callbacks or after SetDetectionForBrowsers completes.
		/// </summary>
		public bool IsProcessing
		{
			get { return isProcessing; }
			set { SetProperty(ref isProcessing, value); }
		}

		/// <summary>
		/// returns true if the user has full access to privacy guardian
		/// </summary>
		private bool hasFullAccess = false;

		public bool HasFullAccess
		{
			get { return hasFullAccess; }
			set
			{
				SetProperty(ref hasFullAccess, value);
			}
		}

		/// <summary>
		/// Tutorial controller needed for tutorial
		/// </summary>
		public TutorialController TutorialManager
		{
			// Every read returns the shared TutorialController singleton.
			get { return TutorialController.Instance; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="eventAggregator"></param>
		[ImportingConstructor]
		public PGBrowsersViewModel(IEventAggregator eventAggregator)
		{
			// init application event
			appEventAggregator = null;
			// The aggregator must be non-null, because it is dereferenced right away to subscribe
			// and is used later by OpenPGSettings.
			appEventAggregator = eventAggregator;

			//Subscribe for event aggregator
			appEventAggregator.GetEvent<PrivacyGuardianBrowsersSelectedEvent>().Subscribe(OnViewLoadedEvent);
			// Full access depends on this event. It stays false until the first entitlement update
			// arrives.
			appEventAggregator.GetEvent<EntitlementUpdatedEvent>().Subscribe(OnEntitlementUpdate);

			//set up the commands
			OpenPGSettingsCommand = new DelegateCommand(OpenPGSettings);
			EnableAllCommand = new DelegateCommand(EnableAll);
			DisableAllCommand = new DelegateCommand(DisableAll);

			//hookup the Analysis events
			PGEngine.Instance.FilterStateChanged += OnPGFilterStateChanged;
			// Changing raises the busy state; Changed and FinishedAnalysing both reload the flags
			// from the engine and clear it.
			PGEngine.Instance.FilterStateChanging += OnPGFilterStateChanging;
			PGEngine.Instance.FinishedAnalysing += OnPGFinishedAnalysing;
		}

		/// <summary>
		/// call back for the privacy guardian browser tab selected event
		/// </summary>
		/// <param name="pageId"></param>
		private void OnViewLoadedEvent(object pageId)
		{
			try
			{
				//call thread to get the details of browser detection status
				GetBrowsersDetailsThread();
			}
			catch (Exception exc)
			{
				// Only exceptions thrown before the first await surface here, because
				// GetBrowsersDetailsThread is async void and catches its own later failures.
				Logging.Log(CommonUtil.GetCurrentMethodName(), exc, Category.Exception, Priority.Low, true);
			}
		}

		/// <summary>
		/// call back for the entitlement update, this will get called when the trial/full version entitlements are updated
		/// </summary>
		/// <param name="toolID"></param>
		private void OnEntitlementUpdate(int toolID)
		{
			//check status of privacy guardian installation
			HasFullAccess = EntitlementController.
								PrivacyGuardian.
								State.In(ComponentState.Full,
										  ComponentState.Trial) &&
							EntitlementController.
								PrivacyGuardian.
								Product.LicenseState != LicenseState.Suspended;
		}

		#region Event Call backs

		/// <summary>
		/// call back for PG filter states changed
		/// </summary>
		void OnPGFilterStateChanged()
		{
			// Writes straight into the backing fields, not through the Enabled setters, so reading
			// the engine state does not call SetDetectionForBrowsers and push the same values
			// back, which would raise FilterStateChanging again.
			PGEngine.Instance.GetDetectionForBrowsers(
								ref chromeEnabled,
								ref internetExplorerEnabled,
								ref operaEnabled,
								ref fireFoxEnabled,
								ref edgeEnabled);

			// The fields were filled by ref without SetProperty, so the view learns of the new
			// values only through these explicit notifications.
			OnPropertyChanged(() => ChromeEnabled);
			OnPropertyChanged(() => InternetExplorerEnabled);
			OnPropertyChanged(() => FireFoxEnabled);
			OnPropertyChanged(() => OperaEnabled);
			OnPropertyChanged(() => EdgeEnabled);

			//remove the progress dialog, if it is visible
			IsProcessing = false;
		}

		/// <summary>
		/// call back for filter state started to change
		/// </summary>
		void OnPGFilterStateChanging()
		{
			//show the progress dialog
			IsProcessing = true;
		}

		/// <summary>
		/// call back for state changed analyse request
		/// </summary>
		void OnPGFinishedAnalysing()
		{
			//get the updated status
			PGEngine.Instance.GetDetectionForBrowsers(ref chromeEnabled,
														ref internetExplorerEnabled,
														ref operaEnabled,
														ref fireFoxEnabled,
														ref edgeEnabled);

			OnPropertyChanged(() => ChromeEnabled);
			OnPropertyChanged(() => InternetExplorerEnabled);
			OnPropertyChanged(() => FireFoxEnabled);
			OnPropertyChanged(() => OperaEnabled);
			OnPropertyChanged(() => EdgeEnabled);

			//remove the progress dialog, if it is visible
			IsProcessing = false;
		}

		#endregion Event Call backs

		#region Commands

		/// <summary>
		/// oepn privacy gurardian options
		/// </summary>
		void OpenPGSettings()
		{
			//launch the options
			talnenia.Infrastructure.AppContext.DisplayView(
				new ViewContext(
					ModuleName.OPTIONS_MODULE_NAME,
					"",
					appEventAggregator.GetEvent<OptionsSelectedEvent>(),
					570),
				true);
		}

		/// <summary>
		/// enable all the browser detection status and apply it to the privacy guardian
		/// </summary>
		void EnableAll()
		{
			StartEnableingAll(true);
		}

		/// <summary>
		/// disable all the browser detection status and apply it to the privacy guardian
		/// </summary>
		void DisableAll()
		{
			StartEnableingAll(false);
		}

		/// <summary>
		/// async void, so the caller cannot await or observe failures. Exceptions from the work are
		/// caught and logged here.
		/// </summary>
		private async void StartEnableingAll(bool enable)
		{
			//call thread to update to browser detection status
			try
			{
				//enable all the settings
				await Task.Run(() =>
				{
					// Runs SetDetectionForBrowsers on a worker thread. That method sets
					// IsProcessing and then starts its own Task, so this outer Task only wraps the
					// hand-off.
					SetDetectionForBrowsers(enable, enable, enable, enable, enable);
				});
			}
			catch (Exception excpt)
			{
				Logging.Log(CommonUtil.GetCurrentMethodName(), excpt, Category.Exception, Priority.Low, true);
			}
		}

		#endregion Commands

		#region Thread Control

		/// <summary>
		/// start a seperate thread to get the browser details and detection status of each one
		/// </summary>
		private async void GetBrowsersDetailsThread()
		{
			//call thread to get the details of browser detection status
			try
			{
				//set the flag to show process dialog
				IsProcessing = true;

				//get the details in a thread
				await Task.Run(() => GetBrowsersDetails());
			}
			catch (Exception exc)
			{
				Logging.Log(CommonUtil.GetCurrentMethodName(), exc, Category.Exception, Priority.Low, true);
			}
		}

		/// <summary>
		/// get the details of the installed browsers and its detection status
		/// from the SDK
		/// </summary>
		private void GetBrowsersDetails()
		{
			//get the browsers which are installed in the system
			var installedBrowsers = CommonUtil.GetInstalledBrowsers();

			//check availability status for more browsers
			ChromeAvailable = installedBrowsers.Contains(WebBrowsers.Chrome);
			// These setters run on the Task.Run worker thread, so change notifications for the
			// Available properties are raised from that thread.
			InternetExplorerAvailable = installedBrowsers.Contains(WebBrowsers.IExplore);
			FireFoxAvailable = installedBrowsers.Contains(WebBrowsers.FireFox);
			OperaAvailable = installedBrowsers.Contains(WebBrowsers.Opera);
			EdgeAvailable = installedBrowsers.Contains(WebBrowsers.MicrosoftEdge);

			//analyse with the SDK with the settings
			PGEngine.Instance.Analyze();
		}

		/// <summary>
		/// call back for browsers selected state is changed by user
		/// </summary>
		public async void SetDetectionForBrowsers(bool chrome,
													bool ie,
													bool opera,
													bool firefox,
													bool edge)
		{
			//call thread to update to browser detection status
			try
			{
				//set the flag to show process dialog
				IsProcessing = true;

				//update the settings
				await Task.Run(() =>
				{
					// The engine call runs off the UI thread. The busy flag is cleared after it
					// only when it returns without throwing; if it throws, IsProcessing stays true
					// until a later engine event clears it.
					PGEngine.Instance.SetDetectionForBrowsers(chrome, ie, opera, firefox, edge);
				});

				//reset the flag
				IsProcessing = false;
			}
			catch (Exception excpt)
			{
				Logging.Log(CommonUtil.GetCurrentMethodName(), excpt, Category.Exception, Priority.Low, true);
			}
		}

		#endregion Thread Control
	}
}
