/*
 * Runs Action callbacks after a delay, either once or repeatedly, with timing measured against
 * UnityEngine.Time.time. Update must be called each frame to fire due records; Director does this
 * for its two schedulers. ScheduleRecord stores the absolute due time, the interval and the
 * delegate's target. Scheduling an action first removes any existing records for the same
 * delegate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScheduleRecord
{
    public float Time;
    public float Delay;

    private ScheduleRecord(Action a, float delay, ScheduleRecordType type)

    {
        Delay = delay;
        // The due time is absolute; for example, a delay of 2 at time 10 gives 12.
        Time = delay + UnityEngine.Time.time;
        // The delegate's instance, or null for a static method; UnscheduleAllByTarget matches on
        // it.
        Target = a.Target;
        Action = a;
        Type = type;
    }

    public object Target { get; private set; }
    public Action Action { get; private set; }
    public ScheduleRecordType Type { get; private set; }

    public static ScheduleRecord ArgumentLess(Action a, float delay, ScheduleRecordType type)
    {
        return new ScheduleRecord(a, delay, type);
    }

    public override string ToString()
    {
        return string.Format("Target: {0} action: {1}", Target, Action);
    }
}

public class Scheduler
{
    List<ScheduleRecord> scheduleItems = new List<ScheduleRecord>();

    public void Schedule(Action action, float delayInSeconds)
	{
        internalSchedule(action, delayInSeconds, ScheduleRecordType.Once);
    }

    public void ScheduleUpdate(Action action, float intervalInSeconds)
    {
        internalSchedule(action, intervalInSeconds, ScheduleRecordType.Repeated);
    }

    /// <summary>
    /// The comparison uses delegate equality (same target and method), so a newly created method
    /// group still matches an earlier record.
    /// </summary>
    public void Unschedule(Action action, bool firstOnly = false)
    {
        int count = scheduleItems.Count;
        int i = 0;
        while (i < count)
        {
            // The index advances only when nothing was removed, because RemoveAt shifts the next
            // record into slot i.
            if (scheduleItems[i].Action == action)
            {
                scheduleItems.RemoveAt(i);
                --count;
                if (firstOnly)
                {
                    break;
                }
            }
            else
            {
                ++i;
            }
        }
    }

    public void UnscheduleAllByTarget(object target)
    {
        int count = scheduleItems.Count;
        int i = 0;
        while (i < count)
        {
            if (scheduleItems[i].Target == target)
            {
                scheduleItems.RemoveAt(i);
                --count;
            }
            else
            {
                ++i;
            }
        }
    }

    public void LogAll()
    {
        foreach (var item in scheduleItems)
        {
            Logger.Global.LogInfo("SCHEDULE {0} {1}", item.Target, item.Action.Method.Name);
        }
    }

    public void UnscheduleAll(bool checkItems)
    {
       
        // With checkItems set, each remaining record is logged as an error before clearing;
        // Director passes false.
        if (checkItems && scheduleItems.Count > 0)
        {
            foreach (var item in scheduleItems)
            {
                Logger.Global.LogError("Scheduler error: {0} on {1} wasn't unscheduled properly", item.Action, item.Target);
            }
        }

        scheduleItems.Clear();
    }

    public void Update()
    {
        // The loop condition reads Count each pass, so a record added by an action during the loop
        // is checked in the same pass.
        for (int i = 0; i < scheduleItems.Count; ++i)
        {
            ScheduleRecord rec = scheduleItems[i];

            if (rec.Time <= UnityEngine.Time.time)
            {
                try
                {
                    // Exceptions are caught and logged, so one failing action does not stop the
                    // records after it.
                    rec.Action();
                }
                catch (Exception e)
                {
                    Logger.Global.LogError("Exception during scheduled action {0}", e);
                }

                if (rec.Type == ScheduleRecordType.Once)
                {
                    scheduleItems.Remove(rec);
                    // Stepping back keeps the record that shifted into slot i from being skipped.
                    --i;
                }
                else
                {
                    // A repeating record moves forward one interval per Update. Example: interval
                    // 1, due 5, time 8 gives a next due time of 6, so it fires again on the next
                    // frame until it catches up.
                    rec.Time += rec.Delay;
                }
            }
        }
    }

    void internalSchedule(Action action, float delay, ScheduleRecordType type)
    {
        // After this removal the delegate has at most one record.
        Unschedule(action);

        // A delay of zero or less runs the action right away. A repeating record with such a delay
        // keeps Time at its creation time, so it fires on every Update.
        if (delay <= 0)
        {
            action();

            if (type == ScheduleRecordType.Repeated)
            {
                ScheduleRecord rec = ScheduleRecord.ArgumentLess(action, delay, type);
                scheduleItems.Add(rec);
            }
        }
        else
        {
            ScheduleRecord rec = ScheduleRecord.ArgumentLess(action, delay, type);
            scheduleItems.Add(rec);
        }
    }
}
