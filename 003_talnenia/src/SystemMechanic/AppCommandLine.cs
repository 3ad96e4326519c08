/*
 * Declares the command keywords this program recognizes and wraps a command-line parser so callers
 * can query them through typed properties. The constructor registers the option parameters, and
 * each property then looks up its keyword through the inherited GetParameter. Keyword flags count
 * as present whenever that lookup returns anything, while the option parameters also check
 * IsSpecified.
 */
using talnenia.Controller;
using talnenia.Common;
namespace SystemMechanic
{
    /// <summary>
    /// Each value is the key that the matching Is property passes to GetParameter, and OutputFile
    /// reuses ANALYZE and REPAIR.
    /// </summary>
    public static class CommandConstants
    {
        public static string Analyze = "ANALYZE";
        public static string Repair = "REPAIR";
        public static string ActiveCare = "ACTIVECARE";
        public static string ActiveCare2 = "ACTIVATEANDSCAN";
        public static string Automation = "AUTOMATE";
        public static string DebugLog = "DEBUGLOG";
        public static string Activate = "ACTIVATE";
    }
    public class AppCommandLine : CommandLine
    {
        /// <summary>
        /// Registers the three options so GetParameter can report them; the keyword flags in
        /// CommandConstants are not registered here.
        /// </summary>
        public AppCommandLine()
        {
            AddParameter("MACHINEID", "", "", "Use machine ID or empty not to save");
            AddParameter("LICENSE", "", "", "License from licensed customer");
            AddParameter("FORCE-ACTIVECARE", "", "", "Not updated listing before doing ActiveCare");
        }
        public string MachineID
        {
            get
            {
                // Three outcomes: MACHINEID given with a value returns that value, given with an
                // empty value calls Utils.GetRandomString on each read, and absent returns an
                // empty string, which the option text describes as not saving.
                Parameter p = GetParameter("MACHINEID");
                if (p?.IsSpecified == true)
                {
                    if (string.IsNullOrEmpty(p.Value))
                        return Utils.GetRandomString();
                    return p.Value;
                }
                return "";
            }
        }
        public bool IsActiveCare
        {
            get
            {
                return GetParameter(CommandConstants.ActiveCare) != null;
            }
        }
        public bool IsActivate
        {
            get
            {
                return GetParameter(CommandConstants.Activate) != null;
            }
        }
        public bool IsActiveCare2
        {
            get
            {
                return GetParameter(CommandConstants.ActiveCare2) != null;
            }
        }
        public bool ForceActiveCare
        {
            get
            {
                // Requires both a found parameter and IsSpecified, so registering FORCE-ACTIVECARE
                // in the constructor does not by itself turn it on.
                Parameter p = GetParameter("FORCE-ACTIVECARE");
                return p != null && p.IsSpecified;
            }
        }
        public bool IsAnalyze
        {
            get
            {
                return GetParameter(CommandConstants.Analyze) != null;
            }
        }
        public bool IsRepair
        {
            get
            {
                return GetParameter(CommandConstants.Repair) != null;
            }
        }
        public bool IsDebugLog
        {
            get
            {
                return GetParameter(CommandConstants.DebugLog) != null;
            }
        }
        public bool IsAutomation
        {
            get
            {
                return GetParameter(CommandConstants.Automation) != null;
            }
        }
        public string OutputFile
        {
            get
            {
                // ANALYZE is checked first, so when both ANALYZE and REPAIR carry a value the
                // analyze value wins; with neither specified the result is an empty string.
                Parameter p = GetParameter(CommandConstants.Analyze);
                if (p != null && p.IsSpecified)
                    return p.Value;

                p = GetParameter(CommandConstants.Repair);
                if (p != null && p.IsSpecified)
                    return p.Value;

                return "";
            }
        }
    }
}
