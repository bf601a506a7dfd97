// A stand-in for Google's OAuth and Tasks servers (see README): one account, read from a JSON data
// file, served over HTTP. Sign-in is not rebuilt: the consent page hands out a code without a
// password.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GoogleServer {
	public class Server {
		private readonly HttpListener listener = new HttpListener();
		private readonly JArray lists;
		private readonly HashSet<string> codes = new HashSet<string>();
		private readonly HashSet<string> refreshTokens;
		private readonly HashSet<string> accessTokens = new HashSet<string>();

		/// <summary>
		/// address is the listener's prefix, such as http://127.0.0.1:8931/. The data file holds
		/// "lists" (id, title and "tasks" in the Tasks API's shape) and may hold "refresh_tokens"
		/// already granted.
		/// </summary>
		public Server(string address, string dataFile) {
			JObject data = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(dataFile), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
			lists = (JArray)data["lists"] ?? new JArray();
			refreshTokens = new HashSet<string>(data["refresh_tokens"] == null ? new string[0] : data["refresh_tokens"].Values<string>());
			listener.Prefixes.Add(address);
		}

		public void Start() {
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop() {
			listener.Close();
		}

		private void Serve() {
			while (true) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				}
				catch (Exception) {
					return;
				}
				try {
					Answer(context);
				}
				catch (Exception e) {
					Console.Error.WriteLine(e);
				}
				finally {
					context.Response.Close();
				}
			}
		}

		private void Answer(HttpListenerContext context) {
			HttpListenerRequest request = context.Request;
			string[] path = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
			string route = string.Join("/", path);

			if (request.HttpMethod == "GET" && route == "o/oauth2/auth") {
				string code = Guid.NewGuid().ToString("N");
				codes.Add(code);
				// The query's client_id, redirect_uri and scope are ignored here, whereas Google
				// checks them before it shows a code.
				Send(context.Response, 200, "text/html", "<html><body><p>Copy this code into the program:</p><p><b>" + code + "</b></p></body></html>");
			}
			else if (request.HttpMethod == "POST" && route == "o/oauth2/token") {
				Token(context);
			}
			else if (request.HttpMethod == "GET" && (route == "tasks/v1/users/@me/lists" || (path.Length == 5 && route.StartsWith("tasks/v1/lists/") && path[4] == "tasks"))) {
				string authorization = request.Headers["Authorization"] ?? "";
				if (!authorization.StartsWith("Bearer ") || !accessTokens.Contains(authorization.Substring(7))) {
					SendJson(context.Response, 401, new JObject { ["error"] = "unauthorized" });
					return;
				}
				if (route == "tasks/v1/users/@me/lists")
					SendJson(context.Response, 200, new JObject { ["items"] = new JArray(lists.Select(l => new JObject { ["id"] = l["id"], ["title"] = l["title"] })) });
				else
					Tasks(context, path[3]);
			}
			else {
				SendJson(context.Response, 404, new JObject { ["error"] = "not found" });
			}
		}

		/// <summary>
		/// An issued code gives an access and a refresh token; a known refresh token gives a new
		/// access token; anything else is refused as invalid_grant.
		/// </summary>
		private void Token(HttpListenerContext context) {
			NameValueCollection form;
			using (StreamReader reader = new StreamReader(context.Request.InputStream))
				form = HttpUtility.ParseQueryString(reader.ReadToEnd());

			JObject answer = new JObject { ["access_token"] = Guid.NewGuid().ToString("N"), ["token_type"] = "Bearer", ["expires_in"] = 3600 };
			// The form's client_id and client_secret are not checked here, whereas Google's token
			// endpoint refuses a grant from an unknown client or with a wrong secret.
			if (form["grant_type"] == "authorization_code" && form["code"] != null && codes.Remove(form["code"])) {
				string refreshToken = Guid.NewGuid().ToString("N");
				refreshTokens.Add(refreshToken);
				answer["refresh_token"] = refreshToken;
			}
			else if (!(form["grant_type"] == "refresh_token" && form["refresh_token"] != null && refreshTokens.Contains(form["refresh_token"]))) {
				SendJson(context.Response, 400, new JObject { ["error"] = "invalid_grant" });
				return;
			}
			// Access tokens issued here stay accepted for as long as this server runs, although
			// the answer says they expire in 3600 seconds; Google's access tokens stop working
			// once that time has passed.
			accessTokens.Add((string)answer["access_token"]);
			SendJson(context.Response, 200, answer);
		}

		/// <summary>
		/// Like Google's API, a list with no tasks comes back without items.
		/// </summary>
		private void Tasks(HttpListenerContext context, string listId) {
			JToken list = lists.FirstOrDefault(l => (string)l["id"] == listId);
			if (list == null) {
				SendJson(context.Response, 404, new JObject { ["error"] = "no such list" });
				return;
			}
			JObject answer = new JObject();
			if (list["tasks"] != null && list["tasks"].Any())
				answer["items"] = list["tasks"];
			SendJson(context.Response, 200, answer);
		}

		private static void SendJson(HttpListenerResponse response, int status, JObject body) {
			Send(response, status, "application/json", body.ToString());
		}

		private static void Send(HttpListenerResponse response, int status, string contentType, string body) {
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			response.StatusCode = status;
			response.ContentType = contentType + "; charset=utf-8";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
		}
	}

	static class Program {
		static int Main(string[] args) {
			if (args.Length != 2) {
				Console.Error.WriteLine("usage: GoogleServer.exe <address, such as http://127.0.0.1:8931/> <data.json>");
				return 2;
			}
			Server server = new Server(args[0], args[1]);
			server.Start();
			Console.WriteLine("Serving Google's OAuth and Tasks stand-in at " + args[0] + "; Enter or Ctrl+C stops it.");
			Console.ReadLine();
			server.Stop();
			return 0;
		}
	}
}
