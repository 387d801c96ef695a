// Stand-in for unity-webview (WebViewObject): nothing is shown; the URL it is asked to load is logged.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null, Action<string> ld = null, bool enableWKWebView = false) { }

    public void SetMargins(int left, int top, int right, int bottom) { }

    public void SetVisibility(bool v) { }

    public void LoadURL(string url) { Debug.Log("WebView LoadURL " + url); }
}
