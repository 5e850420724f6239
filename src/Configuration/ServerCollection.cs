/*
 * Configuration collection of Server elements; only child elements named exactly "Server",
 * compared case-sensitively, count as members.
 */
namespace Minerex.Financial.EServer.Security.Configuration
{
	public class ServerCollection : Minerex.Financial.Framework.Configuration.GenericConfigurationElementCollection<Server>
	{
        protected override bool IsElementName(string elementName)
        {
            return (elementName == "Server");
        }
	}
}
