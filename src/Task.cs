using System;

namespace Calleren.Tasks {
	/// <summary>
	/// One task. Status is the API's string ("needsAction" or "completed"); Due is null when the
	/// task has no due date.
	/// </summary>
	class Task {
		public string Id { get; private set; }
		public string Title { get; set; }
		public string Status { get; set; }
		public DateTime? Due { get; set; }

		public Task(string id) {
			Id = id;
		}
	}
}
