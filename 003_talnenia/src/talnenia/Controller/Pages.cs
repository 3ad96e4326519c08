/*
 * Holds fixed GUID strings that identify pages, exposed as public constants on Pages.
 */
using System;

namespace talnenia.Controller
{
    /// <summary>
    /// These are const members, so their values are copied into calling assemblies at compile time;
    /// changing one means rebuilding every assembly that uses it.
    /// </summary>
    public class Pages
    {
        #region Page IDs

        /// <summary>
        /// Values keep the letter case they were written in, some lower and some upper. An ordinal
        /// string comparison with a differently cased copy of the same GUID fails, while Guid.Parse
        /// yields equal values regardless of case.
        /// </summary>
        public const String AddTime = "c7a7303a-3539-4d25-a78e-15171ce7a02d";
        public const String GetHelp = "edfce2e9-20bb-4184-8078-d66241ff6f6a";
        public const string NeedHelpEnteringKey = "eb5fdefd-1db9-4831-a71b-4f8384442c5c";
        public const String KeyNotExist = "A070158D-83AB-4551-8B7E-33BA18A4E4BD";
        public const String PrivacyPolicy = "C64398FF-AE0A-4E67-A996-B2D491390098";
        public const String EULA = "548E2B8A-4889-416B-95C2-ACEFC12AEF58";
        /// <summary>
        /// ProductPage mixes cases inside one value and matches PrivacyPolicy except for the last
        /// four hex digits, so take care to keep the two distinct when editing.
        /// </summary>
        public const String ProductPage = "c64398ff-ae0a-4E67-A996-b2d491394057";
        public const String SalesPolicy = "2A1C4902-0D2E-4D41-B54D-FA142FA5F467";
        public const String AutorenewHelp = "F6FE5EAF-5884-4DED-9C4D-F6B80816BAF9";
        public const String AutorenewEnroll = "FCC3F018-0AC0-4F3B-B46C-F5E6D804D142";
        public const String EnableAutoRenew = "9B7413B9-6F86-4EE5-BDF6-3DF6E98AA37B";
        public const String PostInstall = "bf06aa46-be9b-4ecb-94f1-047d8c0a149f";
        public const String ILostMyActivationKey = "dedc76db-324e-4e52-8cc3-0a5ad57752c9";
        public const String CannotActivateSoftware = "8ee8be9f-7263-405d-b496-2749f02f0e71";
        public const String NoAVFound = "8e202f18-153f-400b-9249-6b668391b67e";
        public const String NoFirewallFound = "130a4d20-81c7-4f22-bb84-d2aa9f2ff4c9";
        public const String WhyDoesNotEmailWork = "e627586e-b6f2-4595-afb4-9203bfce4a02";
        public const String GetFixNowLink = "e90a0ac3-738f-450b-9adb-e8f327d7ea53";
        public const String UninstallSurvey = "AB7791B2-1112-4259-B024-A7C727DD06AB";
        public const String UninstallInstruction = "8B2E8E14-C1E1-48D1-BE0A-F5B6E57CBC0A";
        public const String PostUpdate = "F1FEEC80-9AEF-4B64-A1DD-DCE5E8CC1621";
        public const String Chat = "DD855413-6EFD-479F-8FAA-4371852593CC";
        public const String CancelRenewal = "451BF0FC-8921-4BDF-9EB6-3D5543382F44";
        public const String ManageRenewal = "372B153A-555E-441C-92CD-69EFD4E5470F";
        public const String CancelRefund = "BFE7CBEF-5070-4EB6-B4C8-852092681F26";

        #endregion
    }
}
