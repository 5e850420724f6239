// Stand-in for the Minerex framework's GenericConfigurationElementCollection<T>: a BasicMap
// collection of configuration elements, each of type T, kept in the order they are read.
using System.Configuration;

namespace Minerex.Financial.Framework.Configuration
{
	/// <summary>
	/// Configuration element collection of <typeparamref name="T"/> elements.
	/// </summary>
	public class GenericConfigurationElementCollection<T> : ConfigurationElementCollection
		where T : ConfigurationElement, new()
	{
		public override ConfigurationElementCollectionType CollectionType
		{
			get { return ConfigurationElementCollectionType.BasicMap; }
		}

		public T this[int index]
		{
			get { return (T) BaseGet(index); }
		}

		protected override ConfigurationElement CreateNewElement()
		{
			return new T();
		}

		/// <summary>
		/// The elements carry no key of their own, so each element is its own key.
		/// </summary>
		protected override object GetElementKey(ConfigurationElement element)
		{
			return element;
		}
	}
}
