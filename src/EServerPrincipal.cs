using System;
using System.Security.Principal;
using System.Xml;
using Minerex.Financial.Framework.Security;

namespace Minerex.Financial.EServer.Security
{
	/// <summary>
	/// Custom implementation of IPrincipal based on an eServer implementation.
	/// </summary>
	public class EServerPrincipal : TFPrincipal, IEServerPrincipal
	{
        private XmlDocument _entitlementsXML;
        private IEServerIdentity _identity;
        private string[] _applicationIds;

        /// <summary>
        /// Ctor to create the Principal.
        /// </summary>
        /// <param name="identity">This principal's Identity.</param>
        public EServerPrincipal(IEServerIdentity identity) : base(identity)
        {
            if (identity == null)
            {
                throw new ArgumentNullException("identity");
            }

            _identity = identity;
        }


        /// <summary>
        /// Identity of this principal (more specific type).
        /// </summary>
        public new IEServerIdentity Identity
        {
            get { return _identity; }
        }

        /// <summary>
        /// Determines whether the authenticated user belongs to a specific role.
        /// </summary>
        /// <param name="role">role is the name of the role for which to check membership.</param>
        /// <returns>True if the current principal is a member of the specified role; otherwise, false.</returns>
        public override bool  IsInRole(string role)
        {
            // Entitlements are fetched from the server on the first role check only. After that
            // the cached document is reused for the life of this principal.
            LoadRoles();
                        
            // The role must be "ApplicationId/EntitlementGroup", for example "app1/Admin".
            // Anything that does not split into exactly two parts throws.
            string[] roleParams = role.Split('/');

            if (roleParams == null || roleParams.Length != 2)
            {
                throw new ArgumentException(@"For EServerPrincipal, role must be formated like Application Id/Entitlement Group");
            }

            return EServerUtil.IsEntitled(_entitlementsXML, roleParams[1], roleParams[0]);

        }
        /// <summary>
        /// Loads the entitlements for the configured applications, if not loaded yet.
        /// </summary>
        private void LoadRoles()
        {
            // Only if we haven't already done this
            if (_entitlementsXML == null)
            {
                // EServerApplications must be set before the first role check, because it is
                // passed straight into the entitlements request.
                _entitlementsXML = EServerUtil.GetEntitlements(this.Identity.EServerSessionData, this.EServerApplications);
            }
        }

        /// <summary>
        /// Application Ids to use when retrieving the entitlements.
        /// </summary>
        public string[] EServerApplications
        {
            get { return _applicationIds; }
            set { _applicationIds = value; }
        }
    }
}
