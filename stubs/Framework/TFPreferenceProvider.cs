// Stand-in for the Minerex framework's TFPreferenceProvider: the base of a user's preference
// store, read by path.
using System.Collections.Generic;

namespace Minerex.Financial.Framework.Security
{
	/// <summary>
	/// Preferences of one identity, loaded once from the derived provider.
	/// </summary>
	public abstract class TFPreferenceProvider
	{
		private ITFIdentity _identity;
		private IDictionary<string, object> _preferences;

		protected TFPreferenceProvider(ITFIdentity identity)
		{
			_identity = identity;
		}

		protected ITFIdentity Identity
		{
			get { return _identity; }
		}

		/// <summary>
		/// The preference stored under path, or null when there is none.
		/// </summary>
		public object GetPreference(string path)
		{
			object value;
			return Preferences.TryGetValue(path, out value) ? value : null;
		}

		/// <summary>
		/// Hands the preferences to the derived provider to store.
		/// </summary>
		public void Save()
		{
			SavePreferences(Preferences);
		}

		private IDictionary<string, object> Preferences
		{
			get
			{
				if (_preferences == null)
				{
					_preferences = LoadPreferences();
				}
				return _preferences;
			}
		}

		protected abstract IDictionary<string, object> LoadPreferences();

		protected abstract void SavePreferences(IDictionary<string, object> preferences);
	}
}
