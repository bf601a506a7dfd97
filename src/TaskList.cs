namespace Calleren.Tasks {
	/// <summary>
	/// One task list with its tasks, as GoogleTasks.GetTasks returns it and MainWindow shows it.
	/// </summary>
	class TaskList {
		public string Id { get; private set; }
		public string Name { get; set; }
		public Task[] Tasks { get; set; }

		public TaskList(string id) {
			Id = id;
		}
	}
}
