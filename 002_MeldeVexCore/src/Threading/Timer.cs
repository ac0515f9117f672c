using System.Threading;

namespace MeldeVex.Core.Threading
{
	/// <summary>
	/// Tasks state.
	/// </summary>
	public enum TaskState
	{
		/// <summary>
		/// Task is running
		/// </summary>
		Running = 0,

		/// <summary>
		/// Task is stopped.
		/// </summary>
		Stopped = 1
	}

	/// <summary>
	/// timer callback
	/// </summary>
	public delegate void TimerCallback();
}
