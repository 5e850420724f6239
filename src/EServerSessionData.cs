/*
 * Holds one user's session and organisation values read from an XML response, together with that
 * response document. CreateFromXml fills an instance: it builds a blank object through the private
 * constructor, copies the text of known child elements of the root into private fields, and stores
 * the document, after which every property is read-only. An absent element leaves its field null.
 * Empty returns one shared instance made by the same constructor, so all of its values are null.
 */
using System.Xml.XPath;
using System.Collections.Specialized;
using System.Xml;

namespace Minerex.Financial.EServer.Security
{
	/// <summary>
	/// Integration data for EServer.
	/// </summary>
	public class EServerSessionData
	{
        #region data

        #region fields

        /// <summary>
        /// Every field starts null and is assigned only in CreateFromXml, so null means the element
        /// was missing from the parsed response.
        /// </summary>
        private string _userId = null;
        private string _userGuid = null;
        private string _userGroupGuid = null;
        private string _userGroupName = null;
        private string _domainName = null;
        private string _domainGuid = null;
        private string _firmGuid = null;
        private string _firmCode = null;
        private string _firmName = null;
        private string _firmType = null;
        private string _currency = null;
        private string _userAuthorityLevel = null;
        private string _sessionTimeOut = null;
        /// <summary>
        /// Filled by CreateFromXml with the text of each Applications/Application element, in
        /// document order.
        /// </summary>
        private StringCollection _applications = null;
        private string _sessionId = null;
        /// <summary>
        /// The document given to CreateFromXml, kept by reference rather than copied, so later
        /// edits to that document show through Xml.
        /// </summary>
        private IXPathNavigable _xml = null;

        #endregion

        #region properties

        public string SessionId
        {
            get { return _sessionId; }
        }

        public string UserId
        {
            get { return _userId; }
        }

        /// <summary>
        /// Sent as the UserGUID in the entitlement, preferences and legacy request builders.
        /// </summary>
        public string UserGuid
        {
            get { return _userGuid; }
        }

        public string UserGroupGuid
        {
            get { return _userGroupGuid; }
        }

        public string FirmGuid
        {
            get { return _firmGuid; }
        }

        public string FirmName
        {
            get { return _firmName; }
        }

        public string UserGroupName
        {
            get { return _userGroupName; }
        }

        public string DomainName
        {
            get { return _domainName; }
        }

        public string DomainGuid
        {
            get { return _domainGuid; }
        }

        public string FirmCode
        {
            get { return _firmCode; }
        }

        public string FirmType
        {
            get { return _firmType; }
        }

        public string Currency
        {
            get { return _currency; }
        }

        public string UserAuthorityLevel
        {
            get { return _userAuthorityLevel; }
        }

        /// <summary>
        /// Raw element text; nothing here parses it into a number or checks its format.
        /// </summary>
        public string SessionTimeOut
        {
            get { return _sessionTimeOut; }
        }

        public StringCollection Applications
        {
            get { return _applications; }
        }

        public IXPathNavigable Xml
        {
            get { return _xml; }
        }


        #endregion
        
        #endregion

        
        #region SINGLETON
        private static EServerSessionData _empty;
        
        /// <summary>
        /// Returns singleton.
        /// </summary>
        public static EServerSessionData Empty
        {
            get
            {
                // Built on the first read and returned on every later read; no code assigns its
                // fields, so all its properties read null.
                if (_empty == null)
                {
                    _empty = new EServerSessionData();
                }
                return _empty;
            }
        }
        #endregion

        #region ctor

        /// <summary>
        /// Used by Empty singleton
        /// </summary>
        private EServerSessionData() { }

        #endregion


        /// <summary>
        /// Creates instance of EserverSessionData from an xml doc.
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        public static EServerSessionData CreateFromXml(XmlDocument xmlDoc)
        {
            // A null xmlDoc throws NullReferenceException at the first SelectSingleNode call
            // below; otherwise each block overwrites one field only when its element exists.
            EServerSessionData data = new EServerSessionData();

            // The path picks a SessionID child of the root element whatever the root is named, and
            // only the first one if repeated: for <Response><SessionID>abc</SessionID></Response>,
            // SessionId becomes "abc". Names match case-sensitively.
            XmlNode node = xmlDoc.SelectSingleNode("/*/SessionID");
            if (node != null)
            {
                // InnerText joins all descendant text, so any nested markup is flattened into one
                // string.
                data._sessionId = node.InnerText;
            }
            
            node = xmlDoc.SelectSingleNode("/*/UserID");
            if (node != null)
            {
                data._userId = node.InnerText;
            }

            node = xmlDoc.SelectSingleNode("/*/DomainGUID");
            if (node != null)
            {
                data._domainGuid = node.InnerText;
            }

            node = xmlDoc.SelectSingleNode("/*/UserGUID");
            if (node != null)
            {
                data._userGuid = node.InnerText;
            }

            node = xmlDoc.SelectSingleNode("/*/UserGroupGUID");
            if (node != null)
            {
                data._userGroupGuid = node.InnerText;
            }

            node = xmlDoc.SelectSingleNode("/*/UserGroupName");
            if (node != null)
            {
                data._userGroupName = node.InnerText;
            }

            node = xmlDoc.SelectSingleNode("/*/DomainName");
            if (node != null)
            {
                data._domainName = node.InnerText;
            }

            // Both DomainGUID and DomainGuid feed _domainGuid; this later read wins when both are
            // present.
            node = xmlDoc.SelectSingleNode("/*/DomainGuid");
            if (node != null)
            {
                data._domainGuid = node.InnerText;
            }

            node = xmlDoc.SelectSingleNode("/*/FirmGUID");
            if (node != null)
            {
                data._firmGuid = node.InnerText;
            }

            node = xmlDoc.SelectSingleNode("/*/FirmCode");
            if (node != null)
            {
                data._firmCode = node.InnerText;
            }

            node = xmlDoc.SelectSingleNode("/*/FirmName");
            if (node != null)
            {
                data._firmName = node.InnerText;
            }

            node = xmlDoc.SelectSingleNode("/*/FirmType");
            if (node != null)
            {
                data._firmType = node.InnerText;
            }

            node = xmlDoc.SelectSingleNode("/*/Currency");
            if (node != null)
            {
                data._currency = node.InnerText;
            }

            node = xmlDoc.SelectSingleNode("/*/UserAuthorityLevel");
            if (node != null)
            {
                data._userAuthorityLevel = node.InnerText;
            }

            node = xmlDoc.SelectSingleNode("/*/SessionTimeOut");
            if (node != null)
            {
                data._sessionTimeOut = node.InnerText;
            }

            // An Application element with no text still adds an empty string to the collection.
            XmlNodeList nodeList = xmlDoc.SelectNodes("/*/Applications/Application");
            if (nodeList != null)
            {
                data._applications = new StringCollection();

                foreach (XmlNode appNode in nodeList)
                {
                    data._applications.Add(appNode.InnerText);
                }
            }
            // Stored whatever subset of fields was found, so values without a field stay reachable
            // through Xml.
            data._xml = xmlDoc;

            return data;
        }
	}
}
