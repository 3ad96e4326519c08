/*
 * Credit periods where each member's value equals its length in hours.
 */
namespace SMCommon
{
	public enum ApplicationCredits
	{
		Hours1 = 1,
		Hours24 = 24,
		Hours48 = 48,
		Hours72 = 72
	}
}
