/*
 * Reads the custom configuration section that holds the web service URL, the application list and
 * the server list. It hands out one shared instance through DefaultInstance, which other classes
 * read, such as the preference provider looping over Applications.
 */
using System.Configuration;

namespace Minerex.Financial.EServer.Security.Configuration
{
	/// <summary>
	/// This class encapsulates the E-Serer Configuration Section.
	/// </summary>
	public class EServerConfig : ConfigurationSection
	{
		private const string DefaultConfigurationSectionName = "Minerex.Financial.Framework.Security.EServer";
		/// <summary>
		/// Filled on the first read of DefaultInstance and reused by every later read.
		/// </summary>
		private static EServerConfig _defaultInstance;
		public static EServerConfig DefaultInstance
		{
			get
			{
				if ( _defaultInstance == null )
				{
					// When the section is absent from the config file, GetSection returns null and
					// an empty default instance is used instead of failing.
					_defaultInstance = (EServerConfig) ConfigurationManager.GetSection(DefaultConfigurationSectionName);
					if ( _defaultInstance == null )
					{
						_defaultInstance = new EServerConfig();
					}
				}
				return _defaultInstance;
			}
		}

		#region instance members

		[ConfigurationProperty("webserviceUrl")]
		public string WebserviceUrl 
		{
			get {
				return this["webserviceUrl"] as string;
			}
			set {
				this["webserviceUrl"] = value;
			}
		}

		[ConfigurationProperty("Applications")]
		public virtual ApplicationCollection Applications 
		{
			get 
			{
				return (ApplicationCollection) this["Applications"];
			}
		}

		[ConfigurationProperty("Servers")]
		public virtual ServerCollection Servers {
			get {
				return (ServerCollection) this["Servers"];
			}
		}
		#endregion
	}
}
