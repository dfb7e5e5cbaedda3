/*
 * Static pool of reusable TimerClass objects. AddTimer grows the pool, StartTimer arms the first
 * inactive timer and returns false when none is free, and UpdateTimers must be called each frame
 * to advance active timers. The methods taking an int address timers by list position, not by the
 * id passed to StartTimer.
 */
using UnityEngine;
using System.Collections.Generic;




public static class TimerManager {
	

	private static List<TimerClass> timerList=new List<TimerClass>();
	public static void DestroyAndCleanUp()
	{
		for(int i=timerList.Count-1;i>-1;i--) {
			timerList[i].StartStopTimer(-1,false,-1,-1);
			
			timerList[i].setTimerCompletedParametersCallback(null);
			timerList[i].setTimerCompletedCallback(null);
			
			timerList[i]=null;
		}
		
		timerList.Clear();
	}

	public static void AddTimer() 
	{
		TimerClass aTimer=new TimerClass();

		timerList.Add(aTimer);
	}
	
	public static void RemoveTimer(int timerid)
	{
		if(timerid>-1 && timerid<timerList.Count)
		{
			
			// Disarming and dropping callbacks first keeps any held reference to this timer from
			// firing; timers after it shift down one position.
			timerList[timerid].StartStopTimer(-1,false,-1,-1);
			
			timerList[timerid].setTimerCompletedParametersCallback(null);
			timerList[timerid].setTimerCompletedCallback(null);
			
			timerList.RemoveAt(timerid);
		}
	}
	
	public static void PauseAllTimers(bool theValue)
	{
		for(int o=0;o<timerList.Count;o++) {
			timerList[o].PauseTimer(theValue);
		}
	}
	
	public static void StopAllTimers()
	{
		for(int i=0;i<timerList.Count;i++) {
			
			timerList[i].StartStopTimer(-1,false,-1,-1);
			
			timerList[i].setTimerCompletedParametersCallback(null);
			timerList[i].setTimerCompletedCallback(null);
		}	
	}
	
	public static void PauseTimer(int timerid, bool theValue)
	{
		if(timerid>-1 && timerid<timerList.Count)
		{
			timerList[timerid].PauseTimer(theValue);
			
		}
	}
	
	public static void StopTimerWithParameters(int timerid)
	{
		if(timerid>-1 && timerid<timerList.Count)
		{
			timerList[timerid].setTimerCompletedCallback(null);
			timerList[timerid].setTimerCompletedParametersCallback(null);
			timerList[timerid].StartStopTimer(-1,false,-1,-1);
			
		}
	}
	
	public static void StopTimer(TimerClass.EvntTimerCompleted newcallback)
	{
		for(int o=0;o<timerList.Count;o++) {
			if(timerList[o].GetTimerIsActive()==true)
			{
				// Delegate equality needs the same method and target, so only timers started with
				// an equal callback are stopped.
				if(timerList[o].E_EvntTimerCompleted==newcallback)
				{
					timerList[o].setTimerCompletedCallback(null);
					timerList[o].setTimerCompletedParametersCallback(null);
					timerList[o].StartStopTimer(-1,false,-1,-1);
				}
			}
		}
	}
	
	/// <summary>
	/// Does not reserve the timer; a StartTimer call made before it is armed picks this same one.
	/// </summary>
	public static TimerClass GetUnusedTimer()
	{
		for(int i=0;i<timerList.Count;i++) {
			if(timerList[i].GetTimerIsActive()==false)
			{
				return timerList[i];
			}
		}
		return null;
	}
	
	//THIS METHOD WILL ONLY RESPOND TO A NON-PARAMETER CALLBACK
	public static bool StartTimer(float timerValue, TimerClass.EvntTimerCompleted newcallback)
	{
		for(int i=0;i<timerList.Count;i++) {
			if(timerList[i].GetTimerIsActive()==false)
			{
				// Both callbacks are cleared so a callback left from the timer's previous use
				// can't fire too; id and object id are set to 0.
				timerList[i].setTimerCompletedParametersCallback(null);
				timerList[i].setTimerCompletedCallback(null);
				timerList[i].setTimerCompletedCallback(newcallback);
				timerList[i].StartStopTimer(timerValue,true,0,0);
				return true;
			}
		}	
	
		return false;
	}
	
	public static bool StartTimer(float timerValue, int id, int objectID, TimerClass.EvntTimerClassCompleted newcallback)
	{
		for(int i=0;i<timerList.Count;i++) {
			if(timerList[i].GetTimerIsActive()==false)
			{
				timerList[i].setTimerCompletedCallback(null);
				timerList[i].setTimerCompletedParametersCallback(null);
				timerList[i].setTimerCompletedParametersCallback(newcallback);
				timerList[i].StartStopTimer(timerValue,true,id,objectID);
				return true;
			}
		}	
	
		return false;
	
	}


	
	public static void UpdateTimers()
	{
		
		for(int i=0;i<timerList.Count;i++) {
			// Paused timers are still active and reach UpdateTimer, which skips counting for them.
			if(timerList[i].GetTimerIsActive()==true)
			{
				timerList[i].UpdateTimer();
			}
		}
	}

}
