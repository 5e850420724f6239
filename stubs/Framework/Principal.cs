// Stand-in for the Minerex framework's principal types: ITFPrincipal and TFPrincipal.
using System.Security.Principal;

namespace Minerex.Financial.Framework.Security
{
	/// <summary>
	/// Principal of a framework user.
	/// </summary>
	public interface ITFPrincipal : IPrincipal
	{
	}

	/// <summary>
	/// Principal over an <see cref="ITFIdentity"/>; it holds no roles of its own.
	/// </summary>
	public class TFPrincipal : ITFPrincipal
	{
		private ITFIdentity _identity;

		public TFPrincipal(ITFIdentity identity)
		{
			_identity = identity;
		}

		public IIdentity Identity
		{
			get { return _identity; }
		}

		public virtual bool IsInRole(string role)
		{
			return false;
		}
	}
}
