// Stand-in for the Minerex framework's provider look-up: makes the providers whose type names
// appSettings hold under "AuthenticationProvider" and "AuthorizationProvider".
using System;
using System.Configuration;

namespace Minerex.Financial.Framework.Security.CoreInterfaces
{
	internal static class ProviderFactory
	{
		public static IAuthenticationProvider CreateAuthenticationProvider()
		{
			return (IAuthenticationProvider) Create("AuthenticationProvider");
		}

		public static IAuthorizationProvider CreateAuthorizationProvider()
		{
			return (IAuthorizationProvider) Create("AuthorizationProvider");
		}

		private static object Create(string key)
		{
			return Activator.CreateInstance(Type.GetType(ConfigurationManager.AppSettings[key], true));
		}
	}
}
