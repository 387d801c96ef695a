/*
 * On first launch, while the first_load_application pref is still 0, downloads a test URL in a
 * coroutine run on Director. It then reports to analytics whether the download finished without
 * error.
 */
using UnityEngine;
using System.Collections;

public class CDNDownloadTest {

    private const string URL  = "https://cdn.example/test/access";

   public void StartTest() {
       int isPlayedTest = PlayerPrefs.GetInt("first_load_application",0);
       if (isPlayedTest == 0)
           Client.Core.Director.Instance.StartCoroutine(AsyncLoadFile(URL));
   }

    private IEnumerator AsyncLoadFile(string url)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;

            bool result = string.IsNullOrEmpty(www.error);

            ClientAnalitics.Instance.TestCDN(result);
        }
    }
}
