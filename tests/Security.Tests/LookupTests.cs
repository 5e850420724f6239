using System;
using System.Net;
using System.Web;
using System.Xml;
using Xunit;

namespace Minerex.Financial.EServer.Security.Tests
{
	/// <summary>
	/// The E-Server look-ups, through the first configured server (down) and the stand-in.
	/// </summary>
	[Collection("EServer")]
	public class LookupTests
	{
		private EServerFixture _eServer;

		public LookupTests(EServerFixture eServer)
		{
			_eServer = eServer;
		}

		/// <summary>
		/// Parses the XML that GetUserBySubId answers into session data, so a test gets a user's
		/// GUIDs without signing in.
		/// </summary>
		private static EServerSessionData Session(string subId)
		{
			return EServerSessionData.CreateFromXml(EServerUtil.GetUserBySubId(subId));
		}

		[Fact]
		public void EmailAddressComesFromTheNextServerAndAnErrorAnswerThrowsItsDescription()
		{
			Assert.Equal("alice@minerex.example", EServerUtil.GetEmailAddress("U-ALICE"));

			Exception e = Assert.Throws<Exception>(() => EServerUtil.GetEmailAddress("U-NOBODY"));
			Assert.Contains("Unknown user 'U-NOBODY'", e.Message);
		}

		[Fact]
		public void EveryServerDownThrowsTheLastFailure()
		{
			_eServer.WhileDown(() => Assert.Throws<WebException>(() => EServerUtil.GetEmailAddress("U-ALICE")));
		}

		[Fact]
		public void EntitlementsByGuidBySessionAndByGroups()
		{
			XmlDocument byGroup = EServerUtil.GetEntitlements(new[] { UserType.UserGroup }, "G-ANALYSTS", new[] { "app1" });
			Assert.True(EServerUtil.IsEntitled(byGroup, "Reader", "app1"));
			Assert.False(EServerUtil.IsEntitled(byGroup, "Admin", "app1"));

			EServerSessionData alice = Session("alice");
			XmlDocument byUser = EServerUtil.GetEntitlements(alice, new[] { "app1", "app2" });
			Assert.True(EServerUtil.IsEntitled(byUser, "Admin", "app1"));
			Assert.False(EServerUtil.IsEntitled(byUser, "Admin", "app2"));
			Assert.Equal("Admin", new EServerUtil().GetEntitlementKey(byUser, "app1"));
			Assert.Null(new EServerUtil().GetEntitlementKey(byUser, "app2"));

			Assert.True(EServerUtil.IsEntitled(EServerUtil.GetEntitlements(alice, "app1", new[] { "Admin" }), "Admin", "app1"));
			Assert.False(EServerUtil.IsEntitled(EServerUtil.GetEntitlements(alice, "app1", new[] { "Other" }), "Admin", "app1"));
		}

		[Fact]
		public void LegacyCredentialOfAnApplicationAndNoneForAnother()
		{
			EServerSessionData alice = Session("alice");

			LegacyCredential credential = EServerUtil.GetLegacyCredential(alice, "LEGACY1");
			Assert.Equal("alice.l", credential.Login);
			Assert.Equal("pa55", credential.Password);
			Assert.Equal("desk 4", credential.Remarks);

			Assert.Throws<UnauthorizedAccessException>(() => EServerUtil.GetLegacyCredential(alice, "LEGACY2"));
		}

		[Fact]
		public void ProjectTrackingCodesDetailsAndValidation()
		{
			Assert.Equal(2, EServerUtil.GetProjectTrackingCodes("G-ANALYSTS", true).SelectNodes("Response/ProjectTracking/PT").Count);
			Assert.Equal("AAA-999", EServerUtil.GetProjectTrackingDetailsRequest("G-ANALYSTS", true, true).SelectSingleNode("Response/ProjectTracking/PT[@Num='1']/Mask").InnerText);

			XmlDocument validation = EServerUtil.ValidatePTCodes("G-ANALYSTS", new[] { "1", "2" }, new[] { "XYZ-789", "9999" });
			Assert.Equal("true", validation.SelectSingleNode("Response/ProjectTracking/PT[@Num='1']/@valid").Value);
			Assert.Equal("false", validation.SelectSingleNode("Response/ProjectTracking/PT[@Num='2']/@valid").Value);
		}

		[Fact]
		public void IdentityRequiresProjectTrackingCodesOnlyForAGroupWithThemAndHasThemByCookie()
		{
			Assert.True(new EServerIdentity(Session("alice")).RequiresProjectTrackingCodes);
			EServerIdentity bob = new EServerIdentity(Session("bob"));
			Assert.False(bob.RequiresProjectTrackingCodes);

			HttpCookie cookie = new HttpCookie("TF_IBPT", "ABC-123");
			// Installs a fake current request and then adds a TF_IBPT cookie to it, so bob's
			// HasProjectTrackingCodes turns from false to true.
			EServerFixture.UseRequest();
			Assert.False(bob.HasProjectTrackingCodes);
			HttpContext.Current.Request.Cookies.Add(cookie);
			Assert.True(bob.HasProjectTrackingCodes);
		}

		[Fact]
		public void SsoTokenFromTheLegacyHeaderGivesTheUsersIdentity()
		{
			string token = EServerUtil.CreateLegacyHeader("alice");

			EServerIdentity identity = (EServerIdentity) new TFSSOConsumer().CreateIdentity(token);

			Assert.Equal("U-ALICE", identity.EServerSessionData.UserGuid);
			Assert.Equal("alice", identity.DisplayName);
			Assert.Equal("MRX", identity.FirmId);
			Assert.Equal(token, identity.Token);
		}
	}
}
