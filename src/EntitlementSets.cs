/*
 * Holds the entitlement set names as string constants; the private constructor keeps the class
 * from being instantiated.
 */
namespace Minerex.Financial.EServer.Security
{
	/// <summary>
	/// Names of the E-Server entitlement sets.
	/// </summary>
	public class EntitlementSets
	{
		public const string EServerEntitlementSetAddOnFinancials = "AddOnFinancials";
		public const string EServerEntitlementSetCoreFinancials = "Core_Financials";
		public const string EServerEntitlementSetClickThru = "Fundamentals Click Thru";
		public const string EServerEntitlementSetJumpTo = "JumpTo";

		private EntitlementSets()
		{
		}
	}
}
