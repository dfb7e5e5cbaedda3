/*
 * One-shot countdown: StartStopTimer resets and arms it, then UpdateTimer must be called once per
 * frame to add Time.deltaTime. On reaching waitingTime the timer disarms itself and calls
 * whichever completion callbacks are set.
 */
using UnityEngine;

public class TimerClass {
	private float timer=0.0f;
	private float waitingTime=2.0f;
	private bool isActive=false;
	private bool isPaused=false;
	
	private int timerID=-1;
	private int objectID=-1; //IF YOU ARE USING MORE THAN ONE OBJECT WITH THIS CLASS, neded to know whick object this timer belongs to
	
	//delegate
	public delegate void EvntTimerClassCompleted(int ID,int theObjectID); //WITH THIS METHOD, YOU CAN USE YOUR CUSTOM PARAMETERS
	public EvntTimerClassCompleted E_EvntTimerClassCompleted;
	
	public delegate void EvntTimerCompleted();
	public EvntTimerCompleted E_EvntTimerCompleted;
	

	
	public void setTimerCompletedParametersCallback(EvntTimerClassCompleted newcallback)
	{
		this.E_EvntTimerClassCompleted = newcallback;
	}
	
	public void setTimerCompletedCallback(EvntTimerCompleted newcallback)
	{
		this.E_EvntTimerCompleted = newcallback;
	}


	
	public bool GetTimerIsActive()
	{
		return isActive;
	}
	
	public float GetTimerValue()
	{
		return timer;
	}
	
	public float GetWaitingTimer()
	{
		return waitingTime;
	}
	
	public int GetTimerID()
	{
		return this.timerID;
	}
	
	public int GetTimerObjectID()
	{
		return this.objectID;
	}
	
	/// <summary>
	/// Only stops UpdateTimer from counting; isActive stays true, so a paused timer still counts as
	/// in use.
	/// </summary>
	public void PauseTimer(bool thePause)
	{
		isPaused=thePause;
	}
	
	public void StartStopTimer(float waitValue, bool theValue, int theID, int theObjectID)
	{
		waitingTime=waitValue;
		objectID=theObjectID;
		timerID=theID;
		timer=0.0f;
		isActive=theValue;
		isPaused=false;
	}

	
	public void UpdateTimer()
	{
		
		
		if(isActive==true && isPaused==false)
		{
			timer+=Time.deltaTime;
			if(timer>=waitingTime)
			{
				// Resetting before the callbacks lets a callback rearm this timer through
				// StartStopTimer without it being switched off afterwards.
				timer=0.0f;
				isActive=false;
				
				if(E_EvntTimerClassCompleted!=null)		E_EvntTimerClassCompleted(timerID, objectID);
				if(E_EvntTimerCompleted!=null)			E_EvntTimerCompleted();
				
			}
		}
	}
}
