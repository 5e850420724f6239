using System.Security.Principal;
using Minerex.Financial.Framework.Security;
using Minerex.Financial.Framework.Security.CoreInterfaces;
using Minerex.Financial.Framework;

namespace Minerex.Financial.EServer.Security
{
	/// <summary>
	/// Exposes specific properties required for Eserver principal functionality.
	/// </summary>
	public interface IEServerPrincipal : ITFPrincipal
	{
		/// <summary>
		/// Hides the base Identity with the narrower E-Server identity type. Implementers must
		/// return the same object through both.
		/// </summary>
		new IEServerIdentity Identity  
		{
			get;
		}
		string[] EServerApplications { get; set; }
	}
}
