using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;
using Minerex.Financial.EServer.Security.Configuration;
using Minerex.Financial.EServer.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Minerex.Financial.EServer.Security.Tests
{
	/// <summary>
	/// Starts the E-Server stand-in on the last server that the test App.config names.
	/// </summary>
	public class EServerFixture : IDisposable
	{
		public readonly EServerStandIn Server = new EServerStandIn(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EServerData.xml"));

		public EServerFixture()
		{
			Start();
		}

		private void Start()
		{
			Server.Start(EServerConfig.DefaultInstance.Servers[EServerConfig.DefaultInstance.Servers.Count - 1].Url);
		}

		/// <summary>
		/// Runs action with the stand-in stopped, then starts it again.
		/// </summary>
		public void WhileDown(Action action)
		{
			Server.Stop();
			try
			{
				action();
			}
			finally
			{
				Start();
			}
		}

		public void Dispose()
		{
			Server.Stop();
		}

		/// <summary>
		/// Makes a request from 127.0.0.1 the current HttpContext. Under Mono, configuration read
		/// inside such a context fails, so the configuration that requests need is read first.
		/// </summary>
		public static void UseRequest()
		{
			WebRequest.Create(EServerConfig.DefaultInstance.Servers[0].Url);
			ServicePointManager.FindServicePoint(new Uri(EServerConfig.DefaultInstance.Servers[0].Url));
			HttpContext.Current = new HttpContext(new SimpleWorkerRequest("/", AppDomain.CurrentDomain.BaseDirectory, "page", "", new StringWriter()));
		}
	}

	[CollectionDefinition("EServer")]
	public class EServerCollection : ICollectionFixture<EServerFixture>
	{
	}
}
