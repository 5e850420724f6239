/*
 * Immutable holder for one preference's name, value, order and lock flag, as parsed by the
 * preference provider; the private parameterless constructor forces all four to be supplied.
 */
namespace Minerex.Financial.EServer.Security
{
	/// <summary>
	/// This class is used for structuring E-Server Preferences
	/// </summary>
	public class EServerPreference
	{
		private string _name;
		private string _value;
		/// <summary>
		/// Position taken from the order attribute of the preference element.
		/// </summary>
		private int _order;
		private bool _isLocked;
		private EServerPreference()
		{
		}

		public EServerPreference(string Name, string Value, int Order, bool IsLocked)
		{
			this._name = Name;
			this._value = Value;
			this._order = Order;
			this._isLocked = IsLocked;
		}
		#region public properties
		public string Name
		{
			get
			{
				return this._name;
			}
		}

		public string Value
		{
			get
			{
				return this._value;
			}
		}

		public int Order
		{
			get
			{
				return this._order;
			}
		}

		public bool IsLocked
		{
			get
			{
				return this._isLocked;
			}
		}
		#endregion
	}
}
