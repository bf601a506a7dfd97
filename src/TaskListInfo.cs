namespace Calleren.Tasks {
	/// <summary>
	/// One task list as GoogleTasks.GetTaskLists returns it: its id and its name.
	/// </summary>
	class TaskListInfo {
		public string Id { get; private set; }
		public string Name { get; set; }

		public TaskListInfo(string id) {
			Id = id;
		}
	}
}
