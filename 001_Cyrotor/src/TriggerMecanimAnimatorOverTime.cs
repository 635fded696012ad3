/*
 * Fires an Animator trigger at random intervals between MinTimeBetweenEvent and
 * MaxTimeBetweenEvent seconds. Start checks the settings, hashes the trigger name and places the
 * first event a random time ahead. Update fires the trigger when the event time falls within the
 * current frame, then reschedules. All instances share one random generator, seeded from the frame
 * count by the first instance to start.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class TriggerMecanimAnimatorOverTime : MonoBehaviour
{
	public float MinTimeBetweenEvent = 5;
	public float MaxTimeBetweenEvent = 25;
	public string EventName = null;

	static System.Random random;
	Animator animator;
	float nextEventTime = -1f;
	int eventId;

	public void Start()
	{
		animator = GetComponent<Animator>();
		if (animator == null)
		{
			Cyrotor.Diagnostics.LogError("Unable to find a Animator component in {0}", this.name);
			this.enabled = false;
		}

		if (EventName == string.Empty)
		{
			Cyrotor.Diagnostics.LogError("EventName is not defined in {0}", this.name);
			this.enabled = false;
		}

		if (MinTimeBetweenEvent <= 0)
		{
			Cyrotor.Diagnostics.LogError("MinTimeBetweenEvent = {0} should be > 0 in {1}", MinTimeBetweenEvent, this.name);
			this.enabled = false;
		}

		if (MaxTimeBetweenEvent <= MinTimeBetweenEvent)
		{
			Cyrotor.Diagnostics.LogError("MaxTimeBetweenEvent = {0} should be > MinTimeBetweenEvent = {1} in {2}", MaxTimeBetweenEvent, MinTimeBetweenEvent, this.name);
			this.enabled = false;
		}

		if (random == null)
		{
			random = new System.Random(Time.frameCount);
		}

		eventId = Animator.StringToHash(EventName);
		float currentTime = Time.time;
		// Starts one average interval in the past and adds random intervals until it reaches now,
		// so objects started together get different phases. With 5 and 25 at time 100, scheduling
		// starts at 85, and draws of 12 and 7 give 97, then 104.
		nextEventTime = currentTime - ((MaxTimeBetweenEvent + MinTimeBetweenEvent) * 0.5f);
		while (nextEventTime < currentTime)
		{
			nextEventTime += GetRandomTime();
		}
	}

	public void Update()
	{
		float currentTime = Time.time;
		float nextFrameTime = currentTime + Time.deltaTime;

		if (nextFrameTime > nextEventTime)
		{
			// Fires only when the event time lies between now and the frame end estimated from the
			// last deltaTime, so each scheduled event fires once.
			if (currentTime <= nextEventTime)
			{
				animator.SetTrigger(eventId);
				float randomNextTime = GetRandomTime();
				nextEventTime += randomNextTime;
			}
			else
			{
				// A missed event, such as after a long frame, is skipped without firing: whole
				// average intervals are dropped and the remainder kept. With an average of 15,
				// time 200 and nextEventTime 160, the delta of 40 gives a count of 2 and a
				// remainder of 10, so scheduling restarts at 190 and moves forward by random
				// intervals.
				float avgTime = ((MaxTimeBetweenEvent + MinTimeBetweenEvent) * 0.5f);
				Cyrotor.Diagnostics.Assert(avgTime > 0);
				float deltaTime = currentTime - nextEventTime;
				float count = Mathf.Floor(deltaTime / avgTime);
				float nextTime = deltaTime - (count * avgTime);
				nextEventTime = currentTime - nextTime;
				while (nextEventTime < currentTime)
				{
					nextEventTime += GetRandomTime();
				}
			}
		}
	}

	float GetRandomTime()
	{
		// NextDouble lies in [0, 1), so the result falls in [Min, Max); Math.Max keeps the width
		// of the range from going negative.
		float result = ((float)random.NextDouble() * (Math.Max(0, MaxTimeBetweenEvent - MinTimeBetweenEvent))) + MinTimeBetweenEvent;
		Cyrotor.Diagnostics.Assert(result > 0);
		return result;
	}
}
