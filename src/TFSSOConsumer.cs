/*
 * Turns a single sign-on token, given as an XML string, into an EServerIdentity through
 * CreateIdentity. The token is parsed and converted to session data. The resulting identity
 * carries the session's user and firm plus the raw token.
 */
using System;
using System.Xml;
using Minerex.Financial.Framework.Security;

namespace Minerex.Financial.EServer.Security
{
	/// <summary>
	/// Authentication provider that creates E-Server identities from single sign-on tokens.
	/// </summary>
	public class TFSSOConsumer : IAuthenticationProvider
	{
		/// <summary>
		/// Also used as the identity's AuthenticationType.
		/// </summary>
		public string ProviderName {get { return "Eserver TFSSO Consumer"; }} 

		public ITFIdentity Login(string userName, string password)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public bool Validate(ITFIdentity identity)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public bool Validate(string token)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public ITFIdentity CreateIdentity(string token)
		{
			XmlDocument tokenDoc = new XmlDocument();
			// With no resolver, external resources referenced by the token are not fetched;
			// malformed XML makes Load throw XmlException.
			tokenDoc.XmlResolver = null;
			tokenDoc.Load(new System.IO.StringReader(token));
			
			EServerSessionData sessionData = EServerSessionData.CreateFromXml(tokenDoc);
			EServerIdentity identity = new EServerIdentity(sessionData);
			identity.AuthenticationType = ProviderName;
			identity.DisplayName = sessionData.UserId;
			identity.FirmId = sessionData.FirmCode;
			// Stores the original token string unchanged on the identity.
			identity.Token = token;
			
			return identity;
		}

		public TimeSpan GetTtl(ITFIdentity identity)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void Logout(ITFIdentity identity)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void Logout(string token)
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
