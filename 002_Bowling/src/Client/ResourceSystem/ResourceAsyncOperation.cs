/*
 * Base class for queued resource loads that coroutines can also yield on. Each keepWaiting poll
 * runs the subclass's checkIsDone and reports whether State has reached Done. Subclasses move
 * State from Inited to Executing when loading starts and to Done in checkIsDone, storing the
 * result in OutputData for InvokeCallback.
 */
using UnityEngine;

namespace Client.ResourceSystem
{
    public abstract class ResourceAsyncOperation : CustomYieldInstruction
    {
        public ResourceAsyncOperationHandler Callback;

        public ResourceAsyncOperation(ResourceAsyncInputData inputData)
        {
            InputData = inputData;
            Type = inputData.OperationType;
            State = OperationState.Done;
        }

        public enum OperationState
        {
            Inited,
            Executing,
            Done
        }

        public enum OperationType
        {
            None,
            AssetLoad,
            BundleLoad
        }

        public OperationType Type { get; private set; }

        public OperationState State { get; protected set; }

        public ResourceAsyncInputData InputData { get; protected set; }

        public ResourceAsyncOutputData OutputData { get; protected set; }

        public bool IsDone => State == OperationState.Done;

        public override bool keepWaiting
        {
            get
            {
                // Polling has side effects: it may advance State and fill OutputData.
                checkIsDone();
                return !IsDone;
            }
        }

        protected abstract void checkIsDone();

        public void InvokeCallback()
        {
            if (Callback != null)
            {
                // The object passed is null when the load failed or found no bundle.
                Callback(OutputData.TargetObject);
            }
        }
    }
}
