/*
 * Runs a subclass's Worker on its own named thread, with a MessageQueue as input; callers Start
 * it, then Join or Abort it.
 */
using System.Threading;

namespace MeldeVex.Core.Threading
{		
	public abstract class Task
	{		
		private MessageQueue _Input;
		private Thread _Thread;
		
		protected abstract void Worker();
		
		protected Thread Thread
		{
			get { return _Thread; }
		}
		
		public Task(string name)
		{
			_Thread = new Thread(new ThreadStart(this.Worker));
            _Input = new MessageQueue();           
            _Thread.Name = name;
		}
		
		public TaskState TaskState
		{
			get
			{
				// Any state other than Stopped, including Unstarted, counts as Running.
				if (_Thread.ThreadState == ThreadState.Stopped) { return TaskState.Stopped; }
                else { return TaskState.Running; }
			}
		}
		
		public MessageQueue Input
		{
			get { return _Input; }			
		}
				
		public void Start()
		{
			_Thread.Start();
		}
		
		public void Abort()
		{
			_Thread.Abort();
		}
		
		public void Sleep(int time)
		{
			// Sleep is static, so this pauses the calling thread, not the task's.
			Thread.Sleep(time);
		}
		
		public void Join()
		{
			_Thread.Join();
		}
	}
}
