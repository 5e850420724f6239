// Stand-in for the Minerex logging library: keeps log properties in the logical call context.
using System.Runtime.Remoting.Messaging;

namespace Minerex.Financial.Core.Logging
{
	/// <summary>
	/// Properties that a log entry may carry.
	/// </summary>
	public enum CoreProperty
	{
		ExceptionStackTrace
	}

	/// <summary>
	/// Adds properties to the current logical call context for the next log entry.
	/// </summary>
	public static class LogContextHelper
	{
		public static void Add(CoreProperty property, object value)
		{
			CallContext.LogicalSetData(property.ToString(), value);
		}
	}
}
