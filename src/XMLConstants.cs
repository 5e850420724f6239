namespace Minerex.Financial.EServer.Security
{
	/// <summary>
	/// Contains all string constatns for the creating XML requests
	/// </summary>
	public class XMLConstants
	{
		/// <summary>
		/// Constuctor for XMLConstants
		/// </summary>
		public XMLConstants()
		{
		}

		/// <summary>
		/// UserGUID
		/// </summary>
		public static string USER_GUID_START_TAG = "<UserGUID>";

		/// <summary>
		/// UserGUID
		/// </summary>
		public static string USER_GUID_END_TAG = "</UserGUID>";

		/// <summary>
		/// UserGroupGUID
		/// </summary>
		public static string USER_GROUP_GUID_START_TAG = "<UserGroupGUID>";

		/// <summary>
		/// UserGroupGUID
		/// </summary>
		public static string USER_GROUP_GUID_END_TAG = "</UserGroupGUID>";

		/// <summary>
		/// FirmGUID
		/// </summary>
		public static string FIRM_GUID_START_TAG = "<FirmGUID>";

		/// <summary>
		/// FirmGUID
		/// </summary>
		public static string FIRM_GUID_END_TAG = "</FirmGUID>";

		/// <summary>
		/// SessionID
		/// </summary>
		public static string SESSION_ID_START_TAG = "<SessionID>";

		/// <summary>
		/// SessionID
		/// </summary>
		public static string SESSION_ID_END_TAG = "</SessionID>";

		/// <summary>
		/// SessionValuesOnly
		/// </summary>
		public static string SESSION_VALUES_ONLY_START_TAG = "<SessionValuesOnly>";

		/// <summary>
		/// SessionValuesOnly
		/// </summary>
		public static string SESSION_VALUES_ONLY_END_TAG = "</SessionValuesOnly>";

		/// <summary>
		/// Applications
		/// </summary>
		public static string APPLICATIONS_START_TAG = "<Applications>";

		/// <summary>
		/// Applications
		/// </summary>
		public static string APPLICATIONS_END_TAG = "</Applications>";

		/// <summary>
		/// Application
		/// </summary>
		public static string APPLICATION_START_TAG = "<Application>";

		/// <summary>
		/// Application
		/// </summary>
		public static string APPLICATION_END_TAG = "</Application>";

		/// <summary>
		/// true
		/// </summary>
		public static string TRUE_VALUE = "true";

		/// <summary>
		/// false
		/// </summary>
		public static string FALSE_VALUE = "false";

		/// <summary>
		/// Project Tracking
		/// </summary>
		public static string PROJECT_TRACKING_START_TAG = "<ProjectTracking>";

		/// <summary>
		/// Project Tracking
		/// </summary>
		public static string PROJECT_TRACKING_END_TAG = "</ProjectTracking>";

		/// <summary>Project Tracking</summary>
		public static string PT_START_TAG_WITH_NUM_ATTRIBUTE = "<PT Num=\"";

		/// <summary>PT Tag closure</summary>
		public static string CLOSE_PT_START_TAG = "\">";

		/// <summary>Project Tracking</summary>
		public static string PT_END_TAG = "</PT>";

		/// <summary>PT Details</summary>
		public static string MASK_START_TAG = "<Mask>";

		/// <summary>PT Details</summary>
		public static string MASK_END_TAG = "</Mask>";

		/// <summary>PT Details</summary>
		public static string VALUE_START_TAG = "<Value>";

		/// <summary>PT Details</summary>
		public static string VALUE_END_TAG = "</Value>";

		/// <summary>The header for the xml</summary>
		public static string XML_HEADER = @"<?xml version=""1.0"" encoding=""UTF-8""?>";

		/// <summary>The request start tag with an attribute, which is the request type.
		/// type tag will still need to be added</summary>
		public static string REQUEST_START_TAG_WITH_ATTRIBUTE = @"<Request "+" type=";

		/// <summary>The namespace for the xml</summary>
		public static string XML_NAMESPACE_DEFINITION = @" xmlns=""http://xml.vendor.example/ns/tf"">";

		/// <summary>The request end tag</summary>
		public static string REQUEST_END_TAG = "</Request>";

		/// <summary>The ESGetEntitlements xml type</summary>
		public static string ENTITLEMENT_REQUEST_TYPE = "\"es:ESGetEntitlements\"";

		/// <summary>The ESGetPTDetails xml type</summary>
		public static string PROJECT_TRACKING_DETAILS_REQUEST_TYPE = "\"es:ESGetProjectTracking\"";

		/// <summary>The ESGetPTCodes xml type</summary>
		public static string PROJECT_TRACKING_CODES_REQUEST_TYPE = "\"es:ESGetEntitlement\"";

		/// <summary>The ESValidatePTCodes xml type</summary>
		public static string VALIDATE_PROJECT_TRACKING_CODES_REQUEST_TYPE = "\"es:ESValidateProjectCodes\"";

	}
}
