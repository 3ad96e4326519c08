using System;
using Newtonsoft.Json.Linq;
using talnenia.Common;
using talnenia.EntitlementDefinitions.Entitlements;

namespace talnenia.Controller
{
    /// <summary>
    /// One licensed product, built from the JSON that the licence server sends and that the
    /// registry copy (JArray.FromObject(Products)) and the bundled AppDB hold. Every value comes from
    /// that JSON; a missing value leaves the default (no key, no flags set).
    /// </summary>
    public class Product
    {
        public string ProductName { get; set; }
        public string ProductId { get; set; }
        public string ApplicationId { get; set; }
        public string ECommId { get; set; }
        public string SerialNumber { get; set; }
        public string PSN { get; set; }
        public string EmailAddress { get; set; }
        public string ProductVersion { get; set; }
        public string UpdateVersion { get; set; }
        public string UpdateURL { get; set; }
        public int SegmentId { get; set; }
        public DateTime? RenewalDate { get; set; }

        /// <summary>The renewal date under the dashboard's name; DateTime.MinValue when there is none.</summary>
        public DateTime ExpirationDate
        {
            get { return RenewalDate ?? DateTime.MinValue; }
        }
        public LicenseState LicenseState { get; set; }
        public bool IsNewVersionAvailable { get; set; }
        public bool IsActivePaidVersion { get; set; }
        public bool IsActiveTrialVersion { get; set; }
        public bool IsPerpetualKey { get; set; }
        public bool IsNUPlus { get; set; }
        public bool IsSNValid { get; set; }

        /// <summary>The product's licence (paid or trial) has run out.</summary>
        public bool IsLicenseExpired
        {
            get { return LicenseState == LicenseState.Expired || LicenseState == LicenseState.ExpiredTrial; }
        }

        public Entitlements Entitlements { get; set; }

        /// <summary>
        /// The component this product licenses, looked up by product id.
        /// </summary>
        public ApplicationConstants.ComponentType ComponentType
        {
            get
            {
                ApplicationConstants.ComponentType type;
                EntitlementController.ProdToComp.TryGetValue(ProductId?.ToUpper() ?? string.Empty, out type);
                return type;
            }
        }

        public Product(JObject data)
        {
            ProductName = (string)data["ProductName"];
            ProductId = (string)data["ProductId"];
            ApplicationId = (string)data["ApplicationId"];
            ECommId = (string)data["ECommId"];
            SerialNumber = (string)data["SerialNumber"];
            PSN = (string)data["PSN"];
            EmailAddress = (string)data["EmailAddress"];
            ProductVersion = (string)data["ProductVersion"];
            UpdateVersion = (string)data["UpdateVersion"];
            UpdateURL = (string)data["UpdateURL"];
            SegmentId = (int?)data["SegmentId"] ?? 0;
            RenewalDate = (DateTime?)data["RenewalDate"];
            LicenseState = (LicenseState)((int?)data["LicenseState"] ?? (int)LicenseState.NoKey);
            IsNewVersionAvailable = (bool?)data["IsNewVersionAvailable"] ?? false;
            IsActivePaidVersion = (bool?)data["IsActivePaidVersion"] ?? false;
            IsActiveTrialVersion = (bool?)data["IsActiveTrialVersion"] ?? false;
            IsPerpetualKey = (bool?)data["IsPerpetualKey"] ?? false;
            IsNUPlus = (bool?)data["IsNUPlus"] ?? false;
            IsSNValid = (bool?)data["IsSNValid"] ?? false;
            Entitlements = new Entitlements(data["Entitlements"]);
        }

        public Product(dynamic data) : this((JObject)data)
        {
        }

        /// <summary>The trial reminder the licence data gives this product.</summary>
        public TrialReminderState TrialReminder
        {
            get { return GetFeatureValue<TrialReminderState>(EntitlementFeatureType.TrialReminder); }
        }

        public int TrialDaysLeft
        {
            get { return GetFeatureValue<int>(EntitlementFeatureType.TrialDaysLeft); }
        }

        /// <summary>
        /// A product is valid while its licence is active or in trial.
        /// </summary>
        public bool IsValid()
        {
            return LicenseState == LicenseState.Active || LicenseState == LicenseState.Trial;
        }

        public T GetFeatureValue<T>(EntitlementFeatureType feature)
        {
            try
            {
                Entitlement entitlement = Entitlements?[feature];
                if (entitlement != null)
                    return (T)entitlement.Data;
            }
            catch
            {
            }

            return default(T);
        }

        /// <summary>
        /// The state this product gives a component, held under the feature of the component's name.
        /// </summary>
        public T GetFeatureValue<T>(ApplicationConstants.ComponentType component)
        {
            return GetFeatureValue<T>((EntitlementFeatureType)Enum.Parse(typeof(EntitlementFeatureType), component.ToString()));
        }
    }
}
