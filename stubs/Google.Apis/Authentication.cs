// A stand-in for Google's API client library (see README): OAuth 2 sign-in for an installed
// application, over HTTP against Google's endpoints or those under GOOGLE_API_ROOT.
using System;
using System.IO;
using System.Net;
using System.Text;
using DotNetOpenAuth.Messaging;
using DotNetOpenAuth.OAuth2;
using Google.Apis.Authentication.OAuth2.DotNetOpenAuth;
using Google.Apis.Util;
using Newtonsoft.Json.Linq;

namespace Google.Apis.Authentication {
	/// <summary>
	/// Authorizes each request that a service sends.
	/// </summary>
	public interface IAuthenticator {
		void Authorize(HttpWebRequest request);
	}
}

namespace Google.Apis.Authentication.OAuth2 {
	public static class GoogleAuthenticationServer {
		public static AuthorizationServerDescription Description {
			get {
				return new AuthorizationServerDescription {
					AuthorizationEndpoint = Utilities.ApiUri("https://accounts.google.com/", "o/oauth2/auth"),
					TokenEndpoint = Utilities.ApiUri("https://accounts.google.com/", "o/oauth2/token")
				};
			}
		}
	}

	/// <summary>
	/// Asks authorize for a state the first time a request needs one, and again while it gave
	/// null. An expired access token is renewed with the refresh token; when the server refuses
	/// that, authorize is asked again.
	/// </summary>
	public class OAuth2Authenticator<TClient> : IAuthenticator where TClient : NativeApplicationClient {
		private readonly TClient client;
		private readonly Func<TClient, IAuthorizationState> authorize;
		private IAuthorizationState state;

		public OAuth2Authenticator(TClient client, Func<TClient, IAuthorizationState> authorize) {
			this.client = client;
			this.authorize = authorize;
		}

		public void Authorize(HttpWebRequest request) {
			if (state != null && state.AccessTokenExpirationUtc <= DateTime.UtcNow) {
				try {
					client.RefreshToken(state);
				}
				catch (ProtocolException) {
					state = null;
				}
			}
			if (state == null)
				state = authorize(client);
			if (state != null)
				request.Headers[HttpRequestHeader.Authorization] = "Bearer " + state.AccessToken;
		}
	}
}

namespace Google.Apis.Authentication.OAuth2.DotNetOpenAuth {
	/// <summary>
	/// An installed application's OAuth 2 client: the consent page's address, the code exchange and
	/// the refresh.
	/// </summary>
	public class NativeApplicationClient {
		public const string OutOfBandCallbackUrl = "urn:ietf:wg:oauth:2.0:oob";

		private readonly AuthorizationServerDescription server;

		public string ClientIdentifier { get; set; }
		public string ClientSecret { get; set; }

		public NativeApplicationClient(AuthorizationServerDescription authorizationServer) {
			server = authorizationServer;
		}

		public Uri RequestUserAuthorization(IAuthorizationState state) {
			return new Uri(server.AuthorizationEndpoint.AbsoluteUri
				+ "?response_type=code&client_id=" + Uri.EscapeDataString(ClientIdentifier ?? "")
				+ "&redirect_uri=" + Uri.EscapeDataString(state.Callback.AbsoluteUri)
				+ "&scope=" + Uri.EscapeDataString(string.Join(" ", state.Scope)));
		}

		public IAuthorizationState ProcessUserAuthorization(string authCode, IAuthorizationState state) {
			RequestToken(state, "grant_type=authorization_code&code=" + Uri.EscapeDataString(authCode)
				+ "&redirect_uri=" + Uri.EscapeDataString(state.Callback.AbsoluteUri));
			return state;
		}

		public void RefreshToken(IAuthorizationState state) {
			RequestToken(state, "grant_type=refresh_token&refresh_token=" + Uri.EscapeDataString(state.RefreshToken ?? ""));
		}

		/// <summary>
		/// Posts a grant to the token endpoint and fills state from the answer. A refusal throws
		/// ProtocolException; a server that can't be reached throws WebException.
		/// </summary>
		private void RequestToken(IAuthorizationState state, string grant) {
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(server.TokenEndpoint);
			request.Method = "POST";
			request.ContentType = "application/x-www-form-urlencoded";
			byte[] body = Encoding.UTF8.GetBytes(grant + "&client_id=" + Uri.EscapeDataString(ClientIdentifier ?? "")
				+ "&client_secret=" + Uri.EscapeDataString(ClientSecret ?? ""));
			using (Stream stream = request.GetRequestStream())
				stream.Write(body, 0, body.Length);

			JObject answer;
			try {
				using (WebResponse response = request.GetResponse())
				using (StreamReader reader = new StreamReader(response.GetResponseStream()))
					answer = JObject.Parse(reader.ReadToEnd());
			}
			catch (WebException e) when (e.Response != null) {
				throw new ProtocolException("The authorization server refused the grant: " + e.Message, e);
			}

			state.AccessToken = (string)answer["access_token"];
			if (answer["refresh_token"] != null)
				state.RefreshToken = (string)answer["refresh_token"];
			state.AccessTokenExpirationUtc = answer["expires_in"] == null ? (DateTime?)null : DateTime.UtcNow.AddSeconds((int)answer["expires_in"] - 60);
		}
	}
}
