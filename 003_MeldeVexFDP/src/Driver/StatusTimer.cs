/*
 * A single shared timer. Each time it fires, it queues a RequestStatus on MainTask's input, so the
 * status is polled through the normal request queue.
 */
using System.Threading;

namespace MeldeVex.FDP.Driver
{
	public sealed class StatusTimer
	{
		private static StatusTimer _Instance;

		private MeldeVex.Core.Threading.Timer _Timer;

		private void TimeoutHandler()
		{
			MainTask.Instance.Input.Insert(new RequestStatus());
		}

		private StatusTimer()
		{
			_Timer = new MeldeVex.Core.Threading.Timer(TimeoutHandler);
		}

		public static StatusTimer Instance
		{
			get
			{
				if (_Instance == null)
				{
					_Instance = new StatusTimer();
				}
				return _Instance;
			}
		}

		/// <summary>
		/// This is static and is read on each ReStart, so set it before restarting the timer.
		/// </summary>
		public static int Timeout { get; set; }

		public void ReStart()
		{
			_Timer.Start(Timeout);
		}

		public void Stop()
		{
			_Timer.Stop();
		}

	}
}
