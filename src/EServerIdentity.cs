/*
 * Wraps a signed-in user's E-Server session data and answers project tracking questions about it.
 * RequiresProjectTrackingCodes probes the session's user group once and caches the answer.
 * HasProjectTrackingCodes checks the current request's cookie on each call. Entitlement sets are
 * stored as given and start null.
 */
using System;
using System.Security.Principal;
using System.Web;
using System.Collections.Specialized;

using Minerex.Financial.Framework.Security;
using Minerex.Financial.Framework.Security.CoreInterfaces;
namespace Minerex.Financial.EServer.Security
{
	/// <summary>
	/// The EServerIdentity is an implementation of ProjectTrackingIdentity that contains EServer specific information and those needed for Project Traking.
	/// </summary>
	public class EServerIdentity : TFIdentityDecorator, IEServerIdentity 
	{
		private EServerSessionData _eServerSessionData = null;
		private StringCollection _entitlementSets = null;
		/// <summary>
		/// Null means not yet computed; the first read of RequiresProjectTrackingCodes sets it.
		/// </summary>
		private bool?	_requiresProjectTrackingCodes = null;

		public EServerIdentity(EServerSessionData eServerSessionData)
		{
			_eServerSessionData = eServerSessionData;
		}

		#region IProjectTrackingIdentity Members

		public bool RequiresProjectTrackingCodes 
		{
			get
			{
				if ( _requiresProjectTrackingCodes == null )
				{
					// Starts as true; any exception from the call below turns it to false, and the
					// result is kept for later reads.
					_requiresProjectTrackingCodes = true;
					// use an error in projet tracking pulldown to determine whether to ask for
					// it.
					try
					{
						EServerUtil.GetProjectTrackingDetailsRequest(this._eServerSessionData.UserGroupGuid, true, true);
					}
					catch (System.Exception)
					{
						_requiresProjectTrackingCodes = false;
					}
				}
				return _requiresProjectTrackingCodes.Value;
			}
		}

		public bool HasProjectTrackingCodes
		{
			get
			{
				// Not cached: the cookie is looked up on every read, so HttpContext.Current must
				// be non-null.
				return (HttpContext.Current.Request.Cookies["TF_IBPT"] != null);
			}
		}

		#endregion


		#region IEServerIdentity Members

		public EServerSessionData EServerSessionData 
		{
			get
			{
				return this._eServerSessionData;
			}
			set
			{
				this._eServerSessionData = value;
			}
		}

		public StringCollection EntitlementSets
		{
			get
			{
				return this._entitlementSets;
			}
			set
			{
				this._entitlementSets = value;
			}
		}
		#endregion
		
	}
}
