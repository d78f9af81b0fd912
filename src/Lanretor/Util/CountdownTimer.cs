using System;
using UnityEngine;

namespace Lanretor.Util
{
	/// <summary>
	/// Counts Timer up from where it stands to countdownTime while running, reporting each frame;
	/// at the end it stops first, so a finish handler can start it again.
	/// </summary>
	public class CountdownTimer : MonoBehaviour
	{
		public float countdownTime;

		public float Timer { get; set; }

		public bool IsRunning { get; private set; }

		public event Action OnTimerStart;
		public event Action<float> OnTimerCount;
		public event Action OnTimerFinish;

		public void StartTimer()
		{
			IsRunning = true;
			if (OnTimerStart != null)
			{
				OnTimerStart();
			}
		}

		public void PauseTimer()
		{
			IsRunning = false;
		}

		public void StopTimer()
		{
			IsRunning = false;
			Timer = 0f;
		}

		public void ResetTimer()
		{
			Timer = 0f;
		}

		void Update()
		{
			if (!IsRunning)
			{
				return;
			}
			Timer = Mathf.Min(Timer + Time.deltaTime, countdownTime);
			if (OnTimerCount != null)
			{
				OnTimerCount(Timer);
			}
			if (Timer >= countdownTime)
			{
				IsRunning = false;
				if (OnTimerFinish != null)
				{
					OnTimerFinish();
				}
			}
		}
	}
}
