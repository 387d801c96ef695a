// Stand-in for unity-webview (WebViewObject): nothing is shown; it keeps what it is given.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public Action<string> OnJS, OnError, OnLoaded;
    public int MarginLeft, MarginTop, MarginRight, MarginBottom;
    public bool Visibility;
    public string Url;

    public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null, Action<string> ld = null, bool enableWKWebView = false)
    {
        OnJS = cb; OnError = err; OnLoaded = ld;
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        MarginLeft = left; MarginTop = top; MarginRight = right; MarginBottom = bottom;
    }

    public void SetVisibility(bool v) { Visibility = v; }

    public void LoadURL(string url) { Url = url; Debug.Log("WebView LoadURL " + url); }
}
