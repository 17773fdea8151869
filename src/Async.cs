using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex
{
    /// <summary>
    /// Async provides coroutine-handling functionality for sequential continuations
    /// </summary>
    public class Async
    {
        #region constructors

        /// <summary>
        /// Wraps a flow of steps; continuations added with Then run once the flow finishes.
        /// </summary>
        public Async(IEnumerator flow)
        {
            if (flow == null)
            {
                throw new ArgumentNullException();
            }
            this.flow = flow;
        }

        public Async(IEnumerable asyncEnumerable)
        {
            if (asyncEnumerable == null)
            {
                throw new ArgumentNullException();
            }
            this.flow = asyncEnumerable.GetEnumerator();
        }

        /// <summary>
        /// Finishes when the action calls back; the value passed to the callback becomes Value.
        /// </summary>
        public Async(Action<Action<object>> action)
        {
            RunAction(action);
        }

        public Async(Action<Action> action)
        {
            RunAction(action);
        }

        protected Async()
        { }

        #endregion

        #region private variables

        private IEnumerator flow; // the coroutine that represents the work item
        private object lastResult; // stores the result of the previous operation

        private object value;

        private bool completed; // flag to determine whether this Async has completed
        private bool isRunning; // flag to determine whether this Async is currently running (can then not allow addition or resumption of flows)

        // this list holds all "continuation" calls, i.e. successive Async operations started after this one finishes
        private List<Action<Async>> continuations = new List<Action<Async>>();

        #endregion

        #region static methods

        public static void Run(IEnumerable flow, Action callback)
        {
            var coroutine = new Async(flow.GetEnumerator());
            coroutine.Then(
                _ => { callback(); }
            );
            coroutine.RunFlow();
        }

        public static void Run<T>(IEnumerable flow, Action<T> callback)
        {
            var coroutine = new Async<T>(flow.GetEnumerator());
            coroutine.Then(
                async => { callback(async.GetValue<T>()); }
            );
            coroutine.RunFlow();
        }

        #endregion

        #region methods

        /// <summary>
        /// Provide a function to be executed after completion of this Async
        /// </summary>
        public void Then(Action<Async> action)
        {
            // Registering after completion runs the action at once, so no continuation is missed.
            if (completed)
            {
                action(this);
            }
            else
            {
                continuations.Add(action);
            }
        }

        /// <summary>
        /// Returns the last plain value the flow produced, or the default for T when it is null.
        /// </summary>
        public T GetValue<T>()
        {
            if (lastResult != null)
            {
                return (T)lastResult;
            }
            return default(T);
        }

        public object Value
        {
            get
            {
                // Reading Value before completion throws, so only read it from continuations or
                // after the flow has finished.
                if (!completed)
                {
                    throw new InvalidOperationException();
                }
                return value;
            }
        }

        /// <summary>
        /// Resumes a paused parent flow once a sub flow it was waiting on finishes. After
        /// completion this does nothing.
        /// </summary>
        protected void ContinueWithResult(object result)
        {
            if (completed) return;
            lastResult = result;
            if (!isRunning)
            {
                RunFlow();
            }
        }

        protected virtual void SetValue(object value)
        {
            this.value = value;				
        }

        protected void StartRunning()
        {
            isRunning = true;
        }

        protected void PauseRunning()
        {
            isRunning = false;
        }

        /// <summary>
        /// Continuations added while others are running are picked up by the loop, and each one
        /// runs exactly once.
        /// </summary>
        protected void FinishRunning(object result)
        {
            isRunning = false;
            completed = true;
            SetValue(result);
            while (continuations.Count > 0)
            {
                var currentContinuations = new List<Action<Async>>(continuations);
                continuations.Clear();
                foreach (var a in currentContinuations)
                {
                    a(this);
                }
            }

            continuations.Clear();
        }

        #endregion

        #region private methods

        private IEnumerator Flow
        {
            get
            {
                return flow;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                if (isRunning || completed)
                {
                    throw new InvalidOperationException();
                }
                flow = value;
            }
        }

        // starts the process of running until either a) it ends or b) a stack of flows falls back to an empty flow
        private void RunFlow()
        {
            // Guards against re-entry, for example when a finishing sub flow resumes this flow
            // during its own run.
            if(isRunning)
            {
                return;
            }

            // Set instance state
            this.StartRunning();

            try
            {
                // Move past the method itself C# funkiness
                while (flow != null && flow.MoveNext())
                {
                    // Get the return value of the current flow (ie.the statement after the yield return xxx)
                    object returnValue = flow.Current;
                    // Yielding an Async suspends this flow until that Async finishes; its Value
                    // then becomes the last result.
                    if (returnValue is Async)          // recursive flow call, run the next flow on stack
                    {
                        Async subFlow = (Async)returnValue;
                        subFlow.Then(_ =>
                        {
                            this.ContinueWithResult(_.Value);
                        });
                        if (!subFlow.completed)
                        {
                            subFlow.RunFlow();
                            // Pauses here; the continuation added above restarts this flow through
                            // ContinueWithResult.
                            if (!subFlow.completed) // for now, wait until sub flow completes
                            {
                                this.PauseRunning();
                                return;
                            }
                        }
                    }
                    else                // a simple return, execute the next instruction
                    {
                        lastResult = returnValue;
                    }
                }
                FinishRunning(lastResult);
            }
            finally
            {
                // If a step throws, isRunning is reset so the flow can be resumed later.
                if (!completed)
                {
                    this.PauseRunning();
                }
            }
        }

        private void RunAction(Action<Action<object>> action)
        {
            StartRunning();
            action((a) =>
            {
                FinishRunning(a);
            });
        }

        private void RunAction(Action<Action> action)
        {
            StartRunning();
            action(() =>
            {
                FinishRunning(null);
            });
        }

        #endregion
    }

    public class Async<T> : Async
    {
        #region constructors

        public Async(IEnumerator flow) : base(flow) { }
        public Async(IEnumerable flow) : base(flow) { }

        public Async(Action<Action<T>> action)
        {
            RunAction(action);
        }

        #endregion

        #region methods

        private void RunAction(Action<Action<T>> action)
        {
            StartRunning();
            action((a) =>
            {
                FinishRunning(a);
            });
        }

        /// <summary>
        /// Null becomes default(T) instead of causing a failed unboxing cast.
        /// </summary>
        public new T Value { get { return (base.Value == null) ? default(T) : (T)base.Value; } }

        protected override void SetValue(object value)
        {
            base.SetValue((value == null) ? default(T) : (T)value);
        }

        #endregion
    }

}
