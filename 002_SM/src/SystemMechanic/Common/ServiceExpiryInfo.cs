using System;
using talnenia.Common;
using talnenia.Controller;

namespace SystemMechanic.Common
{
    /// <summary>Expiry of the service the user has, and the way to add time to it.</summary>
    public class ServiceExpiryInfo
    {
        /// <summary>The expiry of the active product, read from the entitlement.</summary>
        public ServiceExpiryInfo()
        {
            Update();
        }

        public ServiceExpiryInfo(string productCode, bool isAnalyzing, bool isSM3, bool marketChosen, bool isLifetimeLicense, int expiredDays, string expiredDayString, DateTime? expiryDay)
        {
            ProductCode = productCode;
            IsAnalyzing = isAnalyzing;
            IsSM3 = isSM3;
            MarketChosen = marketChosen;
            IsLifetimeLicense = isLifetimeLicense;
            ExpiredDays = expiredDays;
            ExpiredDayString = expiredDayString;
            ExpiryDay = expiryDay;
        }

        public string ProductCode { get; private set; }
        public bool IsAnalyzing { get; private set; }
        public bool IsSM3 { get; private set; }
        public bool MarketChosen { get; private set; }
        public bool IsLifetimeLicense { get; private set; }
        public int ExpiredDays { get; private set; }
        public string ExpiredDayString { get; private set; }
        public DateTime? ExpiryDay { get; private set; }

        /// <summary>Reads the expiry of the active product again.</summary>
        public void Update()
        {
            IsSM3 = EntitlementController.IsSM3;
            MarketChosen = EntitlementController.MarketChosen;
            IsLifetimeLicense = EntitlementController.IsLifetimeLicense;
            ExpiredDays = EntitlementController.ExpiredDays;
            ExpiredDayString = EntitlementController.GetExpiredDayString();
            ExpiryDay = EntitlementController.GetExpiryDay();
        }

        /// <summary>Opens the add-time page of the active product in the browser.</summary>
        public static void AddTime()
        {
            AddTime(EntitlementController.GetAddTimeLink());
        }

        /// <summary>Opens the given add-time page in the browser.</summary>
        public static void AddTime(string url)
        {
            CommonUtil.StartBrowserProcess(url);
        }
    }
}
