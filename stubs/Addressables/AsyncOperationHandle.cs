// Stand-in for UnityEngine.ResourceManagement.AsyncOperations (addressable assets package): the
// handles of asynchronous loads. A handle points at an operation that completes on the next frame
// (see OpQueue); copies of a handle share it. A default handle is invalid; a released one too.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed
    }

    public struct AsyncOperationHandle<TObject> : IEnumerator, IOpHandle
    {
        internal readonly AsyncOp<TObject> op;

        internal AsyncOperationHandle(AsyncOp<TObject> op)
        {
            this.op = op;
        }

        AsyncOp IOpHandle.Op => op;

        // The untyped handle of the operation, whose members these share.
        private AsyncOperationHandle Untyped => new AsyncOperationHandle(op);

        public TObject Result => op == null ? default : op.result;

        public bool IsDone => Untyped.IsDone;

        public bool IsValid()
        {
            return Untyped.IsValid();
        }

        // Subscribing after completion calls the handler at once.
        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                if (op != null && value != null)
                {
                    op.AddCompleted(value);
                }
            }
            remove
            {
                if (op != null)
                {
                    op.completed.Remove(value);
                }
            }
        }

        // Completes the operation now.
        public TObject WaitForCompletion()
        {
            Untyped.WaitForCompletion();
            return Result;
        }

        // A coroutine that yields the handle waits until it is done.
        object IEnumerator.Current => null;

        bool IEnumerator.MoveNext()
        {
            return ((IEnumerator)Untyped).MoveNext();
        }

        void IEnumerator.Reset()
        {
        }
    }

    public struct AsyncOperationHandle : IEnumerator, IOpHandle
    {
        internal readonly AsyncOp op;

        internal AsyncOperationHandle(AsyncOp op)
        {
            this.op = op;
        }

        AsyncOp IOpHandle.Op => op;

        // A handle that is already done and succeeded (for the stand-ins that hand one out).
        internal static AsyncOperationHandle Done()
        {
            AsyncOp<object> done = new AsyncOp<object>(op => null);
            done.Complete();
            return new AsyncOperationHandle(done);
        }

        public object Result => op == null ? null : op.ResultObject;

        public bool IsDone => op != null && op.isDone;

        public bool IsValid()
        {
            return op != null && op.valid;
        }

        public object WaitForCompletion()
        {
            if (op != null)
            {
                op.Complete();
            }
            return Result;
        }

        object IEnumerator.Current => null;

        bool IEnumerator.MoveNext()
        {
            return IsValid() && !IsDone;
        }

        void IEnumerator.Reset()
        {
        }
    }

    // What Addressables.Release needs of either handle.
    internal interface IOpHandle
    {
        AsyncOp Op { get; }
    }

    // An operation: `work` runs when it completes and gives the result (or throws / fails).
    internal abstract class AsyncOp
    {
        internal bool isDone;
        internal bool valid = true;
        internal AsyncOperationStatus status = AsyncOperationStatus.None;

        internal abstract object ResultObject { get; }

        internal abstract void Complete();

        // Runs a handler; an exception in it is logged (as the engine does) unless the host rethrows.
        internal static void Raise(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e) when (!Host.RethrowErrors)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message);
            }
        }
    }

    internal sealed class AsyncOp<TObject> : AsyncOp
    {
        internal TObject result;
        internal readonly List<Action<AsyncOperationHandle<TObject>>> completed = new List<Action<AsyncOperationHandle<TObject>>>();
        readonly Func<AsyncOp<TObject>, TObject> work;

        // work gives the result, or calls Fail and returns default.
        internal AsyncOp(Func<AsyncOp<TObject>, TObject> work)
        {
            this.work = work;
            OpQueue.Add(this);
        }

        internal override object ResultObject => result;

        internal AsyncOperationHandle<TObject> Handle => new AsyncOperationHandle<TObject>(this);

        internal void AddCompleted(Action<AsyncOperationHandle<TObject>> handler)
        {
            if (isDone)
            {
                Raise(() => handler(Handle));
            }
            else
            {
                completed.Add(handler);
            }
        }

        internal void Fail(string error)
        {
            status = AsyncOperationStatus.Failed;
            Debug.LogError(error);
        }

        internal override void Complete()
        {
            if (isDone)
            {
                return;
            }
            isDone = true;
            OpQueue.Remove(this);
            status = AsyncOperationStatus.Succeeded;
            try
            {
                result = work(this);
            }
            catch (Exception e) when (!Host.RethrowErrors)
            {
                result = default;
                Fail(e.GetType().Name + ": " + e.Message);
            }
            if (status == AsyncOperationStatus.Failed)
            {
                result = default;
            }
            foreach (Action<AsyncOperationHandle<TObject>> handler in completed.ToArray())
            {
                Raise(() => handler(Handle));
            }
            completed.Clear();
        }
    }

    // The operations not yet complete; each completes at the start of the next frame
    // (StandIn.Host.EarlyFrame), or at once through WaitForCompletion.
    internal static class OpQueue
    {
        static readonly List<AsyncOp> pending = new List<AsyncOp>();

        static OpQueue()
        {
            Host.EarlyFrame += CompleteAll;
            Host.Resetting += pending.Clear;
        }

        internal static void Add(AsyncOp op)
        {
            pending.Add(op);
        }

        internal static void Remove(AsyncOp op)
        {
            pending.Remove(op);
        }

        static void CompleteAll()
        {
            foreach (AsyncOp op in pending.ToArray())
            {
                op.Complete();
            }
        }
    }
}
