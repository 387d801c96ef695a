/*
 * Loads one AssetBundle file asynchronously: StartLoad joins the root directory with the bundle
 * name and starts the load, and checkIsDone, polled through keepWaiting, stores the bundle in
 * OutputData once Unity reports completion.
 */
using System.IO;
using UnityEngine;

namespace Client.ResourceSystem
{
    public class ResourceAsyncBundleLoadOperation : ResourceAsyncOperation
    {
        private AssetBundleCreateRequest _loadOperation;

        public ResourceAsyncBundleLoadOperation(ResourceAsyncInputData inputData) : base(inputData)
        {
            State = OperationState.Inited;
        }

        public void StartLoad(string rootPath)
        {
            State = OperationState.Executing;

            Logger.Global.LogInfo("->Start async load for bundle : {0}", InputData.TargetName);

            string request = Path.Combine(rootPath, InputData.TargetName);

            _loadOperation = AssetBundle.LoadFromFileAsync(request);
        }

        protected override void checkIsDone()
        {
            // Needs StartLoad first, as _loadOperation is null until then; the stored bundle is
            // null if the file failed to load.
            if (_loadOperation.isDone)
            {
                Logger.Global.LogInfo("<-End async load for bundle : {0}", InputData.TargetName);
                OutputData = ResourceAsyncOutputData.BundleLoadData(_loadOperation.assetBundle);
                State = OperationState.Done;
            }
        }
    }
}
