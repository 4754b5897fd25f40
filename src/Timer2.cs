/*
 * Runs delayed callbacks for any caller through one driver component, plus two helpers that turn
 * milliseconds into display text. AddEvent queues a countdown that shrinks by scaled frame time,
 * while AddEventUnscaleTime queues an absolute due time on the unscaled clock. Only the first
 * Timer2 whose Start runs drives the shared queues and the OnUpdate hook.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class Timer2 : MonoBehaviour
{
	static List<TimerStruct> events = new List<TimerStruct>();
	static List<TimerStruct> unscaleEvents = new List<TimerStruct>();
	public static Update OnUpdate;
	/// <summary>
	/// Set by the first instance to start and never cleared here, so later instances stay passive
	/// in Update.
	/// </summary>
	static bool _isMain = false;
	bool isMain;
	public static void AddEvent(float t, Action e)
	{
		events.Add(new TimerStruct(t, e));
	}

	public static void AddEvent(float t, Action<object> e, object o)
	{
		events.Add(new TimerStruct(t, e, o));
	}
	
	public static void AddEventUnscaleTime(float t, Action e)
	{
		unscaleEvents.Add(new TimerStruct2(t, e));
	}

	public void Start()
	{
		if (_isMain)
		{
			isMain = false;
		}
		else
		{
			isMain = true;
			_isMain = true;
		}
	}

	void Update()
	{
		if (!isMain)
		{
			return;
		}
		if (OnUpdate != null)
		{
			OnUpdate();
		}
		
		// At most one callback fires per frame: after running and removing it, Update returns,
		// which also skips the unscaled list for that frame.
		for (int i = 0; i < events.Count; i++)
		{
			events[i].t -= Time.deltaTime;
			if (events[i].t < 0f)
			{
                // A throwing callback is logged and still removed, so it is not retried.
                try
                {
                    if (events[i].e != null)
                    {
                        events[i].e();
                    }
                    else if (events[i].e2 != null)
                    {
                        events[i].e2(events[i].o);
                    }
                }
                catch (Exception E)
                {
                    Debug.LogError(E);
                }
				events.RemoveAt(i);
                return;
			}
		}

        for (int i = 0; i < unscaleEvents.Count; i++)
        {
			if (unscaleEvents[i].t <= Time.unscaledTime)
            {
                try
                {
                    if (unscaleEvents[i].e != null)
                    {
                        unscaleEvents[i].e();
                    }
                    else if (unscaleEvents[i].e2 != null)
                    {
                        unscaleEvents[i].e2(unscaleEvents[i].o);
                    }
                }
                catch (Exception E)
                {
                    Debug.LogError(E);
                }
				unscaleEvents.RemoveAt(i);
                return;
            }
        }
	}

	public static string TimeTools(long time)
	{
		// time / 1000 is integer division, so milliseconds are truncated before Ceil; e.g. 90500
		// gives 90 s, above 60, shown as 2分 via CeilToInt(1.5). Bounds are strict: exactly 3600 s
		// shows 60分.
		float ss = Mathf.Ceil(time / 1000);
		string lastTimeText = string.Empty;
		if (ss > 86400)
		{
			lastTimeText = Mathf.CeilToInt(ss / 86400) + "天";
		}
		else if (ss > 3600)
		{
			lastTimeText = Mathf.CeilToInt(ss / 3600) + "小时";
		}
		else if(ss > 60)
		{
			lastTimeText = Mathf.CeilToInt(ss / 60) + "分";
		}
		else
		{
			lastTimeText = Mathf.CeilToInt(ss) + "秒";
		}
		return lastTimeText;
	}

	public static string TimeTools2(long time)
	{
		// Builds colon-separated fields without zero padding, adding days, hours and minutes only
		// once reached; e.g. 3725000 ms gives 3725 s and "1:2:5".
		float ss = Mathf.Ceil(time / 1000);
		string lastTimeText = string.Empty;
		if(ss >= 86400)
		{
			lastTimeText += Mathf.FloorToInt(ss/ 86400) + ":";
		}
		if(ss >= 3600)
		{
			lastTimeText += Mathf.FloorToInt((ss%86400) / 3600) + ":";
		}
		if(ss >= 60)
		{
			lastTimeText += Mathf.FloorToInt((ss%3600) / 60) + ":";
		}
		lastTimeText += Mathf.FloorToInt((ss%60));
		return lastTimeText;
	}
}

class TimerStruct
{
	public float t;
	public Action e;
	public Action<object> e2;
	public object o;

	public TimerStruct(float t1, Action e1)
	{
		t = t1;
		e = e1;
	}

	public TimerStruct(float t1, Action<object> e1, object o)
	{
		t = t1;
		e2 = e1;
		this.o = o;
	}
}

class TimerStruct2 : TimerStruct
{
	public TimerStruct2(float t1, Action e1) : base(t1, e1)
	{
		// Stores an absolute due time on the unscaled clock, which Update compares with
		// Time.unscaledTime.
		t = t1 + Time.unscaledTime;
	}

	public TimerStruct2(float t1, Action<object> e1,object o) : base(t1, e1, o)
	{
		t = t1 + Time.unscaledTime;
	}
}
