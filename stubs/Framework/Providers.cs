// Stand-in for the Minerex framework's provider types: IAuthenticationProvider,
// AuthenticationProviderDecorator<TSubIdProvider> and IAuthorizationProvider.
namespace Minerex.Financial.Framework.Security
{
	/// <summary>
	/// Signs a user in.
	/// </summary>
	public interface IAuthenticationProvider
	{
		string ProviderName { get; }
		ITFIdentity Login(string userName, string password);
	}

	/// <summary>
	/// Signs in through a TSubIdProvider and decorates the identity that it answers.
	/// </summary>
	public abstract class AuthenticationProviderDecorator<TSubIdProvider> : IAuthenticationProvider
		where TSubIdProvider : IAuthenticationProvider, new()
	{
		public virtual string ProviderName
		{
			get { return new TSubIdProvider().ProviderName; }
		}

		public ITFIdentity Login(string userName, string password)
		{
			ITFIdentity source = new TSubIdProvider().Login(userName, password);
			TFIdentityDecorator identity = CreateIdentity(source);
			identity.Source = source;
			return identity;
		}

		/// <summary>
		/// Makes the identity that decorates the signed-in source identity.
		/// </summary>
		protected abstract TFIdentityDecorator CreateIdentity(ITFIdentity source);
	}

	/// <summary>
	/// Makes the principal, with its roles, of a signed-in identity.
	/// </summary>
	public interface IAuthorizationProvider
	{
		string ProviderName { get; }
		ITFPrincipal CreatePrincipal(ITFIdentity identity);
	}
}
