/*
 * Configuration element for one server, holding a url attribute and a timeout attribute that reads
 * as 5000 when omitted.
 */
using System.Configuration;


namespace Minerex.Financial.EServer.Security.Configuration
{
	public class Server : ConfigurationElement
	{

		[ConfigurationProperty("url")]
		public string Url
		{
			get { return (string) base["url"]; }
			set { base["url"] = value; }
		}

		[ConfigurationProperty("timeout", DefaultValue = 5000)]
		public int Timeout
		{
			get { return (int) base["timeout"]; }
			set { base["timeout"] = value; }
		}

	}
}
