/*
 * Runs after the base security module authenticates a request and rewrites the TFSSO request
 * header. Any client-sent value is removed. For an authenticated identity with a sub id, a header
 * built by EServerUtil.CreateLegacyHeader is added, and it is cached per sub id in the ASP.NET
 * cache.
 */
using System;
using System.Web;
using System.Threading;
using System.Security.Principal;
using System.Reflection;
using System.Collections.Specialized;
using Minerex.Financial.Framework.Security;
using Minerex.Financial.Framework.Security.Web;

namespace Minerex.Financial.EServer.Security
{
	/// <summary>
	/// Create Legacy EServer http request headers if needed.
	/// </summary>
	public class LegacyEServerModule : TFSecurityModule
	{
		protected override void AuthenticateRequestHandler(object sender, EventArgs e)
		{
			base.AuthenticateRequestHandler(sender, e);

			// Drop any TFSSO header the client sent, then populate Legacy EServer header for
			// authenticated users with a sub id
			MakeCollectionWritable(HttpContext.Current.Request.Headers);
			// Removal comes first because Add appends to an existing value rather than replacing
			// it.
			HttpContext.Current.Request.Headers.Remove("TFSSO");
			ITFIdentity identity = Thread.CurrentPrincipal.Identity as ITFIdentity;
			if ( identity != null && identity.IsAuthenticated && !string.IsNullOrEmpty(identity.SubId) )
			{
				string cacheKey = "EServer SSO For " + identity.SubId;
				string cachedValue = HttpContext.Current.Cache.Get(cacheKey) as string;
				if ( cachedValue == null )
				{
					cachedValue = EServerUtil.CreateLegacyHeader(identity.SubId);
					HttpContext.Current.Cache.Insert(cacheKey, cachedValue);
				}
				HttpContext.Current.Request.Headers.Add("TFSSO", cachedValue);		
			}
		}

		private static void MakeCollectionWritable(NameValueCollection headers)
		{

			Type t = headers.GetType();
			// Request headers are read-only by default; clearing the non-public IsReadOnly flag
			// lets Remove and Add succeed. If the runtime type has no such property, prop is null
			// and SetValue throws.
			PropertyInfo prop = t.GetProperty("IsReadOnly",
				BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy | BindingFlags.IgnoreCase);
			prop.SetValue(headers, false, null);
		}
	}
}
