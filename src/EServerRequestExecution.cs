using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Web;
using Minerex.Financial.Framework;
using Minerex.Financial.Core.Logging;
using Minerex.Financial.EServer.Security.Configuration;

namespace Minerex.Financial.EServer.Security
{
	public class EServerRequestExecution
	{

		/// <summary>
		/// Servers are tried in configured order, and the first one that answers wins. A failure
		/// moves on to the next server, and only the last server's failure is rethrown. With no
		/// servers configured, this returns null.
		/// </summary>
		public static XmlDocument GetResponseFromEServer(string httpRequest)
		{
			XmlDocument responseDoc = null;

			//This will loop round trying to connect to EServer for each url given in the config, but will not
			//continue on to the last eServerin the list.
			for ( int i = 0; i < EServerConfig.DefaultInstance.Servers.Count; ++i )
			{
				try 
				{
					//Prepare the http request
					Server srv = EServerConfig.DefaultInstance.Servers[i];
					responseDoc = MakeRequestToEServer(srv.Url, httpRequest, srv.Timeout);
				}
				catch (Exception)
				{
					if ( i == EServerConfig.DefaultInstance.Servers.Count - 1 )
					{
						throw;
					}
					else 
					{
						continue;
					}
				}
				// Reached only after a successful request, so later servers are not contacted.
				break;

			}
			//Check whether an error has occured when retriving it..
			if ( responseDoc != null && responseDoc.SelectSingleNode("//Errors") != null )
			{
				//get the error description and display it
				XmlNode eServerExceptionNode = responseDoc.SelectSingleNode("//Description");
				// An Errors element anywhere in the reply is turned into an exception, even though
				// the HTTP call itself succeeded.
				throw new Exception("Error retriving E-Server, Description : '" + eServerExceptionNode.InnerText +"'" );
			}
			return responseDoc;

		}

		/// <summary>
		/// The XML is sent as a URL-encoded form field named xml. The timeout is
		/// HttpWebRequest.Timeout, in milliseconds.
		/// </summary>
		private static XmlDocument MakeRequestToEServer(string url, string xmlRequest, int eServerTimeOut)
		{
			HttpWebResponse loHttpWebResponse	= null;
			XmlTextReader reader = null;
			try
			{

				// Create an encoding object
				ASCIIEncoding encoding			= new ASCIIEncoding();
					

				//Construct the request in application/x-www-form-urlencoded format . Put the requestxml rquest in the xml parameter.
				string requestString			= "xml=" + HttpUtility.UrlEncode(xmlRequest);
				//Encode the request params.


				byte[] data						= encoding.GetBytes(requestString);

				// Prepare web request

				HttpWebRequest loHttpWebRequest = ( System.Net.HttpWebRequest )System.Net.HttpWebRequest.Create(url);

				// Set Timeout
				loHttpWebRequest.Timeout = eServerTimeOut;

				// Create Post request
				loHttpWebRequest.Method			= "POST";
				// ContentLength must be set before the request stream is opened and written.
				loHttpWebRequest.ContentLength	= data.Length;
				loHttpWebRequest.ContentType	= "application/x-www-form-urlencoded";
	    
				// Write data to Request Stream
				using ( Stream newStream		= loHttpWebRequest.GetRequestStream() )
				{
					newStream.Write(data,0,data.Length);
				}
	    
				// Get response from eServer
				loHttpWebResponse				= ( System.Net.HttpWebResponse )loHttpWebRequest.GetResponse();
				// Parse Received XML into XMLDoc for return
				Stream respStream				= loHttpWebResponse.GetResponseStream();
				// Setting XmlResolver to null on both the reader and the document stops external
				// DTDs and entities in the reply from being fetched.
				reader							= new XmlTextReader(respStream);
				reader.XmlResolver				= null;
				XmlDocument responseDoc			= new XmlDocument();
				responseDoc.XmlResolver			= null;
				responseDoc.Load(reader);
				return responseDoc;
			}
			catch( Exception exp )
			{
				// The stack trace is recorded in the log context before rethrowing, and the
				// finally block still closes the response.
				LogContextHelper.Add(Minerex.Financial.Core.Logging.CoreProperty.ExceptionStackTrace,exp.StackTrace);
				throw;
			}
			finally
			{
				if ( loHttpWebResponse != null ) loHttpWebResponse.Close();
				if ( reader != null ) reader.Close();
			}
		}
	}
}
