/*
 * Base for one load step, usable as a Unity CustomYieldInstruction. IsPreparedForProcess asks the
 * data provider about Meta and moves the state from None or Pending to Inited, Pending or
 * ForceEnded. Each read of keepWaiting then moves Inited to Processing and calls UpdateOperation
 * until the subclass sets Ended. The loaded result is put in Resource.
 */
using System.IO;
using UnityEngine;

namespace Client.ResourceSystem
{
    public abstract class ResourceOperation   : CustomYieldInstruction
    {
        protected ResourceOperation(
        ResourceMeta meta, 
        IResourceOperationDataProvider dataProvider
) 
        {
            Meta = meta;
            _dataProvider = dataProvider;
            State = ResourceOperationState.None;
            // Resource.Empty() is what stays when an operation ends without loading, for example
            // when it is ForceEnded because its asset was already loaded.
            Resource = Client.ResourceSystem.Resource.Empty();
        }

        //public
        public readonly ResourceMeta Meta;

        public ResourceOperationState State { get; protected set; }

        public bool IsDone
        {
            get
            {
                return State == ResourceOperationState.Ended || State == ResourceOperationState.ForceEnded;
            }
        }

        public Resource Resource { get; protected set; }

        private bool IsInProgress
        {
            get
            {
                return State == ResourceOperationState.Processing;
            }
        }

        /// <summary>
        /// Unity reads this every frame while a coroutine yields on the operation, and the queue
        /// reads it by hand. The first read after Inited switches to Processing and runs
        /// UpdateOperation at once. In None or Pending nothing runs and true is returned, so a
        /// waiter keeps waiting.
        /// </summary>
        public override bool keepWaiting
        {
            get
            {
                if(State == ResourceOperationState.Inited)
                {
                    State = ResourceOperationState.Processing;
                }
                if(IsInProgress)
                {
                    UpdateOperation();
                }
                return !IsDone;
            }
        }

        /// <summary>
        /// Acts only in None or Pending. NotLoaded runs PrepareForExecution and moves to Inited,
        /// LoadInProgress moves to Pending so a later call checks again, and Loaded ends the
        /// operation without loading. Any other state is left alone. Returns true only for Inited,
        /// so an operation already Processing is never handed out again.
        /// </summary>
        public bool IsPreparedForProcess()
        {
            switch(State)
            {
                case ResourceOperationState.None:
                case ResourceOperationState.Pending:
                {
                    switch(_dataProvider.GetAssetState(Meta))
                    {
                        case ResourceState.NotLoaded:
                        {
                            PrepareForExecution();
                            State = ResourceOperationState.Inited;
                            break;
                        }
                        case ResourceState.LoadInProgress:
                        {
                            State = ResourceOperationState.Pending;
                            break;
                        }
                        case ResourceState.Loaded:
                        {
                            State = ResourceOperationState.ForceEnded;
                            break;
                        }
                    }
                    break;
                }
            }
            return State == ResourceOperationState.Inited;
        }

        /// <summary>
        /// A paused operation is checked again by the next IsPreparedForProcess. If the provider
        /// still reports NotLoaded, PrepareForExecution runs again.
        /// </summary>
        public void Pause()
        {
            State = ResourceOperationState.Pending;
        }

        /// <summary>
        /// Counts as done for IsDone, but Resource is left as it is.
        /// </summary>
        public void ForceEnd()
        {
            State = ResourceOperationState.ForceEnded;
        }

        protected abstract void PrepareForExecution();
        protected abstract void UpdateOperation();

        /// <summary>
        /// Joins the provider's bundle root with Meta.Name through Path.Combine; for example, a
        /// root of "Bundles" and a name of "ui" give "Bundles/ui".
        /// </summary>
        protected string GetCombinedPath()
        {
            return Path.Combine(_dataProvider.GetAssetBundleRootDirectory(), Meta.Name);
        }
        
        protected readonly IResourceOperationDataProvider _dataProvider;
    }
}
