/*
 * Wraps the Google Tasks API behind an OAuth2 authenticator that first tries a refresh token kept
 * in application settings and otherwise asks the user to authorize through a dialog. The
 * constructor and Logout each build a TasksService whose authenticator holds a back-reference to
 * this instance, so the static GetAuthorization callback can read and update the instance's cached
 * token and scopes. The fetch methods turn API task lists and tasks into the application's
 * TaskListInfo, TaskList and Task types.
 */
using Google.Apis.Authentication;
using Google.Apis.Authentication.OAuth2;
using Google.Apis.Authentication.OAuth2.DotNetOpenAuth;
using Google.Apis.Requests;
using Google.Apis.Tasks.v1;
using Google.Apis.Tasks.v1.Data;
using Google.Apis.Util;
using System;
using System.Collections.Generic;
using System.Linq;

using DotNetOpenAuth.OAuth2;
using Calleren.Tasks.Dialog;
using System.Windows.Forms;

namespace Calleren.Tasks {
	class GoogleTasks {
		static readonly string ApiKey;
		static readonly string ClientID;
		static readonly string ClientSecret;
		private TasksService Service { get; set; }

		private string AccessToken { get; set; }
		private string RefreshToken { get; set; }
		private string Scopes { get; set; }

		static GoogleTasks() {
			// Each credential uses the user setting when it is non-empty and falls back to the
			// embedded resource value otherwise.
			ApiKey = string.IsNullOrEmpty(Properties.Settings.Default.GoogleAPI_ApiKey) ? Properties.Resources.GoogleAPI_Auth_ApiKey : Properties.Settings.Default.GoogleAPI_ApiKey;
			ClientID = string.IsNullOrEmpty(Properties.Settings.Default.GoogleAPI_ClientID) ? Properties.Resources.GoogleAPI_Auth_ClientID : Properties.Settings.Default.GoogleAPI_ClientID;
			ClientSecret = string.IsNullOrEmpty(Properties.Settings.Default.GoogleAPI_ClientSecret) ? Properties.Resources.GoogleAPI_Auth_ClientSecret : Properties.Settings.Default.GoogleAPI_ClientSecret;
		}

		public GoogleTasks() {
			Service = new TasksService(CreateAuthenticator(this));
			RefreshToken = Properties.Settings.Default.GoogleAPI_RefreshToken;
			Scopes = Properties.Settings.Default.GoogleAPI_Scopes;
		}

		/// <summary>
		/// Clears the token and scopes both on the instance and in settings, then replaces the
		/// service so that a new authenticator starts with no cached token and the next
		/// authorization goes to the dialog.
		/// </summary>
		public void Logout() {
			RefreshToken = null;
			Scopes = null;
			Properties.Settings.Default.GoogleAPI_Scopes = null;
			Properties.Settings.Default.GoogleAPI_RefreshToken = null;
			Service = new TasksService(CreateAuthenticator(this));
		}

		/// <summary>
		/// Adds only a back-reference, so the static authorization callback can reach the owning
		/// GoogleTasks instance.
		/// </summary>
		private class NativeApplicationClient : Google.Apis.Authentication.OAuth2.DotNetOpenAuth.NativeApplicationClient {
			public GoogleTasks GoogleTasks { get; set; }

			public NativeApplicationClient(AuthorizationServerDescription authorizationServer) : base(authorizationServer) { }
		}

		private static IAuthenticator CreateAuthenticator(GoogleTasks thisObject) {
			NativeApplicationClient provider = new NativeApplicationClient(GoogleAuthenticationServer.Description);
			provider.ClientIdentifier = ClientID;
			provider.ClientSecret = ClientSecret;
			provider.GoogleTasks = thisObject;
			return new OAuth2Authenticator<NativeApplicationClient>(provider, GetAuthorization);
		}

		/// <summary>
		/// A cached refresh token is tried first, and a ProtocolException from the refresh falls
		/// through to interactive authorization for the Tasks scope. A cancelled dialog returns
		/// null. Only the interactive path stores a new token and scopes.
		/// </summary>
		private static IAuthorizationState GetAuthorization(NativeApplicationClient client) {
			IAuthorizationState state = client.GoogleTasks.GetCachedRefreshToken();
			if (state != null) {
				try {
					client.RefreshToken(state);
					client.GoogleTasks.AccessToken = state.AccessToken;
					return state;
				}
				catch (DotNetOpenAuth.Messaging.ProtocolException) { /* Ignore: no refresh token available, try again */ }
			}

			string scopeString = Utilities.GetStringValue(TasksService.Scopes.Tasks);
			state = RequestAuthorization(client, new string[] { scopeString });

			if (state == null)
				return null;

			client.GoogleTasks.AccessToken = state.AccessToken;
			client.GoogleTasks.SetCachedRefreshToken(state);
			return state;
		}

