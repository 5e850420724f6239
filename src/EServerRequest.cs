using System;
using System.Text;
using System.Security;
using System.Security.Principal;
using Minerex.Financial.Framework.Security;

namespace Minerex.Financial.EServer.Security
{
	/// <summary>
	/// Requests used for the EServer integration.
	/// </summary>
	public class EServerRequest
	{
		/// <summary>
		/// The Environment's request.
		/// </summary>
		/// <param name="userGuid"></param>
		/// <returns></returns>
		public static string GetUserProfileRequest(string userGuid)
		{
			StringBuilder request = new StringBuilder();
			request.Append(@"<Request type=""es:ESGetUserProfile"" xmlns=""http://xml.vendor.example/ns/tf"">");
			request.Append("<UserGUID>");
			// Values are passed through SecurityElement.Escape so that characters such as < and &
			// cannot break the XML request.
			request.Append(SecurityElement.Escape(userGuid));
			request.Append("</UserGUID>");
			request.Append("</Request>");

			return request.ToString();
		}

		/// <summary>
		/// The Environment's request.
		/// </summary>
		/// <param name="subid"></param>
		/// <returns></returns>
		public static string GetUserBySubIdRequest(string subid)
		{
            return string.Format(
                @"<?xml version=""1.0"" encoding=""UTF-8""?>
            <Request type=""es:ESValidateUser"" xmlns=""http://xml.vendor.example/ns/tf"">      
                <Version>3.0</Version>
                <EchoRequest>false</EchoRequest>
                <ApplicationID>athena</ApplicationID>
                <UserID>{0}</UserID>
            </Request>", SecurityElement.Escape(subid));
		}

		/// <summary>
		/// The Environment's request.
		/// </summary>
		/// <param name="eServerSessionData"></param>
		/// <returns></returns>
		public static string GetPreferencesRequest(EServerSessionData eServerSessionData, string application)
		{
			StringBuilder request = new StringBuilder(@"<?xml version=""1.0"" encoding=""UTF-8""?>");

			request.Append(@"<Request type=""es:ESGetPreferences"" xmlns=""http://xml.vendor.example/ns/tf"">");
			request.Append(@"<EchoRequest>true</EchoRequest>");
			// Both GUIDs come from the session data, so it must already have been loaded from a
			// user response.
			request.Append("<UserGroupGUID>").Append(SecurityElement.Escape(eServerSessionData.UserGroupGuid)).Append("</UserGroupGUID>");
			request.Append("<UserGUID>").Append(SecurityElement.Escape(eServerSessionData.UserGuid)).Append("</UserGUID>");
			request.Append("<Application>");
			request.Append(SecurityElement.Escape(application));
			request.Append("</Application>");
			request.Append("</Request>");

            return request.ToString();
		}

		/// <summary>
		/// GetLegacyRequest.
		/// </summary>
		/// <param name="eServerSessionData">session data.</param>
		/// <param name="legacyApplicationCode">application code.</param>
		/// <returns></returns>
		public static string GetLegacyRequest(EServerSessionData eServerSessionData,
			string legacyApplicationCode)
		{
			return GetLegacyRequest(eServerSessionData.UserGuid,legacyApplicationCode);
		}

		/// <summary>
		/// GetLegacyRequest.
		/// </summary>
        /// <param name="userGuid">userid.</param>
		/// <param name="legacyApplicationCode">application code.</param>
		/// <returns></returns>
		public static string GetLegacyRequest(string userGuid, string legacyApplicationCode)
		{
			StringBuilder request = new StringBuilder(@"<?xml version=""1.0"" encoding=""UTF-8""?>");
			request.Append(@"<Request type=""es:ESGetUserLegacy"" xmlns=""http://xml.vendor.example/ns/tf"">");
			request.Append("<UserGUID>");
			request.Append(SecurityElement.Escape(userGuid));
			request.Append("</UserGUID>");
			request.Append("<Application>");
			request.Append(SecurityElement.Escape(legacyApplicationCode));
			request.Append("</Application>");
			request.Append("</Request>");

			return request.ToString();
		}

        /// <summary>Gets the PT Codes request XML.</summary>
        /// <param name="sessionValuesOnly"></param>
        /// <param name="userGroupGuid"></param>
        /// <returns></returns>
        public static string GetProjectTrackingCodesRequest(string userGroupGuid, bool sessionValuesOnly)
        {
            StringBuilder ptCodeRequest = new StringBuilder(XMLConstants.XML_HEADER);
            ptCodeRequest.Append(XMLConstants.REQUEST_START_TAG_WITH_ATTRIBUTE);
            ptCodeRequest.Append(XMLConstants.PROJECT_TRACKING_CODES_REQUEST_TYPE);
            ptCodeRequest.Append(XMLConstants.XML_NAMESPACE_DEFINITION);
            // The user group GUID is written inside a SessionID element, not a UserGroupGUID
            // element.
            ptCodeRequest.Append(XMLConstants.SESSION_ID_START_TAG);
            ptCodeRequest.Append(SecurityElement.Escape(userGroupGuid));
            ptCodeRequest.Append(XMLConstants.SESSION_ID_END_TAG);
            ptCodeRequest.Append(XMLConstants.SESSION_VALUES_ONLY_START_TAG +
                (sessionValuesOnly ? XMLConstants.TRUE_VALUE : XMLConstants.FALSE_VALUE)
                + XMLConstants.SESSION_VALUES_ONLY_END_TAG);
            ptCodeRequest.Append(XMLConstants.REQUEST_END_TAG);

            return ptCodeRequest.ToString();
        }

        /// <summary>Gets the PT Details request XML.</summary>
        /// <param name="maskFlag"></param>
        /// <param name="valueFlag"></param>
        /// <returns></returns>
        public static string GetProjectTrackingDetailsRequest(string userGroupGuid, bool maskFlag, bool valueFlag)
        {          
            StringBuilder ptDetailRequest = new StringBuilder(XMLConstants.XML_HEADER);
            ptDetailRequest.Append(XMLConstants.REQUEST_START_TAG_WITH_ATTRIBUTE);
            ptDetailRequest.Append(XMLConstants.PROJECT_TRACKING_DETAILS_REQUEST_TYPE);
            ptDetailRequest.Append(XMLConstants.XML_NAMESPACE_DEFINITION);
            ptDetailRequest.Append(XMLConstants.USER_GROUP_GUID_START_TAG);
            ptDetailRequest.Append(SecurityElement.Escape(userGroupGuid));
            ptDetailRequest.Append(XMLConstants.USER_GROUP_GUID_END_TAG);
            ptDetailRequest.Append(XMLConstants.MASK_START_TAG + 
                (maskFlag ? XMLConstants.TRUE_VALUE : XMLConstants.FALSE_VALUE)
                + XMLConstants.MASK_END_TAG);
            ptDetailRequest.Append(XMLConstants.VALUE_START_TAG + 
                (valueFlag ? XMLConstants.TRUE_VALUE : XMLConstants.FALSE_VALUE)
                + XMLConstants.VALUE_END_TAG);
            ptDetailRequest.Append(XMLConstants.REQUEST_END_TAG);

            return ptDetailRequest.ToString();
        }

		/// <summary>Gets the PT Validation XML</summary>
		/// <param name="ptNumbers"></param>
		/// <param name="ptValues"></param>
		/// <returns></returns>
		public static string GetValidatePTCodesRequest(string userGroupGuid, string[] ptNumbers, string[] ptValues)
		{
            StringBuilder ptDetailRequest = new StringBuilder(XMLConstants.XML_HEADER);
            ptDetailRequest.Append(XMLConstants.REQUEST_START_TAG_WITH_ATTRIBUTE);
            ptDetailRequest.Append(XMLConstants.VALIDATE_PROJECT_TRACKING_CODES_REQUEST_TYPE);
            ptDetailRequest.Append(XMLConstants.XML_NAMESPACE_DEFINITION);
            ptDetailRequest.Append(XMLConstants.USER_GROUP_GUID_START_TAG);
            ptDetailRequest.Append(SecurityElement.Escape(userGroupGuid));
            ptDetailRequest.Append(XMLConstants.USER_GROUP_GUID_END_TAG);
            ptDetailRequest.Append(XMLConstants.PROJECT_TRACKING_START_TAG);
            // ptValues is indexed in step with ptNumbers, so it must be at least as long.
            // Otherwise the loop throws IndexOutOfRangeException.
            for (int i = 0; i < ptNumbers.Length; i++)
            {
                ptDetailRequest.Append(XMLConstants.PT_START_TAG_WITH_NUM_ATTRIBUTE + 
                    SecurityElement.Escape(ptNumbers[i]) + 
                    XMLConstants.CLOSE_PT_START_TAG +
                    SecurityElement.Escape(ptValues[i])+
                    XMLConstants.PT_END_TAG);
            }
            ptDetailRequest.Append(XMLConstants.PROJECT_TRACKING_END_TAG);
            ptDetailRequest.Append(XMLConstants.REQUEST_END_TAG);

            return ptDetailRequest.ToString();
		}

		/// <summary>
		/// Returns User Entitlements request xml as a string
		/// </summary>
		/// <param name="userTypes">The Type of GUID to be sent(i.e. User, UserGroup, or Firm)</param>
        /// <param name="guid">The user, firm or usergroup guid (depends on type)</param>
		/// <param name="applicationIds">String Array containing the ApplicationID(s) for which we 
		/// are request for entitlements</param>
		public static string GetEntitlementsRequest(UserType[] userTypes, string guid,
			string[] applicationIds)
		{
            StringBuilder entitlementsRequest = new StringBuilder(XMLConstants.XML_HEADER);
            entitlementsRequest.Append(XMLConstants.REQUEST_START_TAG_WITH_ATTRIBUTE);
            entitlementsRequest.Append(XMLConstants.ENTITLEMENT_REQUEST_TYPE);
            entitlementsRequest.Append(XMLConstants.XML_NAMESPACE_DEFINITION);
			
            // One GUID element is written for each user type, all with the same guid value. A
            // repeated type produces repeated elements.
            foreach (UserType userType in userTypes)
			{
				//Build XML string based on passed user type
				switch(userType)
				{
                    case UserType.User:
                        entitlementsRequest.Append(XMLConstants.USER_GUID_START_TAG);
                        entitlementsRequest.Append(SecurityElement.Escape(guid));
                        entitlementsRequest.Append(XMLConstants.USER_GUID_END_TAG);
						break;
                    case UserType.UserGroup:
                        entitlementsRequest.Append(XMLConstants.USER_GROUP_GUID_START_TAG);
                        entitlementsRequest.Append(SecurityElement.Escape(guid));
                        entitlementsRequest.Append(XMLConstants.USER_GROUP_GUID_END_TAG);
						break;
                    case UserType.Firm:
                        entitlementsRequest.Append(XMLConstants.FIRM_GUID_START_TAG);
                        entitlementsRequest.Append(SecurityElement.Escape(guid));
                        entitlementsRequest.Append(XMLConstants.FIRM_GUID_END_TAG);
						break;
				}
			}
			// Add the applications to the request, if any vere specified.
            entitlementsRequest.Append(XMLConstants.APPLICATIONS_START_TAG);
			for (int i=0; i < applicationIds.Length; i++)
			{
                entitlementsRequest.Append(XMLConstants.APPLICATION_START_TAG);
                entitlementsRequest.Append(SecurityElement.Escape(applicationIds[i]));
                entitlementsRequest.Append(XMLConstants.APPLICATION_END_TAG);
			}
            entitlementsRequest.Append(XMLConstants.APPLICATIONS_END_TAG);
            entitlementsRequest.Append(XMLConstants.REQUEST_END_TAG);

            return entitlementsRequest.ToString();
		}

        /// <summary>
        /// Builds the request to get entitlements from a eServerSessionData and ApplicationID
        /// </summary>
        /// <param name="eServerSessionData">Server session data containing the guid(s) to be searched and/or the application(s)
        /// for which to retrieve the entitlements</param>
        /// <param name="applicationIds">String Array containing the ApplicationID(s) for which we 
        /// are request for entitlements</param>
        public static string GetEntitlementsRequest(EServerSessionData eServerSessionData,
            string[] applicationIds)
        {

            StringBuilder request = new StringBuilder(@"<?xml version=""1.0"" encoding=""UTF-8""?>");

            request.Append(@"<Request type=""es:ESGetEntitlements"" xmlns=""http://xml.vendor.example/ns/tf"">");

            request.Append("<UserGUID>");
            request.Append(SecurityElement.Escape(eServerSessionData.UserGuid));
            request.Append("</UserGUID>");

            // Add the applications to the request, if any vere specified.
            request.Append("<Applications>");
            
            for (int i=0; i < applicationIds.Length; i++)
            {
                request.Append("<Application>");
                request.Append(SecurityElement.Escape(applicationIds[i]));
                request.Append("</Application>");
            }

            request.Append("</Applications>");

            request.Append("</Request>");

            return request.ToString();

        }

        /// <summary>
        /// Builds the request to get entitlements from a eServerSessionData and a single ApplicationID 
        /// </summary>
        /// <param name="eServerSessionData">Server session data containing the guid(s) to be searched and/or the application(s)
        /// for which to retrieve the entitlements</param>
        /// <param name="applicationId">The single applicationId for which we are requesting the entitlements</param>
        /// <param name="entitlementGroups">The entitlement groups to request</param>
        public static string GetEntitlementsRequest(EServerSessionData eServerSessionData,
            string applicationId,string[] entitlementGroups)
        {

            StringBuilder request = new StringBuilder(@"<?xml version=""1.0"" encoding=""UTF-8""?>");

            request.Append(@"<Request type=""es:ESGetEntitlements"" xmlns=""http://xml.vendor.example/ns/tf"">");

            request.Append("<UserGUID>");
            request.Append(SecurityElement.Escape(eServerSessionData.UserGuid));
            request.Append("</UserGUID>");

            //Add the applications to the request, if any vere specified.
            request.Append("<Applications>");
            
                // Exactly one application is sent, wrapped in the same Applications element that
                // the multi-application overload uses.
                request.Append("<Application>");
                request.Append(SecurityElement.Escape(applicationId));
                request.Append("</Application>");
           

            request.Append("</Applications>");
           
            // Add the entitlement groups to the request, if any vere specified
            request.Append("<EntitlementGroups>");
            for(int i = 0; i < entitlementGroups.Length;i++)
            {
                request.Append("<EntitlementGroup>");
                request.Append(SecurityElement.Escape(entitlementGroups[i]));
                request.Append("</EntitlementGroup>");
            }
            request.Append("</EntitlementGroups>");
            
            request.Append("</Request>");

            return request.ToString();

        }


	}
}
