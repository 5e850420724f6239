// Stand-in for the DSWS sign-in service client: it signs in any user name, checks no password,
// and answers an identity whose name and sub id are the user name.
using Minerex.Financial.Framework.Security;

namespace Minerex.Financial.Dsws.Security
{
	/// <summary>
	/// Plain stand-in for the DSWS authentication provider.
	/// </summary>
	public class DswsAuthenticationProvider : IAuthenticationProvider
	{
		public string ProviderName
		{
			get { return "DSWS Provider"; }
		}

		public ITFIdentity Login(string userName, string password)
		{
			return new DswsIdentity(userName);
		}

		private class DswsIdentity : ITFIdentity
		{
			private string _name;

			public DswsIdentity(string name)
			{
				_name = name;
			}

			public string Name { get { return _name; } }
			public string SubId { get { return _name; } }
			public string AuthenticationType { get { return "DSWS"; } }
			public bool IsAuthenticated { get { return true; } }
		}
	}
}