		/// <summary>
		/// Uses the out-of-band callback URL, so the authorization code is entered through
		/// GoogleApiAuthDialog. A null or false dialog result or an empty code returns null.
		/// </summary>
		private static IAuthorizationState RequestAuthorization(NativeApplicationClient client, params string[] scopes) {
			IAuthorizationState state = new AuthorizationState(scopes);
			state.Callback = new Uri(NativeApplicationClient.OutOfBandCallbackUrl);
			Uri authUri = client.RequestUserAuthorization(state);

			GoogleApiAuthDialog auth = new GoogleApiAuthDialog(authUri);
			bool? success = auth.ShowDialog();
			string authCode = auth.AuthCode;
			if (!success.HasValue || !success.Value || string.IsNullOrEmpty(authCode))
				return null;

			return client.ProcessUserAuthorization(authCode, state);
		}

		private IAuthorizationState GetCachedRefreshToken() {
			if (string.IsNullOrEmpty(RefreshToken))
				return null;
			// Splitting on spaces with empty entries removed undoes SetCachedRefreshToken's
			// format: scopes {a, b} are stored as " a b" and parsed back to [a, b].
			return new AuthorizationState(Scopes.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) { RefreshToken = this.RefreshToken };
		}

		private void SetCachedRefreshToken(IAuthorizationState state) {
			// The empty seed puts a space before every scope, so the stored string begins with a
			// space.
			this.Scopes = state.Scope.Aggregate("", (left, append) => left + " " + append);
			this.RefreshToken = state.RefreshToken;
			Properties.Settings.Default.GoogleAPI_Scopes = this.Scopes;
			Properties.Settings.Default.GoogleAPI_RefreshToken = this.RefreshToken;
		}

		/// <summary>
		/// Returns null when the response or its Items is null. Unlike GetTasks, this method does
		/// not catch exceptions from Fetch.
		/// </summary>
		public TaskListInfo[] GetTaskLists() {
			global::Google.Apis.Tasks.v1.Data.TaskLists tasklists = Service.Tasklists.List().Fetch();
			if (tasklists == null || tasklists.Items == null)
				return null;

			List<TaskListInfo> resultTaskLists = new List<TaskListInfo>();
			foreach (global::Google.Apis.Tasks.v1.Data.TaskList tasklist in tasklists.Items)
				resultTaskLists.Add(new TaskListInfo(tasklist.Id) { Name = tasklist.Title });

			return resultTaskLists.ToArray();
		}

		/// <summary>
		/// Any failed fetch, including the fetch for one list's tasks, returns null for the whole
		/// result and discards the lists already built.
		/// </summary>
		public TaskList[] GetTasks() {
			global::Google.Apis.Tasks.v1.Data.TaskLists tasklists = null;
			try {
				tasklists = Service.Tasklists.List().Fetch();
			}
			catch (Exception) {
				return null;
			}
			if (tasklists == null || tasklists.Items == null)
				return null;

			List<TaskList> resultTaskLists = new List<TaskList>();
			foreach (global::Google.Apis.Tasks.v1.Data.TaskList tasklist in tasklists.Items) {
				TaskList list = new TaskList(tasklist.Id) { Name = tasklist.Title };
				global::Google.Apis.Tasks.v1.Data.Tasks tasks = null;
				try {
					tasks = Service.Tasks.List(tasklist.Id).Fetch();
				}
				catch (Exception) {
					return null;
				}
				// A list whose tasks response has no Items is left out of the result instead of
				// being added with no tasks.
				if (tasks == null || tasks.Items == null)
					continue;

				List<Task> resultTasks = new List<Task>();
				foreach (global::Google.Apis.Tasks.v1.Data.Task task in tasks.Items) {
					if (string.IsNullOrEmpty(task.Title))
						continue;

					// Due is parsed with the current culture (null provider) and adjusted to UTC.
					// Tasks with empty titles were skipped above.
					resultTasks.Add(new Task(task.Id) { Title = task.Title, Status = task.Status, Due = task.Due == null ? (DateTime?)null : DateTime.Parse(task.Due, null, System.Globalization.DateTimeStyles.AdjustToUniversal) });
				}
				list.Tasks = resultTasks.ToArray();
				resultTaskLists.Add(list);
			}
			return resultTaskLists.ToArray();
		}
	}
}
