using System.Security.Principal;
using System.Configuration;
using Minerex.Financial.Framework.Security;
using Minerex.Financial.EServer.Security.Configuration;

namespace Minerex.Financial.EServer.Security
{
	/// <summary>
	/// Authorization provider used with EServer as entitlement source.
	/// </summary>
	public class EServerAuthorizationProvider : IAuthorizationProvider
	{
        /// <summary>
        /// Creates an IPrincipal based on IIdentity.
        /// </summary>
        /// <param name="identity"></param>
        /// <returns></returns>
        public ITFPrincipal CreatePrincipal(ITFIdentity identity)
        {
            // The identity must be an IEServerIdentity. Any other type makes this cast throw
            // InvalidCastException.
            EServerPrincipal principal = new EServerPrincipal((IEServerIdentity)identity);

            // The application ids are copied from configuration in their configured order, on
            // every call.
            string[] appIds = new string[EServerConfig.DefaultInstance.Applications.Count];
            for (int i=0;i < EServerConfig.DefaultInstance.Applications.Count;i++)
            {
                Minerex.Financial.EServer.Security.Configuration.Application app = EServerConfig.DefaultInstance.Applications[i];
                appIds[i] = app.Id;
            }

            principal.EServerApplications = appIds;

            return principal;
        }

        /// <summary>
        /// Provider Name
        /// </summary>
        public string ProviderName
        {
            get { return "EServer Authorization"; }
        }
        

    }
}
