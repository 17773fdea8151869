/*
 * Defines the time functions the polynomials are built from. Each maps a tick time t to a value,
 * and RefreshTime reports the next time that value may change, with long.MaxValue meaning never.
 * ConstantFunc never changes, EndingFunc holds its value inside a window, InfinityFunc holds it
 * from a start time onward, and ExistFunc gives its value while any of its condition functions is
 * positive. DefaultValue stays 0 unless a subclass sets it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RalmeNex.Polynomials;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class ConstantFunc : IFunc
    {
        float value;

        public ConstantFunc(float value)
        {
            this.value = value;
        }

        public float ValueAt(long t)
        {
            return value;
        }
          
        public long RefreshTime(long t)
        {
            return long.MaxValue;
        }
    }

    public class EndingFunc : IFunc
    {
        protected EndingFunc() {}
        public EndingFunc(float value, long initialTime, long finishTime)
        {
            Value = value;
            InitialTime = initialTime;
            FinishTime = finishTime;
        }

        public EndingFunc(float value, long initialTime, int durationSeconds)
        {
            Value = value;
            InitialTime = initialTime;
            DurationSeconds = durationSeconds;
        }

        public float Value { get; protected set; }
        public float DefaultValue { get; protected set; }
        public long InitialTime { get; protected set; }

        protected int DurationSeconds
        {
            set
            {
                // This setter reads InitialTime, so InitialTime must be set first. For example, 90
                // seconds puts FinishTime 900,000,000 ticks after it.
                FinishTime = TimeSpan.TicksPerSecond * value + InitialTime;
            }
        }

        public long FinishTime { get; protected set; }

        public float ValueAt(long t)
        {
            // The window is open at the start and closed at the end. With InitialTime 100 and
            // FinishTime 200, t = 100 gives DefaultValue, t = 150 and t = 200 give Value, and t =
            // 201 gives DefaultValue.
            if(t > InitialTime && t <= FinishTime)
                return Value;
            return DefaultValue;
        }
          
        public long RefreshTime(long t)
        {
            // Returns the next change point: InitialTime before the window, FinishTime inside it,
            // and never after it.
            if (t >= FinishTime)
                return long.MaxValue;
            if (t >= InitialTime)
                return FinishTime;
            return InitialTime;
        }
    }

    public class ExistFunc : IFunc
    {
        public List<IFunc> ConditionsFuncs;

        public ExistFunc(float value)
        {
            ConditionsFuncs = new List<IFunc>();
            Value = value;
        }

        public float Value { get; protected set; }
        public float DefaultValue { get; protected set; }

        public void AddConditionFunc(IFunc func)
        {
            ConditionsFuncs.Add(func);
        }

        public float ValueAt(long t)
        {
            foreach(var condition in ConditionsFuncs)
            {
                if(condition.ValueAt(t) > 0)
                    return Value;
            }
            // With no conditions, or with none positive at t, the result is DefaultValue.
            return DefaultValue;
        }
          
        public long RefreshTime(long t)
        {
            var time = long.MaxValue;
            // Finds the earliest change time among the conditions. With no conditions, the result
            // stays long.MaxValue.
            foreach(var condition in ConditionsFuncs)
            {
                var timeCondition = condition.RefreshTime(t);
                if(timeCondition < time)
                    time = condition.RefreshTime(t);
            }
            return time;
        }
    }

    public class InfinityFunc : IFunc
    {
        protected InfinityFunc() {}

        public InfinityFunc(float value, long initialTime)
        {
            Value = value;
            InitialTime = initialTime;
        }

        public float Value { get; protected set; }
        public float DefaultValue { get; protected set; }
        public long InitialTime { get; protected set; }

        public float ValueAt(long t)
        {
            // The comparison is strict, so at t equal to InitialTime the value is still
            // DefaultValue.
            if(InitialTime < t)
                return Value;
            return DefaultValue;
        }
          
        public long RefreshTime(long t)
        {
            if (t >= InitialTime)
                return long.MaxValue;
            return InitialTime;
        }
    }
}
