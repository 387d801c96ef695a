/*
 * Shows web content in a native web view placed over a UI rectangle. Start runs as a coroutine: it
 * turns viewZone's rectangle into pixel margins, initializes webViewObject with logging callbacks,
 * then loads either a remote URL or a local page copied out of streaming assets. Separately, the
 * button is moved to a fixed screen height whenever the popup is enabled or given a camera.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections;
using UnityEngine.UI;


namespace Bowling.GUI
{

    public class PopupHTML : IPopup
    {
        public string Url;
        public Image image;
        public Color32 color;

        public WebViewObject webViewObject;
        public Image viewZone;
        public Button btn;

        private Camera _floatingMenuCamera;

        IEnumerator Start()
        {
            this.image.color = color;

            // Margins are computed in canvas units from anchors and offsets, with left =
            // offsetMin.x + anchorMin.x × canvas width. Example: width 1000, anchorMin.x 0.1 and
            // offsetMin.x 20 give 120; right and top are measured inward from the far edges.
            int left = Mathf.RoundToInt(this.viewZone.rectTransform.offsetMin.x + this.viewZone.rectTransform.anchorMin.x * this.viewZone.canvas.GetComponent<RectTransform>().sizeDelta.x);
            int right = Mathf.RoundToInt((1f - this.viewZone.rectTransform.anchorMax.x) * this.viewZone.canvas.GetComponent<RectTransform>().sizeDelta.x - this.viewZone.rectTransform.offsetMax.x);
            int bottom = Mathf.RoundToInt(this.viewZone.rectTransform.offsetMin.y + this.viewZone.rectTransform.anchorMin.y * this.viewZone.canvas.GetComponent<RectTransform>().sizeDelta.y);
            int top = Mathf.RoundToInt((1f - this.viewZone.rectTransform.anchorMax.y) * this.viewZone.canvas.GetComponent<RectTransform>().sizeDelta.y - this.viewZone.rectTransform.offsetMax.y);


            // Converts each margin to pixels with the canvas X scale for all four sides, rounding
            // down; with scale 0.5, the 120 above becomes 60.
            left = Mathf.FloorToInt(viewZone.canvas.GetComponent<RectTransform>().localScale.x * left);
            right = Mathf.FloorToInt(viewZone.canvas.GetComponent<RectTransform>().localScale.x * right);
            top = Mathf.FloorToInt(viewZone.canvas.GetComponent<RectTransform>().localScale.x * top);
            bottom = Mathf.FloorToInt(viewZone.canvas.GetComponent<RectTransform>().localScale.x * bottom);

            webViewObject.enabled = true;
            webViewObject.Init((msg) =>
            {
                Debug.Log(string.Format("CallFromJS[{0}]", msg));
            }, false,
            "Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53", (msg) =>
            {
                Debug.Log(string.Format("CallOnError[{0}]", msg));
            },
            (msg) =>
            {
                Debug.Log(string.Format("CallOnLoaded[{0}]", msg));
            }, true);
            webViewObject.SetMargins(left, top, right, bottom);
            webViewObject.SetVisibility(true);
            // Addresses starting with http load as given with spaces encoded, and anything else is
            // treated as a file path under streaming assets.
            if (Url.StartsWith("http"))
            {
                webViewObject.LoadURL(Url.Replace(" ", "%20"));
            }
            else
            {
                // The .jpg sibling is copied first so it already sits next to the page in
                // persistent data when the .html loads, and both files must exist in streaming
                // assets or reading fails.
                var exts = new string[] { ".jpg", ".html" };
                foreach (var ext in exts)
                {
                    var url = Url.Replace(".html", ext);
                    var src = System.IO.Path.Combine(Application.streamingAssetsPath, url);
                    var dst = System.IO.Path.Combine(Application.persistentDataPath, url);
                    byte[] result = null;
                    // On Android the streaming path is a URL inside the package, so File I/O
                    // cannot read it and a WWW request is awaited instead.
                    if (src.Contains("://"))
                    {  // for Android
                        var www = new WWW(src);
                        yield return www;
                        result = www.bytes;
                    }
                    else
                    {
                        result = System.IO.File.ReadAllBytes(src);
                    }
                    System.IO.File.WriteAllBytes(dst, result);
                    if (ext == ".html")
                    {
                        webViewObject.LoadURL("file://" + dst.Replace(" ", "%20"));
                        break;
                    }
                }
            }
            yield return null;
        }

        #region Target camera positioning things

        public void SetTargetCamera(Camera cam)
        {
            _floatingMenuCamera = cam;
            UpdateButtonPosition();
        }

        /// <summary>
        /// This does nothing until SetTargetCamera supplies a camera. It maps the button to screen
        /// space, fixes the screen Y at 40 pixels from the bottom, maps back, and copies only the
        /// local Y so X stays put.
        /// </summary>
        private void UpdateButtonPosition()
        {
            if (_floatingMenuCamera != null)
            {
                var pos = RectTransformUtility.WorldToScreenPoint(_floatingMenuCamera, btn.transform.position);
                pos.y = 40;//offest

                var finalPos = _floatingMenuCamera.ScreenToWorldPoint(pos);
                var localFinalPos = btn.transform.parent.InverseTransformPoint(finalPos);

                var newLocalPos = btn.transform.localPosition;
                newLocalPos.y = localFinalPos.y;
                btn.transform.localPosition = newLocalPos;
            }
        }

        void OnEnable()
        {
            UpdateButtonPosition();
        }

        #endregion
    }
}
