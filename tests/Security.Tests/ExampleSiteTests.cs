using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Xunit;

namespace Minerex.Financial.EServer.Security.Tests
{
	/// <summary>
	/// LegacyEServerModule in its host: example/run serves the example site through
	/// fastcgi-mono-server4 and nginx against the E-Server stand-in.
	/// </summary>
	public class ExampleSiteTests
	{
		private const string Page = "http://127.0.0.1:18192/whoami.ashx?role=app1/Admin";

		[Fact]
		public void ModuleAddsTheSsoHeaderOfTheSignedInUserOnly()
		{
			HttpContext.Current = null;
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "Security.sln")))
			{
				root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
			}
			ProcessStartInfo start = new ProcessStartInfo("bash", Path.Combine(root, "example", "run"));
			start.UseShellExecute = false;
			start.RedirectStandardInput = true;
			Process run = Process.Start(start);
			try
			{
				string alice = Get("alice");
				Assert.Contains("IsInRole(app1/Admin): True", alice);
				Assert.Contains("TFSSO: <User><SessionID>", alice);
				Assert.Contains("<UserGUID>U-ALICE</UserGUID>", alice);

				string bob = Get("bob");
				Assert.Contains("IsInRole(app1/Admin): False", bob);
				Assert.Contains("<UserGUID>U-BOB</UserGUID>", bob);

				Assert.EndsWith("TFSSO: \n", Get(null));
			}
			finally
			{
				run.StandardInput.Close();
				Assert.True(run.WaitForExit(30000));
			}
		}

		/// <summary>
		/// The page for user (anonymous when null), waiting up to three minutes for the site. The
		/// request carries a TFSSO header of its own, which the module must not let through.
		/// </summary>
		private static string Get(string user)
		{
			for (DateTime end = DateTime.Now.AddMinutes(3); ; Thread.Sleep(1000))
			{
				try
				{
					WebClient client = new WebClient();
					client.Headers["TFSSO"] = "sent by the client";
					if (user != null)
					{
						client.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":secret"));
					}
					return client.DownloadString(Page);
				}
				catch (WebException) when (DateTime.Now < end)
				{
				}
			}
		}
	}
}
