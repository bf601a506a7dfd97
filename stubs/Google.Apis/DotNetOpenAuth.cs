// A stand-in for Google's API client library (see README): the OAuth 2 state and error types
// that src/GoogleTasks.cs uses, in the namespaces that it names.
using System;
using System.Collections.Generic;

namespace DotNetOpenAuth.OAuth2 {
	/// <summary>
	/// The endpoints of an OAuth 2 server.
	/// </summary>
	public class AuthorizationServerDescription {
		public Uri AuthorizationEndpoint { get; set; }
		public Uri TokenEndpoint { get; set; }
	}

	/// <summary>
	/// What one authorization holds: the scopes asked for, where the code goes back to, and the
	/// tokens the server granted.
	/// </summary>
	public interface IAuthorizationState {
		ICollection<string> Scope { get; }
		Uri Callback { get; set; }
		string AccessToken { get; set; }
		string RefreshToken { get; set; }
		DateTime? AccessTokenExpirationUtc { get; set; }
	}

	public class AuthorizationState : IAuthorizationState {
		public ICollection<string> Scope { get; private set; }
		public Uri Callback { get; set; }
		public string AccessToken { get; set; }
		public string RefreshToken { get; set; }
		public DateTime? AccessTokenExpirationUtc { get; set; }

		public AuthorizationState(IEnumerable<string> scopes) {
			Scope = new List<string>(scopes);
		}
	}
}

namespace DotNetOpenAuth.Messaging {
	/// <summary>
	/// The authorization server refused a request (a bad code, an unknown or revoked refresh token).
	/// </summary>
	public class ProtocolException : Exception {
		public ProtocolException(string message, Exception innerException) : base(message, innerException) { }
	}
}
