// Stand-in for the Minerex framework's TFSecurityModule: the HTTP module that signs a request
// with HTTP Basic credentials in through the providers that appSettings name.
using System;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Web;
using Minerex.Financial.Framework.Security.CoreInterfaces;

namespace Minerex.Financial.Framework.Security.Web
{
	/// <summary>
	/// Signs each request in; a request without credentials stays anonymous.
	/// </summary>
	public class TFSecurityModule : IHttpModule
	{
		public void Init(HttpApplication context)
		{
			context.AuthenticateRequest += new EventHandler(AuthenticateRequestHandler);
		}

		public void Dispose()
		{
		}

		protected virtual void AuthenticateRequestHandler(object sender, EventArgs e)
		{
			HttpContext context = ((HttpApplication) sender).Context;
			IPrincipal principal = new GenericPrincipal(new GenericIdentity(string.Empty), new string[0]);
			string authorization = context.Request.Headers["Authorization"];
			if (authorization != null && authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
			{
				string[] credentials = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim())).Split(new char[] { ':' }, 2);
				ITFIdentity identity = ProviderFactory.CreateAuthenticationProvider().Login(credentials[0], credentials.Length > 1 ? credentials[1] : string.Empty);
				principal = ProviderFactory.CreateAuthorizationProvider().CreatePrincipal(identity);
			}
			context.User = principal;
			Thread.CurrentPrincipal = principal;
		}
	}
}
