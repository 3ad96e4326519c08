/*
 * Provides static helpers for a Windows desktop client: machine identity, date parsing and
 * formatting, compressed JSON files, toaster timing, byte-size labels and hardware inventory
 * through WMI. GetMACAddress and GetMachineID build identity values, store them under
 * ApplicationConstants.AppRegistryRootPath in the 64-bit HKLM view and return them. GetDeviceID
 * also reads that key: it adds a registry component only when the value named
 * ResourceUtil.RegKey_MID exists, and GetMACAddress is what writes that value. As a result, the
 * device ID computed before the MAC value is cached differs from the one computed after.
 * DateTimeNow and the date helpers all route through ConvertToDate. Most methods catch their own
 * exceptions, then log them or ignore them, and return an empty or default value.
 */
using System;
using System.Linq;
using System.Text;
using talnenia;
using talnenia.Common;
using Settings = talnenia.Common.Settings;
using System.IO;
using talnenia.EntitlementDefinitions;
using System.Net.NetworkInformation;
using System.Management;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using talnenia.Resources;
using System.Diagnostics;
using System.Globalization;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.ServiceProcess;
using DeviceId;
using DeviceId.Encoders;
using DeviceId.Formatters;

namespace talnenia.Controller
{
    public static class Utils
    {
        static object sysObject = new object();
        /// <summary>
        /// Serializes writes made by SaveJSONToFile across threads within this process.
        /// </summary>
        static object fileObject = new object();
        static Int64 OneKilobyte = 1024;
        /// <summary>
        /// Each unit is 1024 times the one before it, so OnePetabyte is 1024 to the fifth power,
        /// 1,125,899,906,842,624.
        /// </summary>
        static Int64 OneMegabyte = OneKilobyte * 1024;
        static Int64 OneGigabyte = OneMegabyte * 1024;
        static Int64 OneTerabyte = OneGigabyte * 1024;
        static Int64 OnePetabyte = OneTerabyte * 1024;

