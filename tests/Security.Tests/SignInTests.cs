using System;
using System.Net;
using System.Xml.Linq;
using Xunit;

namespace Minerex.Financial.EServer.Security.Tests
{
	/// <summary>
	/// Sign-in, roles and preferences as the framework joins them.
	/// </summary>
	[Collection("EServer")]
	public class SignInTests
	{
		private EServerFixture _eServer;

		public SignInTests(EServerFixture eServer)
		{
			_eServer = eServer;
		}

		private static EServerIdentity Login(string userName)
		{
			EServerFixture.UseRequest();
			return (EServerIdentity) new EServerAuthenticationProvider().Login(userName, "secret");
		}

		[Fact]
		public void LoginValidatesTheSubIdAndStoresTheSessionOnTheEServer()
		{
			EServerIdentity identity = Login("alice");

			Assert.True(identity.IsAuthenticated);
			Assert.Equal("alice", identity.Name);
			Assert.Equal("alice", identity.SubId);
			Assert.Equal("U-ALICE", identity.EServerSessionData.UserGuid);
			XElement session = _eServer.Server.GetSession(identity.EServerSessionData.SessionId);
			Assert.Equal("U-ALICE", (string) session.Element("UserGUID"));
			Assert.Equal("127.0.0.1", (string) session.Element("IP"));
		}

		[Fact]
		public void LoginWithoutSubIdGivesNoSessionData()
		{
			Assert.Null(Login(string.Empty).EServerSessionData);
		}

		[Fact]
		public void PrincipalChecksRolesOfTheConfiguredApplicationsFetchedOnce()
		{
			EServerPrincipal principal = (EServerPrincipal) new EServerAuthorizationProvider().CreatePrincipal(Login("alice"));

			Assert.Equal(new[] { "app1", "app2" }, principal.EServerApplications);
			Assert.True(principal.IsInRole("app1/Admin"));
			_eServer.WhileDown(() =>
			{
				Assert.False(principal.IsInRole("app2/Admin"));
				Assert.Throws<ArgumentException>(() => principal.IsInRole("Admin"));
			});
		}

		[Fact]
		public void PreferencesOfEveryConfiguredApplicationAreReadOnly()
		{
			EServerIdentity identity = Login("alice");
			EServerPreferenceProvider alice = new EServerPreferenceProvider(identity);

			EServerPreference rows = (EServerPreference) alice.GetPreference("app1/Display/Grid/Rows");
			Assert.Equal("25", rows.Value);
			Assert.Equal(1, rows.Order);
			Assert.False(rows.IsLocked);
			Assert.True(((EServerPreference) alice.GetPreference("app1/Display/Grid/Theme")).IsLocked);
			Assert.Equal("true", ((EServerPreference) alice.GetPreference("app2/Alerts/Mail/Daily")).Value);
			// Save throws NotImplementedException, so these preferences can only be read.
			Assert.Throws<NotImplementedException>(() => alice.Save());

			// bob has no app2 preferences: the E-Server's "No results Found" skips that application.
			Assert.Equal("50", ((EServerPreference) new EServerPreferenceProvider(Login("bob")).GetPreference("app1/Display/Grid/Rows")).Value);

			// Any other failure is not skipped.
			_eServer.WhileDown(() => Assert.Throws<WebException>(() => new EServerPreferenceProvider(identity).GetPreference("app1/Display/Grid/Rows")));
		}
	}
}
