using System;
using System.Security;
using System.Text.RegularExpressions;
using System.Xml;
using System.Text;



namespace Minerex.Financial.EServer.Security
{
    /// <summary>
    /// Utility class for EServer.
    /// </summary>
    public class EServerUtil
    {
        /// <summary>
        /// Retrieves the email address of a user given a UserGUID using ES's GetUserProfile
        /// </summary>
        /// <param name="userGuid">UserGuid of user to get the email address for</param>
        /// <returns>The email address for this user</returns>
        public static string GetEmailAddress(string userGuid)
        {
            string request = EServerRequest.GetUserProfileRequest(userGuid);

            XmlDocument response = EServerRequestExecution.GetResponseFromEServer(request);

            // This assumes the response root is Response and has a UserEmailAddress child. If that
            // node is absent, this throws NullReferenceException.
            return response.SelectSingleNode(@"/Response/UserEmailAddress").InnerText;
        }

		/// <summary>
		/// Retrieves the eserver user xml.
		/// </summary>
		/// <param name="subId">The ES UserId</param>
		/// <returns>The user xml from es.</returns>
		public static XmlDocument GetUserBySubId(string subId)
		{
            return EServerRequestExecution.GetResponseFromEServer(
                EServerRequest.GetUserBySubIdRequest(subId));
		}

        /// <summary>
        /// Creates the Legacy header from the user data retrieved for the passed sub id
        /// </summary>
        /// <param name="subid">The ES UserId used to retrieve the user data.</param>
        /// <returns>Returns the constructed Legacy header.</returns>
        public static string CreateLegacyHeader(string subid)
        {
            XmlDocument response = GetUserBySubId(subid);
			
            // The inner XML of the validation response is placed into the User element before
            // AuthData. The SubId is escaped, but the server's XML is inserted unchanged.
            return string.Format(@"<User>{1}<AuthData><Origin>TA</Origin><Method>ConcordedID</Method><Credentials><Credential name=""ConcordUID"">{0}</Credential><Credential name=""ConcordAppID"">athena</Credential></Credentials></AuthData></User>", SecurityElement.Escape(subid), response.DocumentElement.InnerXml);
        }

