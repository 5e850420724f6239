/*
 * Supplies read-only user preferences fetched from E-Server for every configured application. On
 * first load it sends one preferences request per application and parses each response into
 * EServerPreference objects keyed by a slash-separated path. The result is cached for the
 * provider's lifetime. LoadPreferences returns a copy of that cache, and saving always throws.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Minerex.Financial.Framework.Security;
using Minerex.Financial.EServer.Security.Configuration;

namespace Minerex.Financial.EServer.Security
{
	/// <summary>
	/// Read-only preference provider backed by E-Server user preferences.
	/// </summary>
	public class EServerPreferenceProvider : TFPreferenceProvider
	{
		/// <summary>
		/// Null until the first successful load. It is assigned only after every application has
		/// been fetched, so an exception leaves it null and the next load retries from scratch.
		/// </summary>
		private Dictionary<string, EServerPreference> _eserverPreferenceSet;

		public EServerPreferenceProvider(ITFIdentity identity) : base(identity){}

		private void EnsureDataItems()
		{
			if (_eserverPreferenceSet == null)
			{
				// The identity must implement IEServerIdentity, otherwise this cast throws
				// InvalidCastException.
				EServerSessionData sessionData = ((IEServerIdentity) Identity).EServerSessionData;
				Dictionary<string, EServerPreference> preferenceSet = new Dictionary<string, EServerPreference>();
				foreach( Application application in EServerConfig.DefaultInstance.Applications )
				{
					string applicationId = application.Id;
					XmlDocument prefsDoc = null;
					try
					{
						string prefsRequest = EServerRequest.GetPreferencesRequest(sessionData, applicationId);
						prefsDoc = EServerRequestExecution.GetResponseFromEServer(prefsRequest);
					}
					catch (Exception e)
					{
						// A failure whose message contains "No results Found" means the
						// application has no preferences: prefsDoc stays null and the application
						// is skipped. Any other exception is rethrown.
						if (e.Message.IndexOf("No results Found") == -1)
						{
							throw;
						}
					}
					if (prefsDoc != null)
					{
						AddPreferencesToSet(applicationId, prefsDoc, preferenceSet);
					}
				}
				_eserverPreferenceSet = preferenceSet;
			}
		}
	
		private static void AddPreferencesToSet(string applicationId, XmlDocument prefsDoc, Dictionary<string, EServerPreference> preferencesSet)
		{
			foreach (XmlNode category in prefsDoc.SelectNodes("Response/UserPreferences/PreferenceCategory"))
			{
				string prefCategory = category.Attributes["name"].Value;
				foreach (XmlNode group in category.SelectNodes("PreferenceGroup"))
				{
					string prefGroup = group.Attributes["name"].Value;
					foreach (XmlNode preference in group.SelectNodes("Preference"))
					{
						string prefName = preference.Attributes["name"].Value;
						string prefValue = preference.InnerText;
						// Each attribute must be present, or a NullReferenceException results;
						// order must parse as an integer and isLocked as a boolean, e.g.
						// order="3", isLocked="true".
						int prefOrder = int.Parse(preference.Attributes["order"].Value);
						bool prefIsLocked = bool.Parse(preference.Attributes["isLocked"].Value);

						EServerPreference eserverPref = new EServerPreference(prefName, prefValue, prefOrder, prefIsLocked);
						// Example: application "app1", category "Display", group "Grid" and name
						// "pageSize" give the key "app1/Display/Grid/pageSize"; a repeated path
						// makes Add throw ArgumentException.
						string prefPath = string.Format("{0}/{1}/{2}/{3}", applicationId, prefCategory, prefGroup, prefName);
						preferencesSet.Add(prefPath, eserverPref);
					}
				}
			}
		}
	
		#region TFPreferenceProvider Members

		protected override IDictionary<string, object> LoadPreferences()
		{
			EnsureDataItems();
			IDictionary<string, object> preferences = new Dictionary<string, object>();
			foreach (KeyValuePair<string, EServerPreference> preferenceKV in _eserverPreferenceSet)
			{
				preferences.Add(preferenceKV.Key, preferenceKV.Value);
			}
			return preferences;
		}

		protected override void SavePreferences(IDictionary<string, object> preferences)
		{
			throw new NotImplementedException("EServer Preferences are read-only.");
		}

		#endregion
	}
}
