using talnenia.Common;
using AppData = talnenia.Common.Settings.AppData;
using talnenia.EntitlementDefinitions;
using talnenia.EntitlementDefinitions.Entitlements;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SystemMechanic;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Net;
using System.Security.Cryptography;

namespace talnenia.Controller
{
    public static class EntitlementController
    {
        #region Public fields

        public readonly static byte[] AdditionalEntropy = { 0, 0, 0, 0, 0, 0 };

        public static Component ActiveComponent;
        public static Products Products;
        private static Product dummyProduct = null;
        public static bool Initialized = false;
        private static bool _offlineTrialExpired;

        public static Component SystemMechanic;
        public static Component PrivacyGuardian;
        public static Component MalwareKiller;
        public static Component ByePass;
        public static Component SystemShield;
        public static Component DriveScrubber;
        public static Component SearchAndRecover;

        public static bool IsInitialized = false;

        public static event EntitlementUpdatedDelegate EntitlementUpdated;
        public static event ActiveProductChangedDelegate ActiveProductChanged;

        public static Dictionary<string, ApplicationConstants.ComponentType> ProdToComp =
            new Dictionary<string, ApplicationConstants.ComponentType>
        {
            { MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9214).ToUpper(), ApplicationConstants.ComponentType.SystemMechanic },
            { MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9290).ToUpper(), ApplicationConstants.ComponentType.SystemMechanic },
            { MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(7816).ToUpper(), ApplicationConstants.ComponentType.SystemMechanic },
            { MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9366).ToUpper(), ApplicationConstants.ComponentType.PrivacyGuardian },
            { MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9442).ToUpper(), ApplicationConstants.ComponentType.MalwareKiller },
            { MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9518).ToUpper(), ApplicationConstants.ComponentType.ByePass },
            { MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9594).ToUpper(), ApplicationConstants.ComponentType.SystemShield },
            { MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9670).ToUpper(), ApplicationConstants.ComponentType.SearchAndRecover },
            { MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9746).ToUpper(), ApplicationConstants.ComponentType.DriveScrubber }
        };

        private static bool _notificationPending = false;

        internal static SMCommon.Licensing.LicenseServiceClient Service = new SMCommon.Licensing.LicenseServiceClient();

        static EntitlementController()
        {
            StartEventHandlingThread();
        }

        #endregion

        #region Public properties

        public static Product ActiveProduct
        {
            get { return ActiveComponent?.Product ?? dummyProduct; }
        }

        public static string ProductName
        {
            get { return ActiveProduct?.ProductName; }
        }

        public static string BaseUpdateUrl
        {
            get { return ActiveProduct?.UpdateURL; }
        }

        public static string ProductId
        {
            get { return ActiveProduct?.ProductId?.ToLower() ?? MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(7816); }
        }

        public static string EmailAddress
        {
            get { return ActiveProduct?.EmailAddress; }
        }

        public static bool IsAutoRenew
        {
            get { return true; }
        }
        public static string ProductVersion
        {
            get { return ActiveProduct.ProductVersion; }
        }

        public static string UpdateVersion
        {
            get { return ActiveProduct.UpdateVersion; }
        }

        public static string Language
        {
            get { return AppData.Language; }
        }

        public static string DeviceName
        {
            get { return System.Environment.MachineName; }
        }

        public static string SerialNumber
        {
            get { return ActiveProduct?.SerialNumber; }
        }

        public static int SegmentId
        {
            get { return ActiveProduct != null ? ActiveProduct.SegmentId : 0; }
        }

        public static bool OfflineTrialExpired
        {
            get { return _offlineTrialExpired; }
            private set { _offlineTrialExpired = value; }
        }
        public static string ECommId
        {
            get { return ActiveProduct?.ECommId ?? ApplicationConstants.NUPECommId.ToUpper(); }
        }

        public static LicenseState LicenseState
        {
            get { return GetFeatureValue<LicenseState>(EntitlementFeatureType.LicenseState, LicenseState.Active); }
        }

        public static bool IsSNValid
        {
            get
            {
              return true;
            }
        }
        
        public static bool ShowPGRecommendation
        {
          get { return GetFeatureValue<bool>(EntitlementFeatureType.ShowPGRecommendation); }
        }

        public static bool ShowMKRecommendation
        {
          get { return GetFeatureValue<bool>(EntitlementFeatureType.ShowMKRecommendation); }
        }

        public static bool ShowBPRecommendation
        {
          get { return GetFeatureValue<bool>(EntitlementFeatureType.ShowBPRecommendation); }
        }

        public static bool ShowSSRecommendation
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.ShowSSRecommendation); }
        }

        public static bool ShowSMUDRecommendation
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.ShowSMUDRecommendation); }
        }

        public static bool IsEmailActivation
        {
          get { return GetFeatureValue<bool>(EntitlementFeatureType.IsEmailActivation); }
        }

        public static string DefaultTheme
        {
            get { return GetFeatureValue<string>(EntitlementFeatureType.DefaultTheme, null); }
        }
        #endregion

        #region Public methods

        public static bool Initialize(bool initOnline = true)
        {
            Products = new Products(ApplicationConstants.EntitlementRootPath, initOnline);
            InitLicense(true);
            Initialized = true;
            return Products.Count() > 0;
        }

        public static bool Initialize2()
        {
            Products = new Products(ApplicationConstants.EntitlementRootPath, false);
            var count = Products.Count();
            if (count > 0)
            {
                dummyProduct = Products.GetProductForComponent(ApplicationConstants.ComponentType.SystemMechanic);
            }

            return count > 0;
        }

        public static void SetActiveComponent(ApplicationConstants.ComponentType component)
        {
            switch (component)
            {
                case ApplicationConstants.ComponentType.SystemMechanic:
                    ActiveComponent = SystemMechanic;
                    break;
                case ApplicationConstants.ComponentType.SystemShield:
                    ActiveComponent = SystemShield;
                    break;
                case ApplicationConstants.ComponentType.SearchAndRecover:
                    ActiveComponent = SearchAndRecover;
                    break;
                case ApplicationConstants.ComponentType.DriveScrubber:
                    ActiveComponent = DriveScrubber;
                    break;
                case ApplicationConstants.ComponentType.PrivacyGuardian:
                    ActiveComponent = PrivacyGuardian;
                    break;
                case ApplicationConstants.ComponentType.MalwareKiller:
                    ActiveComponent = MalwareKiller;
                    break;
                case ApplicationConstants.ComponentType.ByePass:
                    ActiveComponent = ByePass;
                    break;
            }

            ActiveComponent.Selected = true;

            if (ActiveProductChanged != null)
            {
                ActiveProductChanged();
            }
        }

        public static bool Dashboard
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.Dashboard); }
        }

        public static bool Tools
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.Tools); }
        }

        public static bool ActiveCare
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.ActiveCare); }
        }

        public static bool InternetSecurity
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.InternetSecurity); }
        }

        public static bool LiveBoost
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.LiveBoost); }
        }

        public static bool Reports
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.Reports); }
        }

        public static bool SendBugReport
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.SendBugReport); }
        }

        public static int ToasterDisplaySeconds
        {
            get { return GetFeatureValue<int>(EntitlementFeatureType.ToasterDisplaySeconds); }
        }

        public static bool IsToasterEnabled
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.IsToasterEnabled); }
        }

        public static bool CheckForSerialNumber
        {
            get { return false; }
        }

        public static bool RunOnStart
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.RunOnStart); }
        }

        public static int EntitlementTimeToLive
        {
            get { return GetFeatureValue<int>(EntitlementFeatureType.EntitlementTimeToLive); }
        }

        public static bool IsToolBoxClean
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.IsToolBoxClean); }
        }

        public static bool IsToolBoxSpeedUp
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.IsToolBoxSpeedUp); }
        }

        public static bool IsToolBoxProtect
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.IsToolBoxProtect); }
        }

        public static bool IsNetBooster
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.IsNetBooster); }
        }

        public static bool IsToolBoxRecover
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.IsToolBoxRecover); }
        }

        public static bool IsAdvanceduninstaller
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.IsAdvanceduninstaller); }
        }

        public static bool IsToolBoxManage
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.IsToolBoxManage); }
        }

        public static bool IsSuperControlPanel
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.IsSuperControlPanel); }
        }

        public static bool IsRegistryCleanup
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.IsRegistryCleanup); }
        }

        public static bool DisplayLanguageSelector
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.DisplayLanguageSelector); }
        }

        public static bool DisplayHints
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.DisplayHints); }
        }

        public static bool InstallOnAnotherComputer
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.InstallOnAnotherComputer); }
        }

        public static bool IsSerialNumberExist
        {
            get { return true; }
        }

        public static bool Repair
        {
            get { return ActiveProduct?.IsValid() ?? false; }
        }

        public static bool IsServiceExpired
        {
            get { return false; }
        }

        public static bool IsTrialExpiredState
        {
            get { return LicenseState == LicenseState.ExpiredTrial; }
        }

        public static bool IsTrialState
        {
            get { return (LicenseState == LicenseState.Trial ||
          LicenseState == LicenseState.ExpiredTrial); }
        }

        public static DateTime? RenewalDate
        {
            get { return Products?.OrderBy(p => p.RenewalDate).Select(p => p.RenewalDate).FirstOrDefault(); }
        }

        public static bool IsOfferTrial
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.IsOfferTrial); }
        }

        public static bool IsForceUpdate
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.IsForceUpdate); }
        }

        public static ToasterType DashboardHintType
        {
        get { return GetFeatureValue<ToasterType>(EntitlementFeatureType.DashboardHintType, ToasterType.InProduct); }
        }

        public static ToasterType ToasterdHintType
        {
        get { return GetFeatureValue<ToasterType>(EntitlementFeatureType.ToasterdHintType, ToasterType.InProduct); }
        }

        public static bool CanUpgradeToSMUD
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.CanUpgradeToSMUD, true); }
        }

        public static bool DisplayTabs
        {
            get { return Products?.Where(p => p.GetFeatureValue<bool>(EntitlementFeatureType.SCCIsPurchased)).FirstOrDefault() != null; }
        }

        public static bool IsKeylessState
        {
            get { return LicenseState == LicenseState.NoKey; }
        }

        public static string GetBPActivationURL()
        {
            return GetFeatureValue<string>(EntitlementFeatureType.BPActivationURl, string.Empty);
        }

        public static bool IsToolAllInOnePCCleanup
        {
            get { return true; }
        }

        public static bool IsInternetCleanup
        {
            get { return true; }
        }

        public static bool IsWindowsCleanup
        {
          get { return true; }
        }

        public static bool IsSecurityOptimizer
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.IsSecurityOptimizer); }
        }

        public static bool IsConfigureSystemRestore
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.IsConfigureSystemRestore); }
        }

        public static bool IsSystemRestore
        {
            get { return true; }
        }

        public static bool IsSystemTrubleshooter
        {
            get { return true; }
        }

        public static bool IsStartupOptimizer
        {
            get { return true; }
        }

        public static bool IsMemoryMechanic
        {
            get { return true; }
        }

        public static bool IsProgramAccelerator
        {
            get { return true; }
        }

        public static bool IsDiskDefrag
        {
            get { return true; }
        }

        public static bool IsProcessScanner
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.IsProcessScanner, true); }
        }

        public static bool IsNetworkScanner
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.IsNetworkScanner, true); }
        }

        public static bool OfferChrome
        {
            get { return GetFeatureValue<bool>(EntitlementFeatureType.OfferChrome); }
        }

        public static string KeyValidateRegex
        {
            get { return GetFeatureValue<string>(EntitlementFeatureType.KeyValidateRegex, MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(7892)); }
        }

        public static string GetAddTimeLink()
        {
            return GetAddTimeUrl(ActiveProduct);
        }

        public static string GetHelpLink()
        {
            return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(7992), ActiveProduct);
        }

        public static string GetProductPage()
        {
            return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(8068), ActiveProduct);
        }

        public static string NeedHelpEnteringActivationKey()
        {
            return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(8144), ActiveProduct);
        }

        public static string NoFirewallInstalled()
        {
            return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(8220), ActiveProduct);
        }

        public static string NoAntivirusInstalled()
        {
            return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(8296), ActiveProduct);
        }

        public static string GetPrivacyPolicy()
        {
            return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(8372), ActiveProduct);
        }

        public static string GetSalesPolicy()
        {
            return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(8448), ActiveProduct);
        }

        public static string GetEULA()
        {
            return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(8524), ActiveProduct);
        }

        public static string GetUninstallInstructionUrl()
        {
            return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(8600), ActiveProduct);
        }

        public static string GetCancelRenewalLink()
        {
            return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(8676), ActiveProduct);
        }

        public static string GetManageRenewalLink()
        {
            return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(8752), ActiveProduct);
        }

        public static string GetCancelRefundLink()
        {
            return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(8828), ActiveProduct);
        }

        public static bool IsNUPlus
        {
            get { return ActiveProduct.IsNUPlus; }
        }

        /// <summary>A product of the entitlement service is active (its expiry can be shown).</summary>
        public static bool IsSM3
        {
            get { return ActiveProduct != null; }
        }

        /// <summary>Whether the user chose a market to buy in; nothing sets it unless the caller does.</summary>
        public static bool MarketChosen { get; set; }

        public static bool IsLifetimeLicense
        {
            get { return ActiveProduct?.IsPerpetualKey ?? false; }
        }

        /// <summary>Whole days since the active product's renewal date passed; 0 before that date.</summary>
        public static int ExpiredDays
        {
            get
            {
                DateTime? renewal = ActiveProduct?.RenewalDate;
                if (!renewal.HasValue || renewal.Value >= Utils.DateTimeNow)
                    return 0;
                return (int)(Utils.DateTimeNow - renewal.Value).TotalDays;
            }
        }

        public static string GetExpiredDayString()
        {
            return ExpiredDays.ToString();
        }

        public static DateTime? GetExpiryDay()
        {
            return ActiveProduct?.RenewalDate;
        }

        /// <summary>No entitlement feature of this build grants the cloud service, so none is had.</summary>
        public static bool HasSmCloudService
        {
            get { return false; }
        }

        public static string GetAddTimeUrl(Product Product)
        {
            return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(8904), Product);
        }

        public static string GetUrl(string pageId, Product Product)
        {
            string build = string.Empty;
            string psn = Product?.PSN ?? string.Empty;

            try
            {
                build = Utils.GetCurrentProductVersion();

                return new StreamReader(WebRequest.Create(
                    MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(8980) + pageId + MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9086) +
                    psn + MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9100) + Language + MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9112) + build).
                        GetResponse().GetResponseStream(), System.Text.Encoding.UTF8).
                            ReadToEnd();
            }
            catch (Exception)
            {

            }

            return String.Empty;
        }

        public static string GetUrlWithRegistry(string pageId, string lang, string ver,
           string EcommID, string ProductID)
        {
            JObject jProduct = JObject.FromObject(new
            {
                ProductID = ProductID,
                PageID = pageId,
                ECommId = EcommID,
                Language = lang,
                Version = ver
            });

            return Utils.PostToURL(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9126), jProduct.ToString(), MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(6894));
        }

        public static string GetUrl(string EcommId, string ProductId, string pageId, string lang, string ver)
        {
            JObject jProduct = JObject.FromObject(new
            {
                ProductID = ProductId,
                PageID = pageId,
                ECommId = EcommId,
                Language = lang,
                Version = ver
            });

            return Utils.PostToURL(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9126), jProduct.ToString(), MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(6894));
        }

        #endregion
        #region Licensing

        private static void InitLicense(bool save)
        {
            string debugparam = string.Empty;
            AppCommandLine cmd = new AppCommandLine();
            if (cmd.Validate(Environment.GetCommandLineArgs()))
            {
                debugparam =
                    cmd.GetParameter(
                        MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9822))?.Value?.ToLower();
            }

            SystemMechanic = new Component(ApplicationConstants.ComponentType.SystemMechanic,
                MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9830),
                debugparam);
            PrivacyGuardian = new Component(ApplicationConstants.ComponentType.PrivacyGuardian,
                MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9838),
                debugparam);
            MalwareKiller = new Component(ApplicationConstants.ComponentType.MalwareKiller,
                MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9846),
                debugparam);
            ByePass = new Component(ApplicationConstants.ComponentType.ByePass,
                MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9854),
                debugparam);
            SystemShield = new Component(ApplicationConstants.ComponentType.SystemShield,
                MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9862),
                debugparam);
            DriveScrubber = new Component(ApplicationConstants.ComponentType.DriveScrubber,
                MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9870),
                debugparam);
            SearchAndRecover = new Component(ApplicationConstants.ComponentType.SearchAndRecover,
                MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9878),
                debugparam);

            SetActiveComponent(ApplicationConstants.ComponentType.SystemMechanic);

            if (save)
            {
                SaveEntitlements();
            }
        }

        public static bool IsAnyProductActivated()
        {
            return Products.Find(p => p.IsSNValid) != null;
        }

        public static bool IsAnyProductValid()
        {
            return Products.Find(p => p.LicenseState.In(new[] { LicenseState.Active, LicenseState.Trial })) != null;
        }

        public static T GetFeatureValue<T>(EntitlementFeatureType feature, T defResult = default(T))
        {
            try
            {
                Entitlement entitlement = ActiveProduct?.Entitlements?[feature];
                if (entitlement != null)
                    return (T)entitlement.Data;
            }
            catch
            {
            }

            return defResult;
        }

        public static void ValidateLicense()
        {
            try
            {
                JObject obj = JObject.FromObject(new
                {
                    Serial = ActiveProduct.SerialNumber,
                    MachineID = Utils.GetMachineID(),
                    MAC = Utils.GetMACAddress(),
                    ProductVersion = Utils.GetCurrentProductVersion(),
                    Language = Language,
                    DeviceName = DeviceName,
                    TimeZone = Utils.GetTimeZone()
                });
                EntitlementErrorCode errorCode =
                    EntitlementErrorCode.NoError;
                dynamic data = null;

                string serviceResponse = "";
                serviceResponse = Service.ValidateLicense(obj);

                try
                {
                    data = JsonConvert.DeserializeObject(serviceResponse);
                }
                catch { }

                if (data == null)
                {
                    if (CommonUtil.IsInternetAvailable())
                        errorCode = EntitlementErrorCode.ModuleNotFound;
                    else
                        errorCode = EntitlementErrorCode.UnableToConnect;
                }
                else
                {
                    errorCode = (EntitlementErrorCode)data.Code;
                }

                if (errorCode == EntitlementErrorCode.NoError)
                {
                    AppData.ReloadData();
                    AppData.EntitlementUpdateTime = DateTime.Now;
                    Product prod = new Product(data);

                    Products.Clear();
                    Products.Add(prod);
                    InitLicense(true);
                }
            }
            finally
            {
                NotifyEntitlementUpdate();
            }
        }

        public static EntitlementErrorCode ActivateLicense(string serial, bool Manual = false)
        {
            EntitlementErrorCode errorCode =
                EntitlementErrorCode.NoError;
            dynamic data = null;

            try
            {
                serial = serial.Replace(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9886), "");
                data =
                    JObject.FromObject(new
                    {
                        Serial = serial,
                        MachineID = Utils.GetMachineID(),
                        MAC = Utils.GetMACAddress(),
                        ProductVersion = Utils.GetCurrentProductVersion(),
                        Language = Language,
                        DeviceName = DeviceName
                    });

                string serviceResponse =
                    Service.ActivateLicense(data);

                dynamic response = null;
                try
                {
                    response = JsonConvert.DeserializeObject(serviceResponse);
                }
                catch { }

                if (response == null)
                {
                    Logging.Log(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9926) + serviceResponse, Category.Debug, Priority.Medium);
                    if (CommonUtil.IsInternetAvailable())
                        errorCode = EntitlementErrorCode.ModuleNotFound;
                    else
                        errorCode = EntitlementErrorCode.UnableToConnect;
                }
                else
                {
                    errorCode = (EntitlementErrorCode)response.Code;
                }

                if (errorCode == EntitlementErrorCode.NoError)
                {
                    Product prod = new Product(response);

                    Products.Clear();
                    Products.Add(prod);
                    InitLicense(true);
                    NUPRenevalCall(prod.PSN, serial);
                    NotifyEntitlementUpdate();
                    AppData.EntitlementUpdateTime = DateTime.Now;
                    TelemetryController.activationEvent.SerialNumber = prod.SerialNumber;
                }
            }
            catch (Exception e)
            {
                errorCode = EntitlementErrorCode.InternalError;
                Logging.Log(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9948), e, Category.Exception, Priority.Medium, true);
            }
            finally
            {
                Logging.Log(string.Format(
                    MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9996),
                    data[MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10130)],
                    data[MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(6524)],
                    data[MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10140)],
                    errorCode), Category.Info, Priority.Medium);

                TelemetryController.activationEvent.ActivationResult = ActivationResult.Failed;
                if (errorCode == EntitlementErrorCode.NoError)
                {
                    TelemetryController.activationEvent.ActivationResult = ActivationResult.Success;
                }
                TelemetryController.activationEvent.ActivationType = ActivationType.Service;
                TelemetryController.activationEvent.CancelPoint = 0;
                TelemetryController.activationEvent.Email = null;
                TelemetryController.activationEvent.ErrorCode = errorCode;
                TelemetryController.activationEvent.EcommID = new System.Guid(ECommId);
                TelemetryController.activationEvent.ProductID = new System.Guid(ProductId);
                TelemetryController.activationEvent.Version = ProductVersion;
                TelemetryController.SendActivationTelemetryData();
            }

            return errorCode;
        }

        public static EntitlementErrorCode DeactivateLicense()
        {
            EntitlementErrorCode errorCode =
                EntitlementErrorCode.NotFound;
            dynamic data = null;

            try
            {
                data = JObject.FromObject(new
                {
                    Serial = SerialNumber,
                    MachineID = Utils.GetMachineID(),
                    MAC = Utils.GetMACAddress(),
                    ProductVersion = Utils.GetCurrentProductVersion(),
                    Language = Language,
                    DeviceName = DeviceName
                });

                errorCode = Service.DeactivateLicense(data);
            }
            catch { }

            return errorCode;
        }

        private static void NUPRenevalCall(string PSN, string Serial)
        {
            try
            {
                NUPReneval ObjNUP = new NUPReneval(PSN, Serial);

                string NUPReq = JsonConvert.SerializeObject(new NUPRenevalRequest(PSN));
                string AuthString = ObjNUP.GenerateAuthorizationString();
                string NUPsurl = MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10202);

                Service.PostNUPRequest(NUPsurl, NUPReq, AuthString);
            }
            catch
            {
            }
        }

        internal static JObject InitLicenseOnline()
        {
            JObject obj = JObject.FromObject(new
            {
                MachineID = Utils.GetMachineID(),
                MAC = Utils.GetMACAddress(),
                DeviceName = DeviceName,
                Language = Language,
                ProductVersion = Utils.GetCurrentProductVersion()
            });

            string serviceResponse = Service.InitializeEntitlements(obj);

            dynamic data =
              JsonConvert.DeserializeObject<JObject>(serviceResponse);

            Logging.Log(string.Format(
                MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10344),
                obj[MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10130)],
                obj[MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(6524)],
                obj[MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10140)],
                data?.Code) +
                string.Format(
                MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10488),
                data?[MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10536)],
                data?[MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10546)]),
                Category.Info, Priority.Medium);

            return data;
        }

        public static void SaveEntitlements()
        {
            string serialKey = MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10574);
            string productKey = MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10584);
            string nupKey = MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10594);
            string productNameKey = MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(6160);
            string location = MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10618);
            string loginItemsLocation = MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10694);

            try
            {
                byte[] encrpytedData = ProtectedData.Protect(
                 StringCompressor.CompressToByteArray(JArray.FromObject(Products).ToString()), AdditionalEntropy, DataProtectionScope.LocalMachine);

                using (var baseHive = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine,
                    RegistryView.Registry64))
                using (
                    var activationKey = baseHive.CreateSubKey(ApplicationConstants.EntitlementRootPath,
                        RegistryKeyPermissionCheck.ReadWriteSubTree)
                )
                {
                    activationKey?.SetValue(null, encrpytedData, RegistryValueKind.Binary);
                    activationKey?.SetValue(serialKey, ActiveProduct.SerialNumber, RegistryValueKind.String);
                    activationKey?.SetValue(productKey, ActiveProduct.ProductId, RegistryValueKind.String);
                    activationKey?.SetValue(nupKey, IsNUPlus, RegistryValueKind.DWord);
                    activationKey?.SetValue(productNameKey, ProductName, RegistryValueKind.String);
                }

                using (var baseHive = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine,
                    RegistryView.Registry32))
                {
                    using (
                        var key = baseHive.CreateSubKey(location,
                            RegistryKeyPermissionCheck.ReadWriteSubTree)
                    )
                    {
                        key?.SetValue(serialKey, ActiveProduct.SerialNumber, RegistryValueKind.String);
                    }

                    using (
                        var key = baseHive.CreateSubKey(loginItemsLocation,
                            RegistryKeyPermissionCheck.ReadWriteSubTree)
                    )
                    {
                        key?.SetValue(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10728), MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10760), RegistryValueKind.String);
                        key?.SetValue(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10778), TalneniaFolderPaths.AppLocation, RegistryValueKind.String);
                    }
                }

                using (var baseHive = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine,
                    RegistryView.Default))
                {
                    using (
                        var key = baseHive.CreateSubKey(location,
                            RegistryKeyPermissionCheck.ReadWriteSubTree)
                    )
                    {
                        key?.SetValue(serialKey, ActiveProduct.SerialNumber, RegistryValueKind.String);
                    }

                    using (
                        var key = baseHive.CreateSubKey(loginItemsLocation,
                            RegistryKeyPermissionCheck.ReadWriteSubTree)
                    )
                    {
                        key?.SetValue(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10728), MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10760), RegistryValueKind.String);
                        key?.SetValue(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10778), TalneniaFolderPaths.AppLocation, RegistryValueKind.String);
                        key?.SetValue(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10804), TalneniaFolderPaths.AppLocation, RegistryValueKind.String);
                    }
                }


                if (System.Environment.Is64BitOperatingSystem)
                {
                    using (var baseHive = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine,
                        RegistryView.Registry32))
                    {
                        using (
                            var key = baseHive.CreateSubKey(location,
                                RegistryKeyPermissionCheck.ReadWriteSubTree)
                        )
                        {
                            key?.SetValue(serialKey, ActiveProduct.SerialNumber, RegistryValueKind.String);
                        }

                        using (
                            var key = baseHive.CreateSubKey(loginItemsLocation,
                                RegistryKeyPermissionCheck.ReadWriteSubTree)
                        )
                        {
                            key?.SetValue(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10728), MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10760), RegistryValueKind.String);
                            key?.SetValue(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10778), TalneniaFolderPaths.AppLocation, RegistryValueKind.String);
                            key?.SetValue(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10804), TalneniaFolderPaths.AppLocation, RegistryValueKind.String);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
        }

        private static void NotifyEntitlementUpdate()
        {
            EventWaitHandle eventHandle = new EventWaitHandle(false,
                EventResetMode.AutoReset,
                CommonConstants.GLOBAL_ActiveBridgeLicensingEvent);

            _notificationPending = true;
            eventHandle.Set();

            if (Application.Current != null)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (EntitlementUpdated != null)
                                EntitlementUpdated();
                        }));
            }
            else if (EntitlementUpdated != null)
            {
                EntitlementUpdated();
            }
        }

        private static void StartEventHandlingThread()
        {
            new Thread(new ThreadStart(EventHandler)) { IsBackground = true }.Start();
        }

        private static void EventHandler()
        {
            EventWaitHandle eventHandle = null;
            while (true)
            {
                eventHandle = new EventWaitHandle(false,
                 EventResetMode.ManualReset,
                 CommonConstants.GLOBAL_ActiveBridgeLicensingEvent);

                eventHandle.WaitOne();
                if (!_notificationPending)
                {
                    if (Application.Current != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            OnEntitlementUpdated();
                        }));
                    }
                    else
                    {
                        OnEntitlementUpdated();
                    }
                }
                _notificationPending = false;
                eventHandle.Reset();
            }
        }

        private static void OnEntitlementUpdated()
        {
            try
            {
                InitLicense(true);
                if (EntitlementUpdated != null)
                    EntitlementUpdated();
            }
            catch (Exception ex)
            {
                Controller.Log(
                    CommonUtil.GetCurrentMethodName(),
                    ex,
                    LogCategory.Exception, LogPriority.Low,
                    true);
            }
        }
        #endregion

        #region Links

        public static string GetARHelpURL()
        {
            if (IsAutoRenew)
            {
                return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10840), string.Empty);
            }
            else
            {
                return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10916), string.Empty);
            }
        }

        public static string GetAREnrollURL()
        {
            if (IsAutoRenew)
            {
                return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10992), string.Empty);
            }
            else
            {
                return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(10916), string.Empty);
            }
        }

        public static string GetFeedbackUrl()
        {
            return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(11068), string.Empty);
        }

        public static string GetPrivacyGuardianAddTimeUrl()
        {
            return GetUrl(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(11144), string.Empty);
        }

        public static string GetUrl(string pageId, string serialNumber = "")
        {
            string lang = string.Empty;
            string ver = string.Empty;

            try
            {
                lang = talnenia.Controller.SQLite.UserDBController.Instance.
                    SelectValue(ControllerTables.UserSettingsTable, ControllerConstants.Language);
                ver = talnenia.Controller.SQLite.UserDBController.Instance.
                    SelectValue(ControllerTables.UserSettingsTable, ControllerConstants.ProductVersion);

                return new StreamReader(WebRequest.Create(
                    MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(8980) + pageId + MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9086) +
                    serialNumber + MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9100) + lang + MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(9112) + ver).
                        GetResponse().GetResponseStream(), Encoding.UTF8).
                            ReadToEnd();
            }
            catch (Exception)
            {

            }

            return string.Empty;
        }

        #endregion
    }
}
