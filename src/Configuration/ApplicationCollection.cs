/*
 * Configuration collection of Application elements, accepting only child elements named exactly
 * "Application" as members.
 */
namespace Minerex.Financial.EServer.Security.Configuration
{
	public class ApplicationCollection : Minerex.Financial.Framework.Configuration.GenericConfigurationElementCollection<Application>
	{
		protected override bool IsElementName(string elementName)
		{
			return (elementName == "Application");
		}
	}
}
