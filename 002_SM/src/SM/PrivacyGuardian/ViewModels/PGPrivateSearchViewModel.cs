/*
 * Backs a private-search page with one shared view model and two status-to-visibility converters.
 * The view model recomputes a HasFullAccess flag from the static EntitlementController whenever
 * the page-selected event or the entitlement-updated event arrives through the event aggregator.
 * Both events lead to the same check, so the flag is refreshed when the page is shown and when
 * licensing changes. A search command opens a fixed web address in the default browser. Each
 * converter reads its binding parameter to choose which status makes an icon visible.
 */
namespace SM.PrivacyGuardian.ViewModels
{
    using System;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Events;
    using talnenia.SDKModels;
    using SM.PrivacyGuardian.ViewModels;
    using SMCommon;
    using talnenia.Common;
    using talnenia.Common.Settings;
    using talnenia.Controller;
    using talnenia.Infrastructure;
    using talnenia.Infrastructure.Utils;
    using Microsoft.CSharp.RuntimeBinder;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;
    using Microsoft.Practices.ServiceLocation;

    /// <summary>
    /// Shared creation means MEF gives every importer the same instance, so the constructor's
    /// subscriptions and the HasFullAccess state are not duplicated per view.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared), Export(typeof(PGPrivateSearchViewModel))]
    public class PGPrivateSearchViewModel : BindableBase
    {
        #region Fields

        private IEventAggregator _eventAggregator;
        private string m_PrivateSearchText;
        private bool m_hasFullAccess;

        #endregion

        #region Constructor

        [ImportingConstructor]
        public PGPrivateSearchViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = null;
            _eventAggregator = eventAggregator;
            // The page-selected payload, a page id, is ignored; the event only triggers a fresh
            // entitlement check.
            this._eventAggregator.GetEvent<PrivacyGuardianPrivateSearchSelectedEvent>().Subscribe(new Action<object>(this.OnViewLoadedEvent));
            // The tool id carried by the event plays no part in the result, so any entitlement
            // change recalculates the flag.
            this._eventAggregator.GetEvent<EntitlementUpdatedEvent>().Subscribe(new Action<int>(this.OnEntitlementUpdate));
            // The command is created without a CanExecute check, so it does not consult
            // HasFullAccess.
            this.SearchCommand = new DelegateCommand(SearchCommandClick);
        }

        #endregion

        #region EventSuscriptions

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnViewLoadedEvent(object pageId)
        {
            // Passes 0 because the handler ignores its argument.
            OnEntitlementUpdate(0);
        }

        /// <summary>
        /// Reads only static entitlement state. Example: Trial component with a non-expired product
        /// licence gives true, but if Privacy Guardian is the active component and the overall
        /// licence is Freemium, the result becomes false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnEntitlementUpdate(int toolID)
        {
            // Full access needs the component to be Full or Trial and its product licence not
            // Expired; both must hold.
            HasFullAccess = (EntitlementController.PrivacyGuardian.State.In(ComponentState.Full, ComponentState.Trial)
                            && EntitlementController.PrivacyGuardian.Product.LicenseState != LicenseState.Expired);
            // Even with the component licensed, a Freemium or Expired overall licence while Privacy
            // Guardian is the active component withdraws full access, so this override must run
            // after the assignment above.
            if(EntitlementController.ActiveComponent.IsPG
                && (EntitlementController.LicenseState == LicenseState.Freemium || EntitlementController.LicenseState == LicenseState.Expired))
            {
                HasFullAccess = false;
            }
        }

        #endregion       

        #region Commands

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SearchCommandClick()
        {
            // Opens a fixed address; PrivateSearchText is not added to it.
            CommonUtil.StartBrowserProcess("https://browse.example/?tag=app&mode=standard&form=privacyguardian", WebBrowsers.Default);
        }

        public ICommand SearchCommand { get; set; }

        #endregion

        #region Properties

        public string PrivateSearchText
        {
            get
            {
                return this.m_PrivateSearchText;
            }
            set
            {
                // BindableBase.SetProperty stores the value and raises PropertyChanged only when
                // it differs from the current one.
                this.SetProperty<string>(ref this.m_PrivateSearchText, value, "PrivateSearchText");
            }
        }

        public bool HasFullAccess
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_hasFullAccess;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Because equal values are skipped, repeated entitlement updates that produce the
                // same result do not notify the view.
                this.SetProperty<bool>(ref this.m_hasFullAccess, value, "HasFullAccess");
            }
        }

        public TutorialController TutorialManager
        {
            get
            {
                // Returns the process-wide singleton on each read instead of keeping a reference.
                return TutorialController.Instance;
            }
        }

        #endregion
    }

    /// <summary>
    /// Maps a PrivacyShieldTool.Status to Visibility. The parameter "checkmark" selects
    /// FullProtection, "exclamation" selects NeedsReview, and any other parameter, including null,
    /// selects PartialProtection. For example, NeedsReview with "exclamation" gives Visible, and
    /// with "checkmark" it gives Collapsed.
    /// </summary>
    public class ShieldStatusToVisibilityConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object objectValue;
            try
            {
                // A null or incompatible value throws on unboxing and is handled by the catch.
                PrivacyShieldTool.Status current = (PrivacyShieldTool.Status) value;
                PrivacyShieldTool.Status status = PrivacyShieldTool.Status.PartialProtection;
                if (Object.Equals(parameter, "checkmark"))
                {
                    status = PrivacyShieldTool.Status.FullProtection;
                }
                else if (Object.Equals(parameter, "exclamation"))
                {
                    status = PrivacyShieldTool.Status.NeedsReview;
                }
                objectValue = (status == current) ? Visibility.Visible : Visibility.Collapsed;
            }
            catch
            {
                // Any failure hides the icon instead of letting the binding see an exception.
                objectValue = Visibility.Collapsed;
            }
            return objectValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return 0;
        }
    }

    /// <summary>
    /// Uses the same scheme for ScheduleStatus: "checkmark" selects Enabled, "exclamation" selects
    /// NeedsAttention, and anything else selects Disabled.
    /// </summary>
    public class ScheduleStatusToVisibilityConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object objectValue;
            try
            {
                ScheduleStatus current = (ScheduleStatus) value;
                ScheduleStatus status = ScheduleStatus.Disabled;
                if (Object.Equals(parameter, "checkmark"))
                {
                    status = ScheduleStatus.Enabled;
                }
                else if (Object.Equals(parameter, "exclamation"))
                {
                    status = ScheduleStatus.NeedsAttention;
                }
                objectValue = (status == current) ? Visibility.Visible : Visibility.Collapsed;
            }
            catch
            {
                // A null or non-ScheduleStatus value ends up here as Collapsed.
                objectValue = Visibility.Collapsed;
            }
            return objectValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return 0;
        }
    }
}