        /// <summary>
        /// Thresholds are in descending order, and the first one size reaches wins. The trailing 2
        /// and 1 entries split plural and singular byte labels; a byte count is divided by 1, not by
        /// them. ResourceUtil.ByteStringFormats must line up index for index with these seven entries.
        /// </summary>
        static Int64[] ByteFormat = { OnePetabyte, OneTerabyte, OneGigabyte, OneMegabyte, OneKilobyte, 2, 1 };
        /// <summary>
        /// Builds the current local time by round-tripping its tick count through ConvertToDate. A
        /// tick string is far longer than ten digits, so it reaches ConvertToDate's tick branch.
        /// </summary>
        public static DateTime DateTimeNow
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Convert from long to DateTime 
                return ConvertToDate(DateTime.Now.Ticks.ToString());
            }
        }
        //Generates a random file name. Random class can also be used, but need to make sure the new seed is applied before every call so that different random names are generated
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetRandomString()
        {
            // GetRandomFileName returns an 8.3-style random name, so removing the dot leaves an
            // 11-character alphanumeric string.
            return Path.GetRandomFileName().Replace(".", ""); ;
        }

        /// <summary>
        /// Returns the MAC address of the first physical adapter, or the fastest active interface
        /// if WMI fails. It returns null when WMI succeeds but matches no adapter, and an empty
        /// string when both lookups fail.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetNetworkMACAddress()
        {
            string firstMacAddress = string.Empty;
            try
            {
                // The VEN_ filter keeps adapters whose Plug and Play ID carries a hardware vendor
                // code, which leaves out most virtual adapters.
                var managementObjectSearcher =new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter WHERE PNPDeviceID like '%VEN_%'");
                // Sorting by DeviceID makes the choice stable between runs. An adapter with a null
                // MacAddress makes ToString throw, which sends control to the fallback below.
                firstMacAddress = managementObjectSearcher.Get().Cast<ManagementObject>()
                    .OrderBy(p => p["DeviceID"])
                    .Select(p => p["MacAddress"].ToString()).FirstOrDefault();
            }
            catch
            {
                try
                {
                    // The fallback skips loopback and PPP links and picks the highest-speed
                    // interface that is up. First throws when none qualifies, and that throw is
                    // swallowed, so the result stays empty.
                    firstMacAddress = NetworkInterface.GetAllNetworkInterfaces()
                        .Where(ni => ni != null && ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback && ni.NetworkInterfaceType != NetworkInterfaceType.Ppp)
                        .OrderByDescending(ni => ni.Speed)
                        .First().GetPhysicalAddress().ToString();
                }
                catch
                {
                    //do nothing
                }
            }
            return firstMacAddress;
        }

        /// <summary>
        /// Joins the MAC address and DeviceID of every vendor adapter as "mac:id" pairs, with no
        /// separator between adapters. It is used only when GetNetworkMACAddress yields nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetWMIMACAddress()
        {
            var result = new StringBuilder();
            try
            {
                var wmiSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter WHERE PNPDeviceID like '%VEN_%'");
                foreach (var adapter in wmiSearcher.Get())
                {
                    var macadd = adapter["MacAddress"];
                    // Convert.ToString turns a null WMI value into an empty string, so an adapter
                    // without a MAC still adds ":" and its DeviceID.
                    result.Append(Convert.ToString(macadd));
                    result.Append(':');
                    var deviceID = adapter["DeviceID"];
                    result.Append(Convert.ToString(deviceID));
                }
                
                Controller.Log(ResourceUtil.ExecInfo + result.ToString(), LogCategory.Info, LogPriority.None);
            }
            catch (Exception e)
            {
                Controller.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
            // On failure this returns whatever pairs were appended before the exception, which may
            // be an empty string.
            return result.ToString();
        }

        /// <summary>
        /// Returns an encrypted, salted SHA-256 fingerprint of the adapter address and caches it in
        /// the registry. After the first successful write, later calls read the cached value and
        /// skip the hardware lookup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMACAddress()
        {
            var macAddress = string.Empty;
            // A value already cached under this registry name is returned as stored. Only freshly
            // computed values are hashed and encrypted, and the result is then cached there.
            var subKey = ResourceUtil.RegKey_MID;

            using (var rkRoot = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                using (var rkSubKey =rkRoot.OpenSubKey(ApplicationConstants.AppRegistryRootPath, RegistryKeyPermissionCheck.ReadSubTree))
                {
                    // A missing app key leaves rkSubKey null, and the null-conditional call treats
                    // that the same as an absent value.
                    var key = rkSubKey?.GetValue(subKey);
                    if (key != null)
                        return (string)key;
                }
            }

            var sbMAC = new StringBuilder();
            //MAC address list 
            try
            {
                // Appending null adds nothing, so a GetNetworkMACAddress result of null or empty
                // leaves the length at 0. That triggers the WMI pair list as a second source.
                sbMAC.Append(GetNetworkMACAddress());
                if (sbMAC == null || sbMAC.Length < 1)
                {
                    sbMAC.Append(GetWMIMACAddress());
                }
            }
            catch
            {
                sbMAC.Append(GetWMIMACAddress());
            }

            if (sbMAC != null)
            {
                // The hash input is the UTF-8 text of the address string. For example,
                // "001122334455" gives 12 bytes before the salt is appended.
                byte[] toHashText = Encoding.UTF8.GetBytes(sbMAC.ToString());
                // placeholder salt
                byte[] salt = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                try
                {
                    // SHA-256 yields 32 bytes, which Base64 encodes as a 44-character string
                    // ending in one "=".
                    macAddress = Convert.ToBase64String(GenerateSaltedHash(toHashText, salt));
                }
                catch
                {
                    //return empty string
                }
            }
            // If hashing failed, macAddress is still empty, and that empty value is encrypted,
            // cached and returned like any other.
            var encryptedMAC = EncryptString(macAddress);
            try
            {
                // The registry write is best-effort. When the key cannot be created or written,
                // for example without rights to HKLM, the value is still returned but is
                // recomputed on the next call.
                using (var rkRoot = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (var rkSubKey = rkRoot.CreateSubKey(ApplicationConstants.AppRegistryRootPath, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    rkSubKey?.SetValue(subKey, encryptedMAC, RegistryValueKind.String);
                }
            }
            catch
            {
                //Do nothing
            }
            return encryptedMAC;
        }

        /// <summary>
        /// Appends the salt after the text and hashes the combined buffer. For example, 12 text
        /// bytes plus 6 salt bytes give an 18-byte buffer with the salt at indices 12 to 17, hashed
        /// to 32 bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] GenerateSaltedHash(byte[] toHashText, byte[] salt)
        {
            HashAlgorithm hashAlgorithm = new SHA256Managed();

            byte[] toHashBytes = new byte[toHashText.Length + salt.Length];
            for (int i = 0; i < toHashText.Length; i++)
            {
                toHashBytes[i] = toHashText[i];
            }
            for (int i = 0; i < salt.Length; i++)
            {
                toHashBytes[toHashText.Length + i] = salt[i];
            }

            return hashAlgorithm.ComputeHash(toHashBytes);
        }

        #region Server

        /// <summary>
        /// Helper method to post request to a URI
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <param name="contentType"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string PostToURL(string url, string data, string contentType)
        {
            // Reading Result blocks the calling thread until the request completes. A faulted
            // request surfaces here as an AggregateException that wraps the original error.
            return CommLayer.PostRequest(url, data, contentType).Result;
        }
        #endregion

        #region Toaster and Hints

        /// <summary>
        /// Parses the toaster JSON, takes its Hint field and URL-decodes it, so "Hello%20World"
        /// becomes "Hello World". Any parse error or missing field yields an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetHintsContent(ToasterType toasterType)
        {
            var input = "";
            try
            {
                dynamic hintContents = JObject.Parse(GetHintsToasterContent(toasterType));
                input = Uri.UnescapeDataString((string)hintContents.Hint);
            }
            catch (Exception)
            {
            }
            return input;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetToasterContent(ToasterType toasterType)
        {
            return GetHintsToasterContent(toasterType);
        }

        /// <summary>
        /// Function to hide tool in Control Center for X no. of hours
        /// </summary>
        /// <param name="toolId"></param>
        /// <param name="hours"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void HideTool(int toolId, int hours, bool isCreditHide)
        {
            var expiryDate = DateTimeNow;
            string previousValue = "";
            if (hours > 1000)
            {
                previousValue = talnenia.Resources.Resources.Resources.DontShowToolAgain;
            }
            else if (hours > 0)
            {
                expiryDate = expiryDate.AddHours(hours);
                previousValue = expiryDate.Ticks.ToString();
            }

            // The setting name is the base name, an underscore and the tool ID, so tool 7 is
            // stored under "<HideToolExpiryDate>_7". Credit hides use a separate base name and
            // therefore never overwrite normal hides.
            string expiryEntry = Settings.UserData.HideToolExpiryDate + "_" + toolId.ToString();
            if (isCreditHide)
            {
                expiryEntry = Settings.UserData.CreditHideToolExpiryDate + "_" + toolId.ToString();
            }

            // SetProperty takes the value first and the setting name second.
            Settings.UserData.SetProperty(previousValue, expiryEntry);
        }

        /// <summary>
        /// Checks whether the toaster may be shown now and sets the next toaster start date time.
        /// If no next start time is stored yet or it has passed, the next start is set blackoutMinues ahead and true is returned.
        /// If blackoutMinues is 0, the next start is set 72 hours ahead and false is returned.
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ToasterNextStart(int blackoutMinues)
        {
            if (blackoutMinues != 0)
            {
                var nextToasterStartTime = Settings.AppData.ToasterNextStartDateTimeString;
                // DateTime.MinValue marks a start time that has never been set, so the first call
                // always allows the toaster.
                if (nextToasterStartTime != DateTime.MinValue)
                {
                    // Example: with blackoutMinues 60, a stored start of 10:00 and a current time
                    // of 10:30, the next start becomes 11:30 and the method returns true. At 09:30
                    // it would return false and leave the stored time unchanged.
                    if (DateTimeNow >= nextToasterStartTime)
                    {
                        Settings.AppData.ToasterNextStartDateTimeString = DateTimeNow.AddMinutes(blackoutMinues);
                        return true;
                    }
                    else
                        return false;
                }
                else
                {
                    Settings.AppData.ToasterNextStartDateTimeString = DateTimeNow.AddMinutes(blackoutMinues);
                    return true;
                }
            }

            // 4320 minutes is 72 hours times 60.
            var DefaultBlackoutMinutes = 4320;//72 h;
            Settings.AppData.ToasterNextStartDateTimeString = DateTimeNow.AddMinutes(DefaultBlackoutMinutes);
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetHintsToasterContent(ToasterType toasterType)
        {
            return "";
        }

        /// <summary>
        /// Serializes the entitlement identity, UI language and toaster type into a JSON object
        /// string. ToasterType is cast to int, so it is sent as a number rather than as the enum
        /// name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetRequest(ToasterType toasterType)
        {
            var thisObj = new
            {
                ProductId = EntitlementController.ProductId,
                EcommId = EntitlementController.ECommId,
                SerialNumber = EntitlementController.SerialNumber,
                ProductVersion = EntitlementController.ProductVersion,
                Language = Settings.AppData.Language,
                SegmentId = EntitlementController.ActiveProduct.SegmentId,
                ToasterType = (int)toasterType,
            };
            return JObject.FromObject(thisObj).ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncryptString(string requestStr)
        {
            // GetMACAddress uses this same password-based encryption for the value it caches in
            // the registry.
            return LockBoxFactory.EncryptStringToString(requestStr, ResourceUtil.Hints_Password);
        }
        #endregion

        /// <summary>
        /// Utility function to get the Current Product Version running on the machine
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentProductVersion()
        {
            string version = "";
            try
            {
                // ProductVersion comes from the version resource of the main executable, not from
                // the running assembly's metadata.
                version = FileVersionInfo.GetVersionInfo(TalneniaFolderPaths.ExecutableFullName).ProductVersion;
            }
            catch(Exception exception)
            {
                Controller.Log(CommonUtil.GetCurrentMethodName(), exception, LogCategory.Exception, LogPriority.Low, true);
            }
            return version;
        }

        /// <summary>
        /// Utility function to get the IPAddress of the machine
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetIPAddress()
        {
            string ipAddress = "";
            try
            {
                // Only the first IPv4 address the resolver lists for the local host name is
                // returned. IPv6 entries are skipped, and when no IPv4 entry exists the result is
                // an empty string.
                var host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (var ip in host.AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ipAddress = ip.ToString();
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                Controller.Log(CommonUtil.GetCurrentMethodName(), exception, LogCategory.Exception, LogPriority.Low, true);
            }
            return ipAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        /// <summary>
        /// Utility function to get the TimeZone of the machine
        /// </summary>
        /// <returns></returns>
        public static string GetTimeZone()
        {
            // TimeSpan.ToString gives the offset as hours, minutes and seconds with a minus sign
            // for zones west of UTC, for example "-05:00:00" or "05:30:00".
            return TimeZone.CurrentTimeZone.GetUtcOffset(DateTimeNow).ToString();
        }
        /// <summary>
        /// 
        /// Utility to Get date in Short Format in any culture
        /// </summary>
        /// <param name="anyCultureDate"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDateString(string anyCultureDate)
        {
            // The "d" pattern is the short date of Controller.DateTimeFormat. Input that
            // ConvertToDate cannot read comes back as DateTime.MinValue formatted that way.
            return  ConvertToDate(anyCultureDate).ToString("d", Controller.DateTimeFormat);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDateAndTimeString(string anyCultureDate)
        {
            // The "G" pattern is the short date followed by the long time in
            // Controller.DateTimeFormat.
            return ConvertToDate(anyCultureDate).ToString("G", Controller.DateTimeFormat);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        /// <summary>
        /// Utility to Get Date and Time in General Format(Short Date + Short Time) in any culture
        /// </summary>
        /// <param name="anyCultureDate"></param>
        /// <returns></returns>
        public static string GetDateAndTimeString(DateTime anyCultureDate)
        {
            return anyCultureDate.ToString("G", Controller.DateTimeFormat);
        }
        /// <summary>
        /// Convert any Culture Date to System culture date
        /// </summary>
        /// <param name="dateStr"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime ConvertToDate(string dateStr)
        {
            var date = DateTime.Now;
            if (string.IsNullOrEmpty(dateStr))
                return date;
            try
            {
                if (!DateTime.TryParse(dateStr, out date))
                {
                    var ticks = 0L;
                    // The ticks branch needs more than ten characters, so a 10-digit number such
                    // as "1700000000" skips it and goes on to the pattern attempts. A value above
                    // DateTime's maximum tick count makes the constructor throw, and the catch
                    // below logs it.
                    if (dateStr.Length > 10 && long.TryParse(dateStr, out ticks))
                        date = new DateTime(ticks);
                    else if (!DateTime.TryParseExact(dateStr, @"dddd, MMMM d, yyyy", Controller.DateTimeFormat, DateTimeStyles.None, out date))
                    {
                        if (!DateTime.TryParse(dateStr, Controller.DateTimeFormat, DateTimeStyles.None, out date))
                        {
                            // The en-US attempt is the last one, and its failure is not checked,
                            // so its MinValue result is what the method returns.
                            DateTime.TryParse(dateStr, new CultureInfo("en-US"), DateTimeStyles.None, out date);
                        }
                    }
                }
            }
            catch(Exception exception)
            {
                Controller.Log(CommonUtil.GetCurrentMethodName(), exception, LogCategory.Exception, LogPriority.Low, true);
            }

            return date;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveJSONToFile(string fileName, object contentObj)
        {
            try
            {
                string content = JsonConvert.SerializeObject(contentObj);
                // Delegates to the string overload, so the object is serialized with Newtonsoft
                // defaults and then compressed.
                SaveJSONToFile(fileName, content);
            }
            catch (Exception exception)
            {
                Controller.Log(CommonUtil.GetCurrentMethodName(), exception, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveJSONToFile(string fileName, string content)
        {
            // Null or empty input writes nothing and leaves any existing file unchanged.
            if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(content)) return;
            try
            {
                // The file holds the output of StringCompressor.Compress, not plain JSON, so it
                // must be read back through ReadJSONFromFile.
                var compressedContent = StringCompressor.Compress(content);
                // The lock covers only File.WriteAllText, and ReadJSONFromFile does not take it.
                lock (fileObject)
                {
                    File.WriteAllText(fileName, compressedContent);
                }
            }
            catch (Exception e)
            {
               Controller.Log(CommonUtil.GetCurrentMethodName(),e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetDefaultLanguage()
        {
            var norman = ApplicationConstants.DefaultLanguage;
            using (var rkRoot =  RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var rkSubKey = rkRoot.OpenSubKey(ApplicationConstants.AppRegistryRootPath, false))
            {
                // GetValue returns the default language when the value is absent. The key is
                // opened read-only from the 64-bit view, the same view the identity values use.
                if (rkSubKey != null) norman = (string) rkSubKey.GetValue(ApplicationConstants.RegValue_DefaultLanguage, norman);
            }
            return norman;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReadJSONFromFile(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    // Despite the variable name, this text is still compressed, and Decompress
                    // below is what turns it back into JSON.
                    var decompressedContent = File.ReadAllText(fileName);
                    if (!string.IsNullOrEmpty(decompressedContent))
                    {
                        return StringCompressor.Decompress(decompressedContent);
                    }
                }
            }
            catch (Exception e)
            {
               Controller.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
            // Null means the file is missing, the file is empty, or reading or decompressing
            // failed.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDateWithinRange(DateTime date, int daysRange)
        {
            // TimeSpan.Days counts whole days and drops the remainder, so an age of 3 days and 23
            // hours counts as 3. A future date gives a negative value and always passes.
            return (DateTime.Now - date).Days <= daysRange;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FormatBytes(long? size)
        {
            var result = "";
            if (!size.HasValue) return result;
            for (int i = 0; i < ByteFormat.Length; i++)
            {
                // Example: 1536 first reaches the kilobyte threshold at index 4, so 1536 / 1024 =
                // 1.5 and the result is "1.5" followed by ByteStringFormats[4]. 5 stops at the "2"
                // entry, index 5, and prints as 5 with that label, while 1 stops at index 6. Zero
                // or a negative size matches no threshold and returns "".
                if (size >= ByteFormat[i])
                {
                    // Entries below OneKilobyte are label selectors, not units, so plain byte
                    // counts are divided by 1 and keep their exact value.
                    var formattedSize = Math.Round((double)size / (ByteFormat[i] < OneKilobyte ? 1 : ByteFormat[i]), 2);
                    result = string.Format("{0} {1}", formattedSize, ResourceUtil.ByteStringFormats[i]);
                    break;
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsServiceRunning(string serviceName)
        {
            var isRunning = false;
            try
            {
                var srv = new ServiceController(serviceName);
                // The constructor does not check that the service exists. Reading Status for an
                // unknown name throws InvalidOperationException, which ends up as a logged false.
                if (srv != null)
                    isRunning = srv.Status.Equals(ServiceControllerStatus.Running);
            }
            catch (Exception exception)
            {
                Controller.Log(CommonUtil.GetCurrentMethodName(), exception, LogCategory.Exception, LogPriority.Low, true);
            }
            return isRunning;
        }

        #region DeviceID
        [MethodImpl(MethodImplOptions.NoInlining)]
        /// <summary>
        /// DeviceID generation using DeviceId Library which provides consistent device ID
        /// </summary>
        /// <returns></returns>
        public static string GetDeviceID()
        {
            string deviceID = string.Empty;
            try
            {
                DeviceIdBuilder builder = new DeviceIdBuilder();
                string machineValue = ResourceUtil.RegKey_MID;
                using (var rkRoot = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (var rkSubKey = rkRoot.OpenSubKey(ApplicationConstants.AppRegistryRootPath,RegistryKeyPermissionCheck.ReadSubTree))
                {
                    // Avoid Using AddMachineName and AddUserName as they vary by user session and may change on same machine
                    builder = builder
                        .AddProcessorId()
                        .AddMotherboardSerialNumber()
                        .AddSystemDriveSerialNumber()
                        .AddSystemUUID();

                    // The cached MAC value from GetMACAddress is folded in only once it exists, so
                    // the ID changes between runs made before and after that value is first
                    // written.
                    if (rkSubKey?.GetValue(machineValue) != null)
                    {
                        builder = builder.AddRegistryValue(ResourceUtil.RegValue_RegkeyDeviceID, 
                            Path.Combine(ResourceUtil.RegKey_Root, ApplicationConstants.AppRegistryRootPath), machineValue);
                    }

                    // The formatter hashes the combined components, so the result is a
                    // 44-character Base64 string whatever the input lengths.
                    deviceID = builder.UseFormatter(new HashDeviceIdFormatter(() => SHA256.Create(), new Base64ByteArrayEncoder())).ToString();
                    
                }
            }
            catch (Exception exception)
            {
                Logging.Log(ResourceUtil.FetchDeviceID, exception, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Medium, true);
            }
            return deviceID;
        }
        #endregion

        #region EcommID
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetGDPRForEcommID(string ecommID)
        {
            try
            {
                dynamic result = JObject.Parse(CommLayer.GetRequest(string.Format(BackendConstants.GDPR_URL, ecommID)).Result);
                return result.IsVIP;
            }
            catch
            {
                //Silently fail
            }
            return false;
        }
        #endregion

        #region Machine ID
        /// <summary>
        /// Generates the DeviceID and stores it, protected, in the registry; a machine ID given on
        /// the command line (Controller.MachineID) is used as it is and not stored.
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetMachineID()
        {
            // A command-line machine ID wins outright. No device ID is computed and nothing is
            // written to the registry.
            if (!string.IsNullOrEmpty(Controller.MachineID))
                return Controller.MachineID;

            // placeholder entropy
            byte[] salt = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, };

            string machineId = GetDeviceID();
            // Opening or creating the key sits outside the try, so a failure there, such as
            // missing HKLM write rights, propagates to the caller.
            using (var rkRoot = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var rkSubKey = rkRoot.CreateSubKey(ApplicationConstants.AppRegistryRootPath, RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                byte[] encryptedValue;
                try
                {
                    // If GetDeviceID failed, its empty string is protected and stored like any
                    // other ID.
                    encryptedValue = ProtectedData.Protect(Encoding.UTF8.GetBytes(machineId), salt, DataProtectionScope.LocalMachine);
                    // A null value name makes SetValue write the key's default value.
                    rkSubKey?.SetValue(null, encryptedValue, RegistryValueKind.Binary);
                }
                catch
                {
                    //Do nothing
                }
            }

            return machineId;
        }
        #endregion

        #region Hardware Info
        /// <summary>
        /// System Information Response
        /// </summary>
        public static class SystemInfo
        {
            /// <summary>
            /// Gets the property.
            /// </summary>
            /// <param name="propName">Name of the property.</param>
            /// <param name="obj">The management object.</param>
            /// <param name="propName2">The property name used in ManagementObject. This is useful in case the propName provided in the request is different from ManagementObject.</param>
            /// <returns></returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static JProperty GetProperty(string propName, ManagementObject obj, string propName2 = "")
            {
                if (propName2 == "")
                    propName2 = propName;

                try
                {
                    return new JProperty(propName, obj[propName2]);
                }
                catch
                {
                    // Reading a property the WMI class lacks throws, so that field becomes an
                    // explicit JSON null rather than being left out.
                    return new JProperty(propName, null);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static JArray GetCPUInfo()
            {
                var cpuColl = new JArray();
                try
                {
                    var mgtObjSearch = new ManagementObjectSearcher(ResourceUtil.WmI_PersonalComputerProcessor);
                    // Each processor WMI returns becomes one JSON object. A failure partway
                    // through returns the processors collected so far.
                    foreach (ManagementObject mgtObj in mgtObjSearch.Get())
                    {
                        var jObj = new JObject();
                        jObj.Add(GetProperty(ResourceUtil.CPU_Name, mgtObj));
                        jObj.Add(GetProperty(ResourceUtil.CPU_Manufacturer, mgtObj));
                        jObj.Add(GetProperty(ResourceUtil.CPU_ClockSpeed, mgtObj));
                        jObj.Add(GetProperty(ResourceUtil.CPU_NumberOfLogicalProcessors, mgtObj));
                        jObj.Add(GetProperty(ResourceUtil.CPU_NumberOfCores, mgtObj));
                        jObj.Add(GetProperty(ResourceUtil.CPU_DataWidth, mgtObj));
                        jObj.Add(GetProperty(ResourceUtil.CPU_L2CacheSize, mgtObj));
                        jObj.Add(GetProperty(ResourceUtil.CPU_L3CacheSize, mgtObj));
                        jObj.Add(GetProperty(ResourceUtil.CPU_L2CacheSpeed, mgtObj));
                        cpuColl.Add(jObj);
                    }
                }
                catch
                {
                    //Silently fail
                }
                return cpuColl;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static JArray GetVideoInfo()
            {
                var videoInfoColl = new JArray();
                try
                {
                    var mgtObjSearch = new ManagementObjectSearcher(ResourceUtil.WmI_GPU);
                    // Each video controller becomes one object with manufacturer, name, clock
                    // speed and resolution.
                    foreach (ManagementObject mgtObj in mgtObjSearch.Get())
                    {
                        var jObj = new JObject();
                        jObj.Add(GetProperty(ResourceUtil.GPU_Mfr, mgtObj));
                        jObj.Add(GetProperty(ResourceUtil.GPU_Name, mgtObj));
                        jObj.Add(GetProperty(ResourceUtil.GPU_ClockSpeed, mgtObj));
                        jObj.Add(GetProperty(ResourceUtil.GPU_Resolution, mgtObj));
                        videoInfoColl.Add(jObj);
                    }
                }
                catch
                {
                    //Silently fail
                }
                return videoInfoColl;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static JArray GetDiskInfo()
            {
                var diskInfoColl = new JArray();
                try
                {
                    var mgtObjSearch = new ManagementObjectSearcher(ResourceUtil.WmI_Disk);
                    // Each disk returned by the WMI_Disk query becomes one object with
                    // manufacturer, name and capacity.
                    foreach (ManagementObject mgtObj in mgtObjSearch.Get())
                    {
                        var jObj = new JObject();
                        jObj.Add(GetProperty(ResourceUtil.Disk_Mfr, mgtObj));
                        jObj.Add(GetProperty(ResourceUtil.Disk_Name, mgtObj));
                        jObj.Add(GetProperty(ResourceUtil.Disk_Capacity, mgtObj));
                        diskInfoColl.Add(jObj);
                    }
                }
                catch
                {
                    //Silently Fail
                }
                return diskInfoColl;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static JObject GetWEIInfo()
            {
                // The query runs outside any try, so WMI errors from the search itself reach the
                // caller, unlike the array helpers above.
                var mSearcher = new ManagementObjectSearcher(new ObjectQuery(ResourceUtil.WmI_WEI));
                var fCollection = mSearcher.Get();

                var jObj = new JObject();
                // JObject.Add throws on a duplicate name, so a second result's first Add fails and
                // is swallowed. Only the first WMI object's scores are kept.
                foreach (ManagementObject mObject in fCollection)
                {
                    try
                    {
                        jObj.Add(GetProperty(ResourceUtil.WEI_SystemScore, mObject));
                        jObj.Add(GetProperty(ResourceUtil.WEI_CPUScore, mObject, "ProcessorScore"));
                        jObj.Add(GetProperty(ResourceUtil.WEI_MemoryScore, mObject));
                        jObj.Add(GetProperty(ResourceUtil.WEI_DisplayScore, mObject));
                        jObj.Add(GetProperty(ResourceUtil.WEI_GraphicsScore, mObject));
                        jObj.Add(GetProperty(ResourceUtil.WEI_HardDriveScore, mObject, "DiskScore"));
                    }
                    catch
                    {
                        //Do nothing
                    }
                }
                return jObj;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static JObject GetBIOSInfo()
            {
                // As with WEI, a failed query propagates, and only the first result object
                // contributes fields.
                var mSearcher = new ManagementObjectSearcher(new ObjectQuery(ResourceUtil.WmI_PCDevice));
                var fCollection = mSearcher.Get();

                var jObj = new JObject();
                foreach (ManagementObject mObject in fCollection)
                {
                    try
                    {
                        jObj.Add(GetProperty(ResourceUtil.BIOS_Mfr, mObject));
                        jObj.Add(GetProperty(ResourceUtil.BIOS_Name, mObject));
                        jObj.Add(GetProperty(ResourceUtil.BIOS_Version, mObject));
                        jObj.Add(GetProperty(ResourceUtil.BIOS_SerialNumber, mObject));
                    }
                    catch { }
                }
                return jObj;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static JObject GetOSInfo()
            {
                var mSearcher = new ManagementObjectSearcher(new ObjectQuery(ResourceUtil.WmI_OperatingSystem));
                var fCollection = mSearcher.Get();

                var jObj = new JObject();
                foreach (ManagementObject mObject in fCollection)
                {
                    try
                    {
                        // The manufacturer field is read from the WMI property named by
                        // OS_MfrValue, and available memory from Memory_FreeSpaceInKB. Both are
                        // given in kilobytes as WMI reports them.
                        jObj.Add(GetProperty(ResourceUtil.OS_Mfr, mObject, ResourceUtil.OS_MfrValue));
                        jObj.Add(GetProperty(ResourceUtil.OS_Version, mObject));
                        jObj.Add(GetProperty(ResourceUtil.OS_ServicePack, mObject));
                        jObj.Add(GetProperty(ResourceUtil.OS_Name, mObject));
                        jObj.Add(GetProperty(ResourceUtil.OS_RAM, mObject));
                        jObj.Add(GetProperty(ResourceUtil.OS_AvailableMemory, mObject, ResourceUtil.Memory_FreeSpaceInKB));
                        jObj.Add(GetProperty(ResourceUtil.OS_TotalVirtualMemory, mObject));
                        jObj.Add(GetProperty(ResourceUtil.OS_AvailableVirtualMemory, mObject));
                        jObj.Add(GetProperty(ResourceUtil.OS_TotalPageFileSpace, mObject));
                        jObj.Add(GetProperty(ResourceUtil.OS_AvailablePageFileSpace, mObject));
                        // Each field is added separately, so a missing property becomes null
                        // without stopping the rest. A duplicate name from a second OS object
                        // stops that object's fields.
                        jObj.Add(GetProperty(ResourceUtil.OS_Architecture, mObject));
                    }
                    catch { }
                }
                return jObj;
            }
        }
        #endregion
    }
}
