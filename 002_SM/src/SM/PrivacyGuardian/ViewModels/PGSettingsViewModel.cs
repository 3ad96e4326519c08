/*
 * Backs the Privacy Guardian settings page. It exposes an entitlement-derived HasFullAccess flag
 * and notification and tutorial preferences that read and write the static UserData settings. It
 * also has toggles that add or remove privacy item types in the PGEngine singleton. The access
 * flag is computed in the constructor, on every entitlement-updated event and whenever the view
 * executes InitializeCommand. Unlike the private-search model, this flag has no extra override for
 * a Freemium or Expired overall licence while Privacy Guardian is active.
 */
using talnenia.Common;
using talnenia.Common.Settings;
using UserData = talnenia.Common.Settings.UserData;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.Infrastructure.Utils;
using talnenia.SDKModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using SMCommon;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Microsoft.Practices.ServiceLocation;

namespace SM.PrivacyGuardian.ViewModels
{
    /// <summary>
    /// One shared instance, so all importers see the same settings state.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared), Export(typeof(PGSettingsViewModel))]
    public class PGSettingsViewModel : BindableBase
    {
        #region Fields

        private IEventAggregator _eventAggregator;
        private bool m_hasFullAccess;
        private int m_pgNotificationIndex;
        private bool m_pgNotificationEnabled;
        private bool m_pgTutorialHidden;

        #endregion

        /// <summary>
        /// Executing it runs the same entitlement check, letting the view refresh HasFullAccess on
        /// demand.
        /// </summary>
        public ICommand InitializeCommand { get; set; }

        #region Constructor

        [ImportingConstructor]
        public PGSettingsViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = null;
            _eventAggregator = eventAggregator;
            // The tool id is ignored, so every entitlement update recalculates the flag.
            this._eventAggregator.GetEvent<EntitlementUpdatedEvent>().Subscribe(new Action<int>(this.OnEntitlementUpdate));
            InitializeCommand = new DelegateCommand(OnViewLoadedEvent);
            // Computes the flag at once so it is valid before any event arrives or the view
            // initializes.
            this.OnEntitlementUpdate(0);
        }

        #endregion

        #region EventSuscriptions

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnViewLoadedEvent()
        {
            OnEntitlementUpdate(0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnEntitlementUpdate(int toolID)
        {
            // Full access needs a Full or Trial component and a product licence that is not
            // Expired; either failing gives false.
            HasFullAccess = EntitlementController.PrivacyGuardian.State.In(ComponentState.Full, ComponentState.Trial)
                            && EntitlementController.PrivacyGuardian.Product.LicenseState != LicenseState.Expired;
        }

        #endregion

        #region Properties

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
                this.SetProperty<bool>(ref this.m_hasFullAccess, value, "HasFullAccess");
            }
        }

        public int PGNotificationIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The getter reads UserData, not the private field, so the displayed value always
                // follows the stored setting.
                return UserData.PGNotificationsIndx;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // SetProperty compares against the private field, which starts at 0, not against
                // UserData. Its notification can therefore be skipped or raised independently of
                // the stored value. The UserData write on the next line runs every time.
                this.SetProperty<int>(ref this.m_pgNotificationIndex, value, "PGNotificationIndex");
                UserData.PGNotificationsIndx = value;
            }
        }

        public bool IsPGNotificationsEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return UserData.PGNotificationsEnabled;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Same pattern: change notification depends on the private field, which starts
                // false, while the persisted value is always written below.
                this.SetProperty<bool>(ref this.m_pgNotificationEnabled, value, "IsPGNotificationsEnabled");
                UserData.PGNotificationsEnabled = value;
            }
        }

        public bool IsPGTutorialHidden
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return UserData.PGTutorialHidden;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetProperty<bool>(ref this.m_pgTutorialHidden, value, "IsPGTutorialHidden");
                UserData.PGTutorialHidden = value;
                // Hiding the tutorial also closes any open one; the null-conditional skips this
                // when there is no instance. Setting false does not reopen it.
                if(value)
                    TutorialManager?.Close();
            }
        }


        public TutorialController TutorialManager
        {
            get
            {
                return TutorialController.Instance;
            }
        }
        /// <summary>
        /// Each toggle has no local state: reads check whether PGEngine's item list contains the
        /// type, and writes add or remove it. The setters raise no PropertyChanged, so the view is
        /// not told about these changes.
        /// </summary>
        public bool IsClearSavedPasswords
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PGEngine.Instance.PrivacyItemTypes.Contains(PrivacyItemType.Passwords);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if(value)
                    PGEngine.Instance.AddPrivacyItem(PrivacyItemType.Passwords);
                else
                    PGEngine.Instance.RemovePrivacyItem(PrivacyItemType.Passwords);
            }
        }
        /// <summary>
        /// Maps to the Cookies item type.
        /// </summary>
        public bool IsClearHTTPCookies
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PGEngine.Instance.PrivacyItemTypes.Contains(PrivacyItemType.Cookies);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if(value)
                    PGEngine.Instance.AddPrivacyItem(PrivacyItemType.Cookies);
                else
                    PGEngine.Instance.RemovePrivacyItem(PrivacyItemType.Cookies);
            }
        }

        /// <summary>
        /// Maps to the AddressBarHistory item type.
        /// </summary>
        public bool IsClearAddressBarHistory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PGEngine.Instance.PrivacyItemTypes.Contains(PrivacyItemType.AddressBarHistory);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if(value)
                    PGEngine.Instance.AddPrivacyItem(PrivacyItemType.AddressBarHistory);
                else
                    PGEngine.Instance.RemovePrivacyItem(PrivacyItemType.AddressBarHistory);
            }
        }

        /// <summary>
        /// Maps to the DownloadHistory item type.
        /// </summary>
        public bool IsClearDownloadHistory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PGEngine.Instance.PrivacyItemTypes.Contains(PrivacyItemType.DownloadHistory);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if(value)
                    PGEngine.Instance.AddPrivacyItem(PrivacyItemType.DownloadHistory);
                else
                    PGEngine.Instance.RemovePrivacyItem(PrivacyItemType.DownloadHistory);
            }
        }

        /// <summary>
        /// Maps to the WebsiteHistory item type.
        /// </summary>
        public bool IsClearWebsiteHistory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PGEngine.Instance.PrivacyItemTypes.Contains(PrivacyItemType.WebsiteHistory);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if(value)
                    PGEngine.Instance.AddPrivacyItem(PrivacyItemType.WebsiteHistory);
                else
                    PGEngine.Instance.RemovePrivacyItem(PrivacyItemType.WebsiteHistory);
            }
        }

        /// <summary>
        /// Despite its name, this toggle controls the Autofills item type.
        /// </summary>
        public bool IsClearAutocomplete
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PGEngine.Instance.PrivacyItemTypes.Contains(PrivacyItemType.Autofills);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if(value)
                    PGEngine.Instance.AddPrivacyItem(PrivacyItemType.Autofills);
                else
                    PGEngine.Instance.RemovePrivacyItem(PrivacyItemType.Autofills);
            }
        }
        #endregion
    }
}
