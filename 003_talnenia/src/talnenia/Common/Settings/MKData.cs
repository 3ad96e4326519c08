using System;

namespace talnenia.Common.Settings
{
    /// <summary>
    /// Static access to the one talnenia.Common.MKData store of this process, created on first use.
    /// </summary>
    public static class MKData
    {
        static readonly Lazy<global::talnenia.Common.MKData> instance = new Lazy<global::talnenia.Common.MKData>(() => new global::talnenia.Common.MKData());

        static global::talnenia.Common.MKData Instance
        {
            get { return instance.Value; }
        }

        public static string QuarantinedFiles
        {
            get { return Instance.QuarantinedFiles; }
            set { Instance.QuarantinedFiles = value; }
        }
    }
}
