using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Calleren.Tasks.Tests {
	/// <summary>
	/// GoogleTasks as MainWindow uses it, against the stand-in server of stubs/GoogleServer with the
	/// sample account, starting from the refresh token that the sample data holds, for a user west
	/// of UTC, where a due date turned into local time would fall on the day before.
	/// </summary>
	public class GoogleTasksTests : IDisposable {
		private readonly GoogleServer.Server server;

		public GoogleTasksTests() {
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();

			server = new GoogleServer.Server(address, "sample-data.json");
			server.Start();
			Environment.SetEnvironmentVariable("GOOGLE_API_ROOT", address);
			Properties.Settings.Default.GoogleAPI_RefreshToken = "sample-refresh-token";
			Properties.Settings.Default.GoogleAPI_Scopes = "https://www.googleapis.com/auth/tasks";
			Environment.SetEnvironmentVariable("TZ", "America/New_York");
			TimeZoneInfo.ClearCachedData();
		}

		public void Dispose() {
			server.Stop();
			Environment.SetEnvironmentVariable("TZ", null);
			TimeZoneInfo.ClearCachedData();
		}

		[Fact]
		public void GetTasksReturnsTheListsWithTheirTitledTasks() {
			TaskList[] lists = new GoogleTasks().GetTasks();

			// "Someday" has no tasks, so the server sends no items and the list is left out.
			TaskList work = Assert.Single(lists);
			Assert.Equal("list-work", work.Id);
			Assert.Equal("Work", work.Name);
			Assert.Equal(new[] { "Send the report", "Call the bank" }, work.Tasks.Select(t => t.Title));
			Assert.Equal(new[] { "needsAction", "completed" }, work.Tasks.Select(t => t.Status));
			Assert.Equal(new DateTime(2026, 12, 20), work.Tasks[0].Due.Value);
			Assert.Null(work.Tasks[1].Due);
		}

		[Fact]
		public void GetTaskListsReturnsEveryListsIdAndName() {
			TaskListInfo[] lists = new GoogleTasks().GetTaskLists();

			Assert.Equal(new[] { "list-work", "list-empty" }, lists.Select(l => l.Id));
			Assert.Equal(new[] { "Work", "Someday" }, lists.Select(l => l.Name));
		}

		[Fact]
		public void WithTheServerStoppedGetTasksGivesNullAndGetTaskListsThrows() {
			server.Stop();

			Assert.Null(new GoogleTasks().GetTasks());
			Assert.Throws<WebException>(() => new GoogleTasks().GetTaskLists());
		}
	}
}
