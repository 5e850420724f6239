/*
 * Checks the EServerConfig section read from the test configuration: application ids come back in
 * the order app1 then app2, and the two servers carry timeouts 2000 and 5000.
 */
using System.Linq;
using Minerex.Financial.EServer.Security.Configuration;
using Xunit;

namespace Minerex.Financial.EServer.Security.Tests
{
	public class ConfigurationTests
	{
		[Fact]
		public void SectionGivesApplicationsInOrderAndServersWithDefaultTimeout()
		{
			EServerConfig config = EServerConfig.DefaultInstance;

			Assert.Equal(new[] { "app1", "app2" }, config.Applications.Cast<Application>().Select(a => a.Id));
			Assert.Equal(2, config.Servers.Count);
			Assert.Equal("http://127.0.0.1:18091/", config.Servers[0].Url);
			Assert.Equal(2000, config.Servers[0].Timeout);
			Assert.Equal(5000, config.Servers[1].Timeout);
		}
	}
}
