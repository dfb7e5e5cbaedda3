/*
 * Tests drive the shared static TimerManager frame by frame and check when completion callbacks
 * fire; Dispose clears it after each test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TimerTests : IDisposable {
	/// <summary>
	/// Advances the host one frame before each timer update.
	/// </summary>
	static void Frames(int count) {
		for (int i = 0; i < count; i++) {
			Host.Frame();
			TimerManager.UpdateTimers();
		}
	}

	public void Dispose() {
		TimerManager.DestroyAndCleanUp();
	}

	[Fact]
	public void StartedTimerFiresOnceEvenAcrossAPauseAndAFullPoolRefuses() {
		int fired = 0;
		TimerManager.AddTimer();
		Assert.True(TimerManager.StartTimer(0.5f, () => fired++));
		Assert.False(TimerManager.StartTimer(0.5f, () => fired++));
		// The assertions expect the half-second timer to fire on exactly the 30th frame, then
		// never again.
		Frames(29);
		Assert.Equal(0, fired);
		Frames(1);
		Assert.Equal(1, fired);
		Frames(60);
		Assert.Equal(1, fired);
		TimerManager.PauseAllTimers(true);
		Frames(60);
		TimerManager.PauseAllTimers(false);
		Frames(60);
		Assert.Equal(1, fired);
	}

	[Fact]
	public void ParameterTimersPassTheirIdsAndPauseStopAndRemoveKeepTheirBounds() {
		var fired = new List<string>();
		for (int i = 0; i < 3; i++) TimerManager.AddTimer();
		TimerClass.EvntTimerCompleted stopped = () => fired.Add("stopped");
		TimerManager.StartTimer(0.1f, 7, 3, (id, objectId) => fired.Add(id + "/" + objectId));
		TimerManager.StartTimer(0.1f, stopped);
		TimerManager.StartTimer(0.1f, () => fired.Add("other"));
		TimerManager.StopTimer(stopped);
		// Indices 3 and -1 lie outside the three added timers; the final assertion expects the
		// running timers to be left untouched.
		TimerManager.RemoveTimer(3);
		TimerManager.RemoveTimer(-1);
		TimerManager.PauseAllTimers(true);
		Frames(60);
		Assert.Empty(fired);
		TimerManager.PauseAllTimers(false);
		Frames(6);
		// The stopped callback never fires, and the other two fire in the order they were started.
		Assert.Equal(new[] { "7/3", "other" }, fired);
	}
}
