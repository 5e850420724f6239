using Minerex.Financial.Framework.Security;

namespace Minerex.Financial.EServer.Security
{
	/// <summary>
	/// Exposes specific properties required for Eserver identity functionality.
	/// </summary>
	public interface IEServerIdentity : IProjectTrackingIdentity 
	{
		/// <summary>
		/// Read-only here. The setter exists only on the implementing class.
		/// </summary>
		EServerSessionData EServerSessionData{ get; }
	}
}
