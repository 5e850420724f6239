/*
 * Reads login, password and extra-info text from a response node and exposes each as the part
 * before its first '|'.
 */
using System;
using System.Xml;

namespace Minerex.Financial.EServer.Security
{
	/// <summary>
	/// Legacy application credential read from a server response node.
	/// </summary>
	public class LegacyCredential 
	{
        private string _login;
		public string Login
		{
			// Split keeps the text before the first '|': "abc|x" gives "abc"; text without '|' is
			// returned whole.
			get { return _login.Split(new char[]{'|'})[0]; }
		}

        private string _password;
		public string Password
		{
			get { return _password.Split(new char[]{'|'})[0]; }
		}

        private string _remarks;
		public string Remarks
		{
			get { return _remarks.Split(new char[]{'|'})[0]; }
		}

        private bool _isValid;
        
        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }

		public LegacyCredential(XmlNode node)
		{
			// Login, Password and ExtraInfo children are required; a missing one makes InnerText
			// throw NullReferenceException.
			_login = node.SelectSingleNode("Login").InnerText;
			_password = node.SelectSingleNode("Password").InnerText;
			_remarks = node.SelectSingleNode("ExtraInfo").InnerText;
		}

	}
}