        /// <summary>
        /// This builds an XPath string literal that can hold any mix of quotes. For example, a'b"c
        /// becomes concat('a',"'",'b"c').
        /// </summary>
        private static string XPathLiteral(string value)
        {
            if (value == null) value = string.Empty;
            if (value.IndexOf('\'') < 0) return "'" + value + "'";
            if (value.IndexOf('"') < 0) return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// Gets the Legacy credentials from EServer and returns them as Legacy Credentail object
        /// </summary>
        /// <param name="eServerSessionData">Session data used to create the request.</param>
        /// <param name="legacyApplicationCode">The legacy application code.</param>
        /// <returns>Returns the <see cref="LegacyCredential">LegacyCredential</see> type.</returns>
        public static LegacyCredential GetLegacyCredential(EServerSessionData eServerSessionData,
            string legacyApplicationCode)
        {
            //Request credentials
            string request = EServerRequest.GetLegacyRequest(eServerSessionData, legacyApplicationCode);
            XmlDocument response = EServerRequestExecution.GetResponseFromEServer(request);

            //Parse the response for the legacy credentials
            string fullXPath = @"/Response/Applications/Application[@name=" + XPathLiteral(legacyApplicationCode) + "]";
            // The application code is quoted with XPathLiteral, so quotes in it cannot alter the
            // query.
            XmlNode node = response.SelectSingleNode(fullXPath);

            // A missing application entry is reported as an access failure, not as a null result.
            if (node == null)
            {
                throw new System.UnauthorizedAccessException(@"Can't find legacy account info for applicationId = '" + legacyApplicationCode + "'.");
            }
            
            return new LegacyCredential(node);
        }

        /// <summary>
        /// Sets eServerSessionData in eserver.
        /// </summary>
        /// <param name="eServerSessionData">EserverSessionData to be set.</param>
        public static void SetEServerSessionData(EServerSessionData eServerSessionData)
        {
            string request = GetEServerSetSessionDataRequest(eServerSessionData);
            EServerRequestExecution.GetResponseFromEServer(request);
        }

        private static string GetEServerSetSessionDataRequest(EServerSessionData eServerSessionData)
        {
            StringBuilder appCollection = new StringBuilder();
            if (eServerSessionData.Applications != null && eServerSessionData.Applications.Count > 0)
            {
                foreach (string application in eServerSessionData.Applications)
                {
                    appCollection.Append(string.Format(@"<Application>{0}</Application>", SecurityElement.Escape(application)));
                }
            }

            // This needs an active HttpContext, so it throws when called outside an ASP.NET
            // request.
            string ip = System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
            // Carriage returns, newlines and tabs are removed so that the template collapses into
            // a single line, and the leading spaces are trimmed so that the XML declaration comes
            // first. Spaces between attributes remain.
            string request = Regex.Replace(
                        @"
            <?xml version=""1.0"" encoding=""UTF-8""?>
            <Request type=""es:ESSetSessionData"">
	            <SessionData><![CDATA[
		            <User>
			            <SessionID>{0}</SessionID>
			            <IP>{1}</IP>
			            <Timeouts>
				            <Idle>{2}</Idle>
				            <Session>{3}</Session>
			            </Timeouts>
			            <UserGUID>{4}</UserGUID>
			            <UserID>{5}</UserID>
			            <UserGroupGUID>{6}</UserGroupGUID>
			            <UserGroupName>{7}</UserGroupName>
			            <DomainGUID>{8}</DomainGUID>
			            <DomainName>{9}</DomainName>
			            <FirmGUID>{10}</FirmGUID>
			            <FirmCode>{11}</FirmCode>
			            <FirmType>{12}</FirmType>
			            <FirmName>{13}</FirmName>
			            <Currency>{14}</Currency>
			            <UserAuthorityLevel>{15}</UserAuthorityLevel>
			            <Applications>{16}</Applications>
			            <AD>
				            <O>TA</O>
				            <M>1</M>
			            </AD>
			            <ProjectTracking status=""SUCCESS""/>
            		</User>
	            ]]></SessionData>
	            <SessionID>{0}</SessionID>
	            <Namespace>TFSSO</Namespace>
            </Request>"
                        , "\\r|\\n|\\t", string.Empty).Trim();
            // The Idle slot takes the current local time string, while the Session slot takes the
            // session timeout.
            return string.Format(request,
                SecurityElement.Escape(eServerSessionData.SessionId),
                SecurityElement.Escape(ip),
                DateTime.Now.ToString(),
                SecurityElement.Escape(eServerSessionData.SessionTimeOut),
                SecurityElement.Escape(eServerSessionData.UserGuid),
                SecurityElement.Escape(eServerSessionData.UserId),
                SecurityElement.Escape(eServerSessionData.UserGroupGuid),
                SecurityElement.Escape(eServerSessionData.UserGroupName),
                SecurityElement.Escape(eServerSessionData.DomainGuid),
                SecurityElement.Escape(eServerSessionData.DomainName),
                SecurityElement.Escape(eServerSessionData.FirmGuid),
                SecurityElement.Escape(eServerSessionData.FirmCode),
                SecurityElement.Escape(eServerSessionData.FirmType),
                SecurityElement.Escape(eServerSessionData.FirmName),
                SecurityElement.Escape(eServerSessionData.Currency),
                SecurityElement.Escape(eServerSessionData.UserAuthorityLevel),
                appCollection.ToString());
        }


        /// <summary>
		/// Builds and executes the request to validate the project tracking codes
		/// </summary>
		/// <param name="userGroupGuid">Guid for the user group</param>
		/// <param name="ptNumbers">Pt numbers for validation</param>
		/// <param name="ptValues">Pt values corresponding to the pt numbers for validation</param>
		/// <returns>XmlDocument</returns>
		public static XmlDocument ValidatePTCodes(string userGroupGuid, string[] ptNumbers, string[] ptValues)
		{
			string ptCodeValidationRequest = EServerRequest.GetValidatePTCodesRequest(
				userGroupGuid, ptNumbers, ptValues);
			XmlDocument response = EServerRequestExecution.GetResponseFromEServer(ptCodeValidationRequest);
			
			return response;
		}


		/// <summary>Gets the project tracking code for a user group</summary>
		/// <param name="userGroupGuid"></param>
		/// <param name="sessionValuesOnly"></param>
		/// <returns></returns>
		public static XmlDocument GetProjectTrackingCodes(string userGroupGuid, bool sessionValuesOnly)
		{
			string ptCodeRequestXml = EServerRequest.GetProjectTrackingCodesRequest(userGroupGuid, sessionValuesOnly);
			XmlDocument response = EServerRequestExecution.GetResponseFromEServer(ptCodeRequestXml);
			
			return response;
		}


		/// <summary>Gets the details for pt codes for a user group</summary>
		/// <param name="userGroupGuid"></param>
		/// <param name="maskFlag"></param>
		/// <param name="valueFlag"></param>
		/// <returns></returns>
		public static XmlDocument GetProjectTrackingDetailsRequest(string userGroupGuid, 
			bool maskFlag, bool valueFlag)
		{
			string ptDetailsRequestXml = EServerRequest.GetProjectTrackingDetailsRequest(
				userGroupGuid, maskFlag, valueFlag);
			XmlDocument response = EServerRequestExecution.GetResponseFromEServer(ptDetailsRequestXml);
			
			return response;
		}
	
        /// <summary>
        /// Issues a query to eserver to get the user entitlements
        /// </summary>
        /// <param name="userType">What GUID type it is (User, UserGroup, or Firm)</param>
        /// <param name="guid">Guid to extract entitlements for</param>
        /// <param name="applicationIds">string array containing the Applications to extract
        /// entitlements for</param>
        /// <returns>Entitlement retrieval request response as an XmlDocument</returns>
        public static XmlDocument GetEntitlements(UserType[] userType, string guid,
            string[] applicationIds)
        {
            string entitlementsRequest = EServerRequest.GetEntitlementsRequest(userType, guid,
                applicationIds);
            XmlDocument response = EServerRequestExecution.GetResponseFromEServer(entitlementsRequest);

            return response;
        }

        /// <summary>
        /// Queries eserver for all entitlements on those guids from EServerSessionData
        /// </summary>
        /// <param name="eServerSessionData">The eServerSessionData containing the Guids to be searched</param>
        /// <param name="applicationIds">The applications for which to get the entitlements</param>
        /// <returns></returns>
        public static XmlDocument GetEntitlements(EServerSessionData eServerSessionData,
            string[] applicationIds)
        {
            string entitlementsRequest = EServerRequest.GetEntitlementsRequest(
                eServerSessionData, applicationIds);
            XmlDocument response = EServerRequestExecution.GetResponseFromEServer(entitlementsRequest);

            return response;
        }

        /// <summary>
        /// Queries eserver for all entitlements on those guids from EServerSessionData
        /// </summary>
        /// <param name="eServerSessionData">The eServerSessionData containing the Guids to be searched</param>
        /// <param name="applicationId">The application for which to get the entitlements</param>
        /// <returns></returns>
        public static XmlDocument GetEntitlements(EServerSessionData eServerSessionData,
            string applicationId,string[] entitlementGroups)
        {
            string entitlementsRequest = EServerRequest.GetEntitlementsRequest(
                eServerSessionData, applicationId, entitlementGroups);
            XmlDocument response = EServerRequestExecution.GetResponseFromEServer(entitlementsRequest);

            return response;
        }

        /// <summary>
        /// Determines if user is entitled to the entitlement for the applicationID
        /// by checking the entitlements XML
        /// </summary>
        /// <param name="entitlementsResponseDoc">XmlDocument of the entitlements</param>
        /// <param name="entitlement">The entitlement(role) to be checked</param>
        /// <param name="applicationId">the application to check</param>
        /// <returns>True if user is entitled to the entitlement for the applicationID; false otherwise</returns>
        public static bool IsEntitled(XmlDocument entitlementsResponseDoc, string entitlement,
            string applicationId)
        {
            //Set path to entitlement            
            string fullXPath = @"/Response/UserEntitlement/EntitlementSets/EntitlementSet[@name="
                + XPathLiteral(applicationId) + "]/EntitlementGroups/EntitlementGroup[@name=" + XPathLiteral(entitlement) + "]";

            //Do the xpath select			
            XmlNodeList resultList = entitlementsResponseDoc.SelectNodes(fullXPath);

            //Check to see if we have any results; if not, result is false
            if (resultList.Count > 0)
            {
                return true;

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Get the entitlement string 
        /// </summary>
        /// <param name="entitlementsResponseDoc"></param>
        /// <returns></returns>
        public string GetEntitlementKey(XmlDocument entitlementsResponseDoc,
            string applicationID)
        {
            //Set path to entitlement            
            string fullXPath = @"/Response/UserEntitlement/EntitlementSets/EntitlementSet[@name="
                + XPathLiteral(applicationID) + "]/EntitlementGroups/EntitlementGroup/@name";


            // Add all the entitlement groups to an xml node list
            XmlNodeList entitlementsList = entitlementsResponseDoc.SelectNodes(fullXPath);
            StringBuilder entitlementString = new StringBuilder();

            // If any entitlement nodes were returned, add there values to a string
            if (entitlementsList != null)
            {
                foreach (XmlNode node in entitlementsList)
                {
                    // Group names are joined with no separator. For example, A and BC give "ABC",
                    // the same key as AB and C.
                    entitlementString.Append(node.Value);
                }
                // Finding no groups gives null, never an empty string.
                if (entitlementString.Length <= 0)
                {
                    return null;
                }
                else
                {
                    return entitlementString.ToString();
                }
            }
            else
            {
                return null;
            }
        }

    }
}
