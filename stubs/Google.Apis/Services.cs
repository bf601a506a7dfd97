// A stand-in for Google's API client library (see README): the Tasks API's list calls, over HTTP
// against Google's server or the one under GOOGLE_API_ROOT.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Google.Apis.Authentication;
using Google.Apis.Requests;
using Google.Apis.Util;
using Newtonsoft.Json;

namespace Google.Apis.Util {
	/// <summary>
	/// The string that an enum value stands for, such as a scope's address.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class StringValueAttribute : Attribute {
		public string Text { get; private set; }

		public StringValueAttribute(string text) {
			Text = text;
		}
	}

	public static class Utilities {
		public static string GetStringValue(Enum value) {
			StringValueAttribute attribute = (StringValueAttribute)Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(StringValueAttribute));
			return attribute == null ? null : attribute.Text;
		}

		/// <summary>
		/// The address of path under Google's root, or under GOOGLE_API_ROOT when that is set.
		/// </summary>
		internal static Uri ApiUri(string googleRoot, string path) {
			string root = Environment.GetEnvironmentVariable("GOOGLE_API_ROOT");
			if (string.IsNullOrEmpty(root))
				root = googleRoot;
			return new Uri(root.TrimEnd('/') + "/" + path);
		}
	}
}

namespace Google.Apis.Requests {
	/// <summary>
	/// One GET of the API, authorized by the service's authenticator. A failed request throws
	/// WebException.
	/// </summary>
	public class ServiceRequest<TResponse> {
		private readonly IAuthenticator authenticator;
		private readonly string path;

		internal ServiceRequest(IAuthenticator authenticator, string path) {
			this.authenticator = authenticator;
			this.path = path;
		}

		public TResponse Fetch() {
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Utilities.ApiUri("https://www.googleapis.com/", path));
			authenticator.Authorize(request);
			using (WebResponse response = request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
				return JsonConvert.DeserializeObject<TResponse>(reader.ReadToEnd(), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
		}
	}
}

namespace Google.Apis.Tasks.v1 {
	public class TasksService {
		public enum Scopes {
			[StringValue("https://www.googleapis.com/auth/tasks")]
			Tasks
		}

		public TasklistsResource Tasklists { get; private set; }
		public TasksResource Tasks { get; private set; }

		public TasksService(IAuthenticator authenticator) {
			Tasklists = new TasklistsResource(authenticator);
			Tasks = new TasksResource(authenticator);
		}
	}

	public class TasklistsResource {
		private readonly IAuthenticator authenticator;

		internal TasklistsResource(IAuthenticator authenticator) {
			this.authenticator = authenticator;
		}

		public ServiceRequest<Data.TaskLists> List() {
			return new ServiceRequest<Data.TaskLists>(authenticator, "tasks/v1/users/@me/lists");
		}
	}

	public class TasksResource {
		private readonly IAuthenticator authenticator;

		internal TasksResource(IAuthenticator authenticator) {
			this.authenticator = authenticator;
		}

		public ServiceRequest<Data.Tasks> List(string tasklist) {
			return new ServiceRequest<Data.Tasks>(authenticator, "tasks/v1/lists/" + Uri.EscapeDataString(tasklist) + "/tasks");
		}
	}
}

namespace Google.Apis.Tasks.v1.Data {
	/// <summary>
	/// The answers of the Tasks API; Items is null when the answer has none, and Due stays the
	/// API's RFC 3339 string.
	/// </summary>
	public class TaskLists {
		public IList<TaskList> Items { get; set; }
	}

	public class TaskList {
		public string Id { get; set; }
		public string Title { get; set; }
	}

	public class Tasks {
		public IList<Task> Items { get; set; }
	}

	public class Task {
		public string Id { get; set; }
		public string Title { get; set; }
		public string Status { get; set; }
		public string Due { get; set; }
	}
}
