/*
 * Runs the loading screen as a small state machine: the first Update initializes the resource
 * system, and its pings advance a partial progress value. Once the resource system reports
 * initialization, the configured scene is loaded asynchronously. FixedUpdate turns resource and
 * scene progress into a percentage label. The first run in a process also applies screen, quality
 * and frame-rate settings.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.ResourceSystem;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class Loading : MonoBehaviour
{
    public enum LoadingState
    {
        STARTED,
        LOADING_SCENE,
        LOADING_RESOURCES,
        LOADED
    }
    /// <summary>
    /// Scale applied to the displayed percentage, so the label tops out at 90% when both stages are
    /// complete.
    /// </summary>
    public static float load = 0.9f;

    public Text loadingLabel;

    [SerializeField]
    private int levelID = 1;

    private bool ErrorDevice;

    private AsyncOperation operation;

    private float _resourceLoadProgress = 0f;

    private LoadingState state = LoadingState.STARTED;

    public Canvas canvas;

    /// <summary>
    /// Static, so the one-time settings in Start apply only on the first load of this scene in a
    /// process.
    /// </summary>
    private static bool firstLoad = true;

    public void Awake()
    {
    }

    public void Start()
    {
        Analytics.CustomEvent("LOADING_SCREEN");
        float yInches = Screen.height / Screen.dpi;
        float xInches = Screen.width / Screen.dpi;
        float screenInches = Mathf.Sqrt(((yInches * yInches) + (xInches * xInches)));

        if (firstLoad)
        {
            firstLoad = false;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            QualitySettings.antiAliasing = 4;
            Application.targetFrameRate = 30;
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 30;
            QualitySettings.vSyncCount = 0;
            if (!ErrorDevice)
            {
                ClientAnalitics.logFirstLoad();
            }
        }
    }

    public void FixedUpdate()
    {
        if (ErrorDevice)
        {
            return;
        }
        if (state == LoadingState.LOADING_RESOURCES || state == LoadingState.LOADING_SCENE)
        {
            float readByOperation = operation != null ? operation.progress : 0;
            // Scene progress fills only the share left after resource progress. Example: resources
            // 0.45 and scene 0.5 give 0.45 + 0.55 × 0.5 = 0.725, and times 100 × 0.9 that is
            // 65.25, shown as 65%.
            readByOperation = (1.0f - _resourceLoadProgress) * readByOperation;
            float progress = (_resourceLoadProgress + readByOperation) * 100 * load;
            loadingLabel.text = string.Format("{0:0}%", progress);
        }
    }

    public void Update()
    {
        if (ErrorDevice)
        {
            return;
        }
        switch (state)
        {
            case LoadingState.STARTED: ;

                // The state changes before Init, so this branch runs only once.
                state = LoadingState.LOADING_RESOURCES;
                ResourceInitData initData = new ResourceInitData();
                initData.URL = ProjectConfiguration.Instance.ConfigurationData.RemoteBundlesURL;

                // An empty remote URL means bundles are taken locally.
                initData.LocalBundles = string.IsNullOrEmpty(initData.URL);

                initData.SimulateBundles = false;
                initData.CopyLocalBundles = ProjectConfiguration.Instance.ConfigurationData.CopyLocalBundles;

                ResourceSystem.Instance.OnResourceSystemInited += HandleResourceSystemInited;
                ResourceSystem.Instance.OnLoadOperationPing += OnResourceSystemLoadPing;

                ResourceSystem.Instance.Init(initData);

                break;
        }
    }

    private void HandleResourceSystemInited(bool isSuccess)
    {
        // The handlers are removed before the scene loads, and the scene loads whether or not
        // initialization succeeded.
        ResourceSystem.Instance.OnResourceSystemInited -= HandleResourceSystemInited;
        ResourceSystem.Instance.OnLoadOperationPing -= OnResourceSystemLoadPing;

        Application.backgroundLoadingPriority = ThreadPriority.Low;
        state = LoadingState.LOADING_SCENE;
        operation = SceneManager.LoadSceneAsync(levelID);
    }

    private void OnResourceSystemLoadPing(int pingCount)
    {
        // Each ping sets progress to one hundredth of the ping count; once it reaches 0.45 at ping
        // 45, later pings are ignored.
        if (_resourceLoadProgress < 0.45f)
        {
            _resourceLoadProgress = pingCount * 0.01f;
        }
    }
}
