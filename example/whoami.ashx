<%@ WebHandler Language="C#" Class="WhoAmI" %>
// Writes, for the signed-in user, the name, IsInRole of the "role" query value, the preference
// at the "pref" query path, and the TFSSO request header that LegacyEServerModule adds.
using System.Web;
using Minerex.Financial.Framework.Security;
using Minerex.Financial.EServer.Security;

public class WhoAmI : IHttpHandler
{
	public bool IsReusable
	{
		get { return false; }
	}

	public void ProcessRequest(HttpContext context)
	{
		context.Response.ContentType = "text/plain";
		context.Response.Write("Name: " + context.User.Identity.Name + "\n");
		ITFIdentity identity = context.User.Identity as ITFIdentity;
		string role = context.Request.QueryString["role"];
		if (identity != null && role != null)
		{
			context.Response.Write("IsInRole(" + role + "): " + context.User.IsInRole(role) + "\n");
		}
		string path = context.Request.QueryString["pref"];
		if (identity != null && path != null)
		{
			EServerPreference preference = (EServerPreference) new EServerPreferenceProvider(identity).GetPreference(path);
			context.Response.Write("Preference(" + path + "): " + (preference == null ? "" : preference.Value) + "\n");
		}
		context.Response.Write("TFSSO: " + context.Request.Headers["TFSSO"] + "\n");
	}
}
