using Lanretor.Util;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// The maker's event and timer rules that the game's flows rest on.
	public class LibraryTests
	{
		class Ping : GameEvent { }

		[Fact]
		public void AOnceListenerRunsOnceAndAListenerMayRemoveItselfWhileItRuns()
		{
			Engine.Reset();
			var events = new GameObject("events").AddComponent<EventManager>();
			int once = 0, self = 0, other = 0;
			EventManager.EventDelegate<Ping> selfRemoving = null;
			selfRemoving = e => { self++; events.RemoveListener(selfRemoving); };
			events.AddListenerOnce<Ping>(e => once++);
			events.AddListener(selfRemoving);
			events.AddListener<Ping>(e => other++);

			events.TriggerEvent(new Ping());
			events.TriggerEvent(new Ping());
			events.TriggerEvent(new GameEvent());

			Assert.Equal(new[] { 1, 1, 2 }, new[] { once, self, other });
		}

		[Fact]
		public void ATimerFinishesOnceStoppedAfterItsTime()
		{
			Engine.Reset();
			var timer = new GameObject("timer").AddComponent<CountdownTimer>();
			timer.countdownTime = 1f;
			int finished = 0;
			bool runningAtFinish = true;
			timer.OnTimerFinish += () => { finished++; runningAtFinish = timer.IsRunning; };

			timer.StartTimer();
			Engine.Run(0.5f);
			Assert.Equal(0, finished);
			Engine.Run(1f);

			Assert.Equal(1, finished);
			Assert.False(runningAtFinish);
			Assert.Equal(1f, timer.Timer);
		}
	}
}
