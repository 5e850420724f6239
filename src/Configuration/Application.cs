using System.Configuration;


namespace Minerex.Financial.EServer.Security.Configuration
{
	/// <summary>
	/// Represents an Application collection element in configuration.
	/// </summary>
	public class Application : ConfigurationElement
	{
		/// <summary>
		/// Each configured application id is sent in entitlement requests by the authorization
		/// provider.
		/// </summary>
		[ConfigurationProperty("id")]
		public string Id
		{
			get { return (string) base["id"]; }
			set { base["id"] = value; }
		}
	}
}
