/*
 * Stores timed windows of an animation. AnimEvent is one start and end time pair, and EventEx
 * keeps several of them in insertion order, so one attack can have more than one window.
 */
using UnityEngine;
using System.Collections.Generic;

// ***********************************************
// Конкретное событие - описание временного интервала 
public class AnimEvent
{
	public 		float	startTime;
	public		float	endTime;
	
	public AnimEvent(float startTime, float endTime)
	{
		this.startTime = startTime;
		this.endTime = endTime;
	}
}

// ***********************************************
// Массив/список событий
public class EventEx
{
	public  	List<AnimEvent>	trailEvents = new List<AnimEvent>();
	
	public EventEx()
	{		
	}
	
	public void addAnimEvent(AnimEvent evt)
	{
		trailEvents.Add(evt);
	}
}
