using System;
using System.Security.Principal;
using System.Xml;

using Minerex.Financial.Framework.Security;
using Minerex.Financial.Dsws.Security;

namespace Minerex.Financial.EServer.Security
{
    /// <summary>
    /// Decorates another IAuthenticationProvider.
    /// </summary>
    /// <typeparam name="TSubIdProvider"></typeparam>
    public class EServerAuthenticationProvider<TSubIdProvider> :
        AuthenticationProviderDecorator<TSubIdProvider>
        where TSubIdProvider : IAuthenticationProvider, new()
    {
        /// <summary>
        /// Name of this provider.
        /// </summary>
        private const string PROVIDER_NAME = "EServer Provider";

        /// <summary>
        /// Name of this provider.
        /// </summary>
        public override string ProviderName
        {
            get { return PROVIDER_NAME; }
        }

        /// <summary>
        /// Decorates ITFIdentity, adding EServer specific data.
        /// </summary>
        /// <param name="source">TFIdentity whose SubId is used for gathering the session data.</param>
        /// <returns>Decorated IEServerIdentity object.</returns>
        protected override TFIdentityDecorator CreateIdentity(ITFIdentity source)
        {
            EServerSessionData data = null;
            // Without a SubId no server calls are made, and the identity carries null session
            // data.
            if (String.IsNullOrEmpty(source.SubId))
            {
                return new EServerIdentity(null);
            }
            
            // The user is validated first, then the resulting session data is stored on the server
            // before the identity is returned. Each sign-in therefore makes two server round
            // trips.
            XmlDocument resultDoc = EServerUtil.GetUserBySubId(source.SubId);
            data = EServerSessionData.CreateFromXml(resultDoc);

            EServerUtil.SetEServerSessionData(data);
            return new EServerIdentity(data);
        }
    }

    /// <summary>
    /// Common case for authenticating eServer identities with the DSWS back end.
    /// </summary>
    public class EServerAuthenticationProvider : EServerAuthenticationProvider<DswsAuthenticationProvider>
    {
    }
}
