// Stand-in for the Minerex framework's identity types: ITFIdentity, IProjectTrackingIdentity and
// TFIdentityDecorator, which decorates the identity that an authentication provider signed in.
using System.Security.Principal;

namespace Minerex.Financial.Framework.Security
{
	/// <summary>
	/// Identity of a framework user.
	/// </summary>
	public interface ITFIdentity : IIdentity
	{
		string SubId { get; }
	}

	/// <summary>
	/// Identity that may have to carry project tracking codes.
	/// </summary>
	public interface IProjectTrackingIdentity : ITFIdentity
	{
		bool RequiresProjectTrackingCodes { get; }
		bool HasProjectTrackingCodes { get; }
	}

	/// <summary>
	/// Identity that decorates the source identity of a provider; it answers with its own values
	/// where it holds them, and with the source's where not.
	/// </summary>
	public class TFIdentityDecorator : ITFIdentity
	{
		private ITFIdentity _source;
		private string _authenticationType;
		private string _displayName;
		private string _firmId;
		private string _token;

		/// <summary>
		/// The decorated identity; null when none was handed in.
		/// </summary>
		internal ITFIdentity Source
		{
			set { _source = value; }
		}

		public string AuthenticationType
		{
			get { return _authenticationType ?? (_source == null ? null : _source.AuthenticationType); }
			set { _authenticationType = value; }
		}

		public string DisplayName
		{
			get { return _displayName ?? (_source == null ? null : _source.Name); }
			set { _displayName = value; }
		}

		public string FirmId
		{
			get { return _firmId; }
			set { _firmId = value; }
		}

		public string Token
		{
			get { return _token; }
			set { _token = value; }
		}

		public string Name
		{
			get { return _source == null ? _displayName : _source.Name; }
		}

		public bool IsAuthenticated
		{
			get { return _source != null && _source.IsAuthenticated; }
		}

		public string SubId
		{
			get { return _source == null ? null : _source.SubId; }
		}
	}
}
