/*
 * Backs the dashboard overview page as one view model shared through the container. Init
 * subscribes to four aggregator events, builds the home-page tool and a startup optimizer from one
 * key that depends on entitlement, and takes the tool list from the home-page tool. It then reads
 * Incinerator and product-expiry status, and leaves entitlement and Active Care work to later
 * dispatcher passes. Expiry info is rebuilt when an entitlement refresh finishes or the UI culture
 * changes, and is published through the app messenger as two messages. _eventAggregator must be
 * set before Init runs, since every subscription goes through it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.SDKModels;
using MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.ServiceLocation;
using SMCommon;
using SystemMechanic.Common;
using SM.Common.Plugins;

namespace SystemMechanic.Dashboard
{
	[Export(typeof(OverviewViewModel))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class OverviewViewModel : BindableBase
	{
		/// <summary>
		/// Static, so one count is shared by every instance, though the Shared creation policy
		/// means the container itself hands out one instance.
		/// </summary>
		private static int instanceCount;

		private ToolResultModelBase SSLastResultModel;

		private int ActiveProblemCount;

		private bool ActiveCareDisabled;

		private bool IsActiveCarePaused;

		private bool IsActiveCareUpgradeable;

		private bool activeCareAvailable;

		private HomePageToolResult HomePageToolModelBase;

		/// <summary>
		/// Must be non-null before Init; otherwise the first subscription throws, and the catch
		/// block skips every later step of Init.
		/// </summary>
		private IEventAggregator _eventAggregator;

		/// <summary>
		/// Built in Init with the same key as the home-page tool, so both tools work under the same
		/// entitlement choice.
		/// </summary>
		private StartupOptimizerTool startupOptimizer;

		private bool HasRunOnce;

		private AppMessanger messanger;

		private string lastAnalysisText;

		private long totalSpaceBytes;

		private long freeSpaceBytes;

		private string diskSpaceText;

		private int diskUsagePercent;

		private string processorText;

		private string memoryText;

		private string operatingSystemText;

		private string computerNameText;

		private string graphicsText;

		private bool isSystemInfoLoaded;

		private bool isSystemInfoLoading;

		private string healthStatusText;

		private int healthScore;

		private int securityScore;

		private int performanceScore;

		private int privacyScore;

		private int stabilityScore;

		private string healthHeaderText;

		private string securityHeaderText;

		private string performanceHeaderText;

		private string privacyHeaderText;

		private string stabilityHeaderText;

		private bool isHealthGood;

		private bool isSecurityGood;

		private bool isPerformanceGood;

		private bool isPrivacyGood;

		private bool isStabilityGood;

		private bool isAllGood;

		private bool isAnyCritical;

		private string activeCareStatusText;

		private ActiveCareViewModel activeCareModel;

		/// <summary>
		/// Empty string when no Active Care run has been recorded; otherwise the last run time,
		/// formatted in the current culture.
		/// </summary>
		private string activeCareLastRunText;

		private ObservableCollection<ToolModelBase> toolCollection;

		private HomePageTool homePageToolInstance;

		private string homePageToolTitle;

		private int homePageToolProgress;

		private int junkFileCount;

		private int registryProblemCount;

		private int startupItemCount;

		private int browserItemCount;

		private int privacyItemCount;

		private int securityIssueCount;

		private int passwordIssueCount;

		private int networkIssueCount;

		private int defragNeededCount;

		private int memoryIssueCount;

		private int connectionIssueCount;

		private int shortcutIssueCount;

		private int serviceIssueCount;

		private int updateIssueCount;

		private int driverIssueCount;

		private int diskErrorCount;

		private int recoveryPointCount;

		private int tempFileCount;

		private int duplicateFileCount;

		private int totalProblemCount;

		private bool hasJunkFiles;

		private bool hasRegistryProblems;

		private bool hasStartupItems;

		private bool hasBrowserItems;

		private bool hasPrivacyItems;

		private bool hasSecurityIssues;

		private bool hasPasswordIssues;

		private bool hasNetworkIssues;

		private bool needsDefrag;

		private bool hasMemoryIssues;

		private bool hasConnectionIssues;

		private bool hasShortcutIssues;

		private bool hasServiceIssues;

		private bool hasUpdateIssues;

		private bool hasDriverIssues;

		private bool hasDiskErrors;

		private bool hasRecoveryPoints;

		private bool hasTempFiles;

		private bool hasDuplicateFiles;

		private bool hasAnyProblem;

		private bool isRepairing;

		private bool isAnalyzingProblems;

		private bool isRepairComplete;

		private bool isAnalysisComplete;

		private string problemSummaryText;

		private ToolResultModelBase pcCleanupResult;

		private SecurityOptimizerToolResult securityOptimizerResult;

		private StoredPasswordsToolResult storedPasswordsResult;

		private PrivacyShieldToolResult privacyShieldResult;

		private NetBoosterToolResult netBoosterResult;

		private DiskDefragToolResult diskDefragResult;

		private InternetCleanerToolResult internetCleanerResult;

		private ToolResultModelBase registryResult;

		private StartupOptimizerToolResult startupOptimizerResult;

		private MemoryDefragToolResult memoryDefragResult;

		private ConnectionRepairToolResult connectionRepairResult;

		private bool isPcCleanupSelected;

		private bool isSecurityOptimizerSelected;

		private bool isStoredPasswordsSelected;

		private bool isPrivacyShieldSelected;

		private bool isNetBoosterSelected;

		private bool isDiskDefragSelected;

		private bool isInternetCleanerSelected;

		private bool isRegistrySelected;

		private bool isStartupOptimizerSelected;

		private bool isMemoryDefragSelected;

		private bool isConnectionRepairSelected;

		private bool isPcCleanupVisible;

		private bool isSecurityOptimizerVisible;

		private bool isPrivacyShieldVisible;

		private bool isStartupOptimizerVisible;

		private bool isInternetCleanerVisible;

		private ObservableCollection<BrowserItem> browserItems;

		private bool isBrowserListVisible;

		private bool isBrowserListLoaded;

		private int selectedBrowserIndex;

		/// <summary>
		/// Set only by UpdateIncineratorStatus. It stays false when the status call returns null,
		/// as does the enabled flag below.
		/// </summary>
		private bool isIncineratorInstalled;

		private bool isIncineratorEnabled;

		private ServiceExpiryInfo serviceExpiry;

		private string expiryText;

		private bool isSSInstalled;

		private bool isSSEnabled;

		private bool isSSUpToDate;

		private bool isSSExpired;

		private bool isSSVisible;

		private bool isSSUpdating;

		private int ssThreatCount;

		private int ssBlockedCount;

		private int ssScanCount;

		private int ssQuarantineCount;

		private int ssDefinitionAge;

		private int ssStatusCode;

		private string ssStatusText;

		private bool isSSStatusVisible;

		private string ssVersionText;

		private string ssDefinitionText;

		private string ssLastScanText;

		private bool isProductExpired;

		private bool isProductTrial;

		private bool isProductRenewable;

		private bool isProductLifetime;

		private int expiredDayCount;

		private int remainingDayCount;

		private bool isActiveCareInfoLoaded;

		private int activeCareProgress;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Init()
		{
			// One try block covers every step, so an exception from any step skips all later steps
			// and is only logged.
			try
			{
				_eventAggregator.GetEvent<HomePageToolRepairedEvent>().Subscribe(ToolRepairedEvent);
				_eventAggregator.GetEvent<UICultureChangeEvent>().Subscribe(OnUICultureChangedEvent);
				_eventAggregator.GetEvent<SystemShieldInstalledEvent>().Subscribe(SSInstalledEvent);
				_eventAggregator.GetEvent<SystemShieldEnableEvent>().Subscribe(SSEnableEvent);
				// The key depends on the entitlement type and feeds both tools built below.
				string homePageToolKey = EntitlementController.IsNUPlus ? PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9188) : PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(1384);
				HomePageTool = new HomePageTool(homePageToolKey);
				startupOptimizer = new StartupOptimizerTool(homePageToolKey);
				// Attached before Tools is read, so progress reported from that point on reaches
				// OnHomePageToolProgress.
				HomePageTool.OnActionProgress += OnHomePageToolProgress;
				Tools = HomePageTool.Tools;
				AppMessangerModel = AppMessanger.Instance;
				ProblemsViewModel();
				UpdateSSStatus();
				UpdateIncineratorStatus();
				GetProductStatusInfo();
				// ContextIdle runs this after dispatcher work queued at higher priority, so
				// registering the entitlement callback and starting Active Care work wait until
				// then and do not hold up Init.
				Application.Current.Dispatcher.BeginInvoke((Action)delegate
				{
					// The callback routes to EntitlementUpdateFinishedHandler, which rebuilds the
					// expiry info after each entitlement refresh.
					DisplayManager.Current.SetEntitlementCallback(EntitlementUpdateFinishedHandler);
					if (EntitlementController.HasSmCloudService)
					{
						// Queued at Background priority. The outer delegate does not wait for the
						// returned operation, so the Active Care text is filled in later.
						Application.Current.Dispatcher.InvokeAsync(async () => await UpdateActiveCareInfo(), DispatcherPriority.Background);
					}
				}, DispatcherPriority.ContextIdle);
			}
			catch (Exception ex)
			{
				// Logged at low priority, and the exception is not rethrown, so a failed Init
				// leaves the view model partly set up.
				Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
			}
		}

		/// <summary>Reads whether the Incinerator is installed and enabled; a status without a value counts as no.</summary>
		private void UpdateIncineratorStatus()
		{
			// Uses the same key argument as the non-NUPlus branch in Init, whatever the current
			// entitlement is.
			IncineratorResult status = new Incinerator(PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(1384)).GetStatus();
			isIncineratorInstalled = status?.IsInstalled ?? false;
			isIncineratorEnabled = status?.IsEnabled ?? false;
		}

		/// <summary>Reads the time of the last Active Care run off the UI thread.</summary>
		private async System.Threading.Tasks.Task UpdateActiveCareInfo()
		{
			// The settings read runs on the thread pool. Because this method is started from the
			// dispatcher, the code after the await resumes on the UI thread, which keeps the field
			// writes there.
			long lastRunTicks = await System.Threading.Tasks.Task.Run(() => talnenia.Common.Settings.UserData.ACLastTimeRunTicks);
			// For example, 0 ticks (never run) gives an empty string, and any positive count
			// becomes a DateTime shown with ToString().
			activeCareLastRunText = lastRunTicks > 0 ? new DateTime(lastRunTicks).ToString() : string.Empty;
			// Set even when the text is empty, so it means the read has finished, not that a run
			// exists.
			isActiveCareInfoLoaded = true;
		}

		/// <summary>
		/// Reached through the callback registered in Init, after each entitlement refresh.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EntitlementUpdateFinishedHandler(object sender, EventArgs e)
		{
			GetProductStatusInfo();
		}

		/// <summary>
		/// The int argument is ignored. The expiry info is rebuilt so that its day strings come out
		/// in the new culture.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnUICultureChangedEvent(int _call)
		{
			GetProductStatusInfo();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GetProductStatusInfo()
		{
			// Marshalled to the UI thread because ServiceExpiry is a bound property and this method
			// is also reached from event handlers that may run on other threads; BeginInvoke
			// returns at once, so callers must not expect ServiceExpiry to be set on return.
			Application.Current.Dispatcher.BeginInvoke((Action)delegate
			{
				// Only this entitlement type produces expiry info; for any other, ServiceExpiry keeps
				// its previous value and no messages are sent.
				if (EntitlementController.IsSM3)
				{
					// The text values come from EntitlementController at the moment the delegate
					// runs, not at the moment GetProductStatusInfo was called.
					ServiceExpiry = new ServiceExpiryInfo("PrioritySecureCare", NUPTools.IsAnalyzing, EntitlementController.IsSM3, EntitlementController.MarketChosen, EntitlementController.IsLifetimeLicense, EntitlementController.ExpiredDays, EntitlementController.GetExpiredDayString(), EntitlementController.GetExpiryDay());
					if (ServiceExpiry != null)
					{
						// Message 6 carries only the product code, and message 7 below wraps the
						// whole expiry object in a CallbackMsg with a null second argument.
						AppMessage appMessage = default(AppMessage);
						appMessage.msgID = 6;
						appMessage.msgFrom = eFeaturePage.Overview;
						appMessage.msgContent = ServiceExpiry.ProductCode;
						// Both publishes are asynchronous and not awaited, so this delegate
						// returns without waiting for either message to be handled.
						AppMessangerModel.PublishMessageAsync(appMessage);
						AppMessage appMessage2 = default(AppMessage);
						appMessage2.msgID = 7;
						appMessage2.msgFrom = eFeaturePage.Overview;
						appMessage2.msgContent = new CallbackMsg(ServiceExpiry, null);
						AppMessangerModel.PublishMessageAsync(appMessage2);
					}
				}
			});
		}
	}
}
