/*
 * Holds seven slash-prefixed string values as constants on a static class.
 */
namespace SMCommon
{
	public static class WSCConst
	{
		/// <summary>
		/// Being const, each value is compiled into the code that reads it, so changing one
		/// requires rebuilding those callers.
		/// </summary>
		public const string Register = "/register";
		public const string UnRegister = "/unregister";
		public const string DefUpdated = "/updated";
		public const string DefExpired = "/defexpired";
		public const string Launch = "/launch";
		public const string Enable = "/enable";
		public const string Disable = "/disable";
	}
}
