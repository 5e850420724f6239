/*
 * Numbering starts at 1, so the default value 0 matches no member.
 */
namespace Minerex.Financial.EServer.Security
{
	public enum UserType
	{
		User = 1,
		UserGroup = 2,
		Firm = 3,
	}
}
