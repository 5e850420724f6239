// Stand-in for the E-Server, the remote XML-over-HTTP user, entitlement and preference service.
// It serves the requests that the library builds on an HttpListener and answers each one from
// the data file that it loads (EServerData.xml), never with a fixed reply.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace Minerex.Financial.EServer.StandIn
{
	/// <summary>
	/// The E-Server stand-in. Each POST carries the request in the form field "xml"; the answer
	/// has the root Response, and an error is Response/Errors/Error/Description.
	/// </summary>
	public class EServerStandIn
	{
		private XElement _data;
		private HttpListener _listener;
		private Dictionary<string, XElement> _sessions = new Dictionary<string, XElement>();

		public EServerStandIn(string dataPath)
		{
			_data = XDocument.Load(dataPath).Root;
		}

		public static void Main(string[] args)
		{
			string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:18090/";
			new EServerStandIn(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EServerData.xml")).Start(prefix);
			Console.WriteLine("E-Server stand-in listening on " + prefix);
			Thread.Sleep(Timeout.Infinite);
		}

		public void Start(string prefix)
		{
			_listener = new HttpListener();
			_listener.Prefixes.Add(prefix);
			_listener.Start();
			Thread thread = new Thread(Serve);
			thread.IsBackground = true;
			thread.Start(_listener);
		}

		public void Stop()
		{
			_listener.Close();
		}

		/// <summary>
		/// The SessionData User document stored under sessionId, or null.
		/// </summary>
		public XElement GetSession(string sessionId)
		{
			lock (_sessions)
			{
				XElement session;
				return _sessions.TryGetValue(sessionId, out session) ? session : null;
			}
		}

		private void Serve(object state)
		{
			HttpListener listener = (HttpListener) state;
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				byte[] answer = Encoding.UTF8.GetBytes(Answer(HttpUtility.ParseQueryString(body)["xml"] ?? string.Empty).ToString());
				context.Response.ContentType = "text/xml; charset=utf-8";
				context.Response.OutputStream.Write(answer, 0, answer.Length);
				context.Response.Close();
			}
		}

		/// <summary>
		/// Answers one request document.
		/// </summary>
		private XElement Answer(string requestXml)
		{
			try
			{
				XElement request = XDocument.Parse(requestXml).Root;
				switch ((string) request.Attribute("type"))
				{
					case "es:ESValidateUser": return ValidateUser(request);
					case "es:ESSetSessionData": return SetSessionData(request);
					case "es:ESGetUserProfile": return new XElement("Response", new XElement("UserEmailAddress", (string) UserByGuid(request).Attribute("Email")));
					case "es:ESGetEntitlements": return GetEntitlements(request);
					case "es:ESGetPreferences": return GetPreferences(request);
					case "es:ESGetUserLegacy": return GetUserLegacy(request);
					case "es:ESGetProjectTracking": return ProjectTracking(Value(request, "UserGroupGUID"), Value(request, "Mask") == "true", Value(request, "Value") == "true");
					case "es:ESGetEntitlement": return ProjectTracking(Value(request, "SessionID"), false, Value(request, "SessionValuesOnly") != "true");
					case "es:ESValidateProjectCodes": return ValidateProjectCodes(request);
					default: throw new InvalidOperationException("Unknown request type '" + (string) request.Attribute("type") + "'");
				}
			}
			catch (Exception e)
			{
				return new XElement("Response", new XElement("Errors", new XElement("Error", new XElement("Description", e.Message))));
			}
		}

		private XElement ValidateUser(XElement request)
		{
			string userId = Value(request, "UserID");
			XElement user = Find("User", "ID", userId, "Unknown user");
			XElement group = Find("UserGroup", "GUID", (string) user.Attribute("UserGroupGUID"), "Unknown user group");
			XElement domain = Find("Domain", "GUID", (string) group.Attribute("DomainGUID"), "Unknown domain");
			XElement firm = Find("Firm", "GUID", (string) group.Attribute("FirmGUID"), "Unknown firm");
			return new XElement("Response",
				new XElement("SessionID", Guid.NewGuid().ToString()),
				new XElement("UserID", userId),
				new XElement("UserGUID", (string) user.Attribute("GUID")),
				new XElement("UserGroupGUID", (string) group.Attribute("GUID")),
				new XElement("UserGroupName", (string) group.Attribute("Name")),
				new XElement("DomainGUID", (string) domain.Attribute("GUID")),
				new XElement("DomainName", (string) domain.Attribute("Name")),
				new XElement("FirmGUID", (string) firm.Attribute("GUID")),
				new XElement("FirmCode", (string) firm.Attribute("Code")),
				new XElement("FirmName", (string) firm.Attribute("Name")),
				new XElement("FirmType", (string) firm.Attribute("Type")),
				new XElement("Currency", (string) firm.Attribute("Currency")),
				new XElement("UserAuthorityLevel", (string) user.Attribute("AuthorityLevel")),
				new XElement("SessionTimeOut", (string) user.Attribute("SessionTimeOut")),
				new XElement("Applications", user.Elements("Application").Select(a => new XElement("Application", a.Value))));
		}

		private XElement SetSessionData(XElement request)
		{
			string sessionId = Value(request, "SessionID");
			lock (_sessions)
			{
				_sessions[sessionId] = XElement.Parse(Value(request, "SessionData").Trim());
			}
			return new XElement("Response", new XElement("SessionID", sessionId));
		}

		private XElement GetEntitlements(XElement request)
		{
			string[] holders = Values(request, "UserGUID").Concat(Values(request, "UserGroupGUID")).Concat(Values(request, "FirmGUID")).ToArray();
			XElement groups = Children(request, "EntitlementGroups").FirstOrDefault();
			string[] asked = groups == null ? null : Values(groups, "EntitlementGroup").ToArray();
			return new XElement("Response", new XElement("UserEntitlement", new XElement("EntitlementSets",
				Values(Children(request, "Applications").First(), "Application").Select(application =>
					new XElement("EntitlementSet", new XAttribute("name", application), new XElement("EntitlementGroups",
						_data.Elements("Entitlement")
							.Where(e => holders.Contains((string) e.Attribute("holder")) && (string) e.Attribute("application") == application)
							.Select(e => (string) e.Attribute("group"))
							.Where(g => asked == null || asked.Contains(g))
							.Distinct()
							.Select(g => new XElement("EntitlementGroup", new XAttribute("name", g)))))))));
		}

		private XElement GetPreferences(XElement request)
		{
			string[] holders = { Value(request, "UserGUID"), Value(request, "UserGroupGUID") };
			string application = Value(request, "Application");
			XElement[] preferences = _data.Elements("Preference")
				.Where(p => holders.Contains((string) p.Attribute("holder")) && (string) p.Attribute("application") == application).ToArray();
			if (preferences.Length == 0)
			{
				throw new InvalidOperationException("No results Found");
			}
			return new XElement("Response", new XElement("UserPreferences",
				preferences.GroupBy(p => (string) p.Attribute("category")).Select(category =>
					new XElement("PreferenceCategory", new XAttribute("name", category.Key),
						category.GroupBy(p => (string) p.Attribute("group")).Select(group =>
							new XElement("PreferenceGroup", new XAttribute("name", group.Key),
								group.Select(p => new XElement("Preference", p.Attribute("name"), p.Attribute("order"), p.Attribute("isLocked"), p.Value))))))));
		}

		private XElement GetUserLegacy(XElement request)
		{
			string application = Value(request, "Application");
			return new XElement("Response", new XElement("Applications",
				UserByGuid(request).Elements("Legacy").Where(l => (string) l.Attribute("name") == application)
					.Select(l => new XElement("Application", new XAttribute("name", application), l.Elements()))));
		}

		/// <summary>
		/// The user group's project tracking fields, with their masks and their values as asked.
		/// </summary>
		private XElement ProjectTracking(string userGroupGuid, bool mask, bool values)
		{
			return new XElement("Response", new XElement("ProjectTracking",
				ProjectTrackingFields(userGroupGuid).Select(field => new XElement("PT", field.Attribute("Num"), field.Attribute("Name"),
					mask ? new XElement("Mask", (string) field.Attribute("Mask")) : null,
					values ? new XElement("Values", field.Elements("Value").Select(v => new XElement("Value", v.Value))) : null))));
		}

		private XElement ValidateProjectCodes(XElement request)
		{
			XElement[] fields = ProjectTrackingFields(Value(request, "UserGroupGUID"));
			return new XElement("Response", new XElement("ProjectTracking",
				Children(Children(request, "ProjectTracking").First(), "PT").Select(pt => new XElement("PT", new XAttribute("Num", (string) pt.Attribute("Num")),
					new XAttribute("valid", fields.Any(f => (string) f.Attribute("Num") == (string) pt.Attribute("Num") && f.Elements("Value").Any(v => v.Value == pt.Value))),
					pt.Value))));
		}

		private XElement[] ProjectTrackingFields(string userGroupGuid)
		{
			XElement[] fields = Find("UserGroup", "GUID", userGroupGuid, "Unknown user group").Elements("PT").ToArray();
			if (fields.Length == 0)
			{
				throw new InvalidOperationException("No project tracking codes for user group '" + userGroupGuid + "'");
			}
			return fields;
		}

		private XElement UserByGuid(XElement request)
		{
			return Find("User", "GUID", Value(request, "UserGUID"), "Unknown user");
		}

		private XElement Find(string element, string attribute, string value, string error)
		{
			XElement found = _data.Elements(element).FirstOrDefault(e => (string) e.Attribute(attribute) == value);
			if (found == null)
			{
				throw new InvalidOperationException(error + " '" + value + "'");
			}
			return found;
		}

		private static IEnumerable<XElement> Children(XElement parent, string localName)
		{
			return parent.Elements().Where(e => e.Name.LocalName == localName);
		}

		private static IEnumerable<string> Values(XElement parent, string localName)
		{
			return Children(parent, localName).Select(e => e.Value);
		}

		private static string Value(XElement parent, string localName)
		{
			return Values(parent, localName).FirstOrDefault();
		}
	}
}
