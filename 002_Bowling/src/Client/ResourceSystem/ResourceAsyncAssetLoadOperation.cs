/*
 * Wraps one asynchronous load of a named asset from an AssetBundle that is already loaded.
 * StartLoad begins the request, and each keepWaiting poll runs checkIsDone, which marks the
 * operation Done and stores the asset in OutputData, or null when there was no bundle or request.
 */
using UnityEngine;

namespace Client.ResourceSystem
{
    public class ResourceAsyncAssetLoadOperation : ResourceAsyncOperation
    {
        private AssetBundleRequest _request;
        private Object _asset;

        public ResourceAsyncAssetLoadOperation(ResourceAsyncInputData inputData) : base(inputData)
        {
            // Replaces the Done state set by the base constructor, so the holder's queue treats
            // the operation as not started and calls StartLoad.
            State = OperationState.Inited;
        }

        public void StartLoad(AssetBundle bundle)
        {
            State = OperationState.Executing;

            Logger.Global.LogInfo("->Start async load for asset : {0}", InputData.TargetName);

            if (bundle != null)
            {
                _request = bundle.LoadAssetAsync(InputData.TargetName);
            }
            else
            {
                // With no bundle no request is made, so the operation finishes at once and yields
                // a null asset.
                State = OperationState.Done;
            }
        }

        protected override void checkIsDone()
        {
            if (_asset != null)
            {
                State = OperationState.Done;
            }
            else
            {
                if (_request != null)
                {
                    if (_request.isDone)
                    {
                        _asset = _request.asset;
                        State = OperationState.Done;
                    }
                }
                else
                {
                    State = OperationState.Done;
                }
            }

            // OutputData starts as a default struct whose OperationType is None, so the result is
            // built only on the first Done poll; later polls see AssetLoad and change nothing.
            if (IsDone)
            {
                switch (OutputData.OperationType)
                {
                    case OperationType.None:
                        Logger.Global.LogInfo("<-End async load for asset : {0}", InputData.TargetName);
                        OutputData = ResourceAsyncOutputData.AssetLoadData(_asset);
                        break;
                    case OperationType.BundleLoad:
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
