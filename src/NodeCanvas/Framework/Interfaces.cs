namespace NodeCanvas.Framework {

	/// <summary>
	/// Any object that can instantiate a nested graph
	/// </summary>
	public interface IGraphAssignable {
		/// <summary>
		/// Settable, so the owner can swap which graph it instantiates. GetInstances returns an
		/// array, not a single graph.
		/// </summary>
		Graph nestedGraph {get;set;}
		Graph[] GetInstances();
	}

	/// <summary>
	/// Any object that can update
	/// </summary>
	public interface IUpdatable {
		/// <summary>
		/// Because this is named Update, a MonoBehaviour implementing it also receives Unity's
		/// per-frame Update message.
		/// </summary>
		void Update();
	}

	/// <summary>
	///	Any container that has sub blackboard parameters
	/// </summary>
	public interface ISubParametersContainer {
		BBParameter[] GetIncludeParseParameters();
	}

	/// <summary>
	/// Any container that has direct reference to tasks. NOT Containers like graphs/states/actors/blackboards. Only tasks directly and their BBParameters!
	/// </summary>
	public interface ISubTasksContainer {
		Task[] GetTasks();
	}

	/// <summary>
	/// Object can have a task assigned on it. Usually used for custom editors that show the task's editor
	/// </summary>
	public interface ITaskAssignable {
		Task task { get; set; }
	}

}
