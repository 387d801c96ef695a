/*
 * Moves bowling replay data to and from an HTTP server and reports results through static events.
 * Downloads and uploads each run as a coroutine behind a static flag, so at most one download and
 * one upload are in flight at a time, and later requests wait one frame at a time until the flag
 * clears. Each transfer is limited to TIMEOUT_REPLAY seconds of frame time; a timeout or transport
 * error is reported as code -1, and a numeric response body as the server's error code. The V2
 * upload posts throw details as form fields and, on success, reports a download URL built locally
 * from the same details.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Models;
using Debug = UnityEngine.Debug;

namespace Managers
{
    public class NetworkReplayManager: MonoBehaviour
    {
        /// <summary>
        /// Seconds of accumulated Time.deltaTime a transfer may take; at 60 frames per second, 6.0
        /// allows about 360 frames.
        /// </summary>
        public static float TIMEOUT_REPLAY = 6.0f;//For HTTP WWW; Time, in seconds.
		public static bool isLoadingReplay = false;
		
        public static List<string> upload_replay_url;
        public static List<string> my_replay_url;

		public static event ReplayLoadEventHandler repLoadComplit; 
        public static event ReplayUpLoadEventHandler repUpLoadComplit;
        public static event ReplayLoadErrorEventHandler<Replay_Error> repLoadErrorMsg;
        public static event Action<Replay_Error,List<int>> repUpLoadErrorMsg;

        /// <summary>
        /// Each transfer coroutine waits until its flag is false, sets the flag for its own run and
        /// clears it at the end.
        /// </summary>
        public static bool uploadingReplay = false;
        public static bool downloadingReplay = false;
        public void Init()
        {
            upload_replay_url = new List<string>();
            my_replay_url = new List<string>();
        }


        public void TryLoadReplay(string patch)
        {
            if (!string.IsNullOrEmpty(patch))
            {
                string load_url = ConfigManager.SS_SERVER_URL_REPLAY + "show_test.php?n=" + patch;
                if (patch.Contains("http://") || patch.Contains("https://"))
                {
                    StartCoroutine(GetWWWReplay(patch));
                }
                else
                {
                    StartCoroutine(GetWWWReplay(load_url));
                }
            }
            else if (repLoadErrorMsg != null)
            {
                repLoadErrorMsg(Replay_Error.ERR_NO_LOGIN);
            }
        }

        public void UploadReplayToServer(int p_id, string md5hesh, byte[] replay, List<int> sendTo)
        {
            StartCoroutine(UploadFile(p_id, md5hesh, replay, sendTo));
        }

        public void UploadReplayToServerV2(int p_id, int ballId, int oilId, mdl_Frame throwFrame, int kegsDown, int[] pinInStay, int[] startUpKegs, byte[] replay, List<int> sendTo, uint timeStamp)
        {
            StartCoroutine(UploadFileV2(p_id, ballId, oilId, throwFrame, kegsDown, pinInStay, startUpKegs, replay, sendTo, timeStamp));
        }
		
        IEnumerator GetWWWReplay(string url)
        {
            // Waits for any earlier download to finish; no yield comes between the check and the
            // set below, so no other coroutine can claim the flag in between.
            while (downloadingReplay)
                yield return null;

            downloadingReplay = true;
			isLoadingReplay = true;
			
            var www = new WWW(url);        
            www.threadPriority = ThreadPriority.High;
            float timeout = NetworkReplayManager.TIMEOUT_REPLAY;
            // The countdown uses scaled Time.deltaTime, so it follows game time, and with
            // Time.timeScale at 0 it does not advance.
            while (!www.isDone && timeout >= 0.0f)
            {
                timeout -= Time.deltaTime;
                yield return null;
            }
            
			// Stays -1 for a timeout or transport error; only a body that parses as a whole number
			// replaces it with a server code.
			int error_id = -1;
			if(timeout < 0.0f)
			{                                  
                if (repLoadErrorMsg != null)
                {
				    repLoadErrorMsg((Replay_Error)error_id);
                }
                Debug.LogError("Error Dowload Repalay - " + error_id.ToString() + " " + timeout + " " + Time.realtimeSinceStartup);
			}
            else if(!string.IsNullOrEmpty(www.error) || Int32.TryParse(www.text, out error_id))
			{                                  
                if (repLoadErrorMsg != null)
                {
				    repLoadErrorMsg((Replay_Error)error_id);
                }
                Debug.LogError("Error Dowload Repalay - " + error_id.ToString() + " " + timeout + " " + Time.realtimeSinceStartup);
			}
			else
			{
                if (repLoadComplit != null)
                {
				    // The raw response bytes are passed on undecoded; any body that is not a
				    // number counts as replay data.
				    repLoadComplit(www.bytes);
                }
                Loger.Log("Replay Load Ok ");
			}
            
			isLoadingReplay = false;
			downloadingReplay = false;
            www.Dispose();
        }

        IEnumerator UploadFile(int p_id, string md5hesh, byte[] r_date, List<int> sendTo)
        {
			Debug.Log("Player ID " + p_id);
			string uploadURL = ConfigManager.SS_SERVER_URL_REPLAY + "upload_test.php";
            while (uploadingReplay)
                yield return null;
            
            int oilId = GameParams.GetSetting(SettingType.CHANGE_OIL);
			int ballId = ClientItemManager.selectedBallID;

            uploadingReplay = true;

            WWWForm postForm = new WWWForm();
            postForm.AddBinaryData("r", r_date, "replay");
            postForm.AddField("i", p_id);
            postForm.AddField("p", md5hesh);
            var upload = new WWW(uploadURL, postForm);
            upload.threadPriority = ThreadPriority.Normal;
            float timeout = NetworkReplayManager.TIMEOUT_REPLAY;
            while (!upload.isDone && timeout >= 0.0f)
            {
                timeout -= Time.deltaTime;
                yield return null;
            }

            int error_id = -1;
            if (timeout < 0.0f)
            {
                if (repUpLoadErrorMsg != null)
                {
                    repUpLoadErrorMsg((Replay_Error)error_id, sendTo);
                }
                Debug.LogError("Error Upload Repalay - " + error_id.ToString() + " " + timeout + " " + Time.realtimeSinceStartup);
            }
            else if (!string.IsNullOrEmpty(upload.error) || Int32.TryParse(upload.text, out error_id))
            {
                if (repUpLoadErrorMsg != null)
                {
                    repUpLoadErrorMsg((Replay_Error)error_id, sendTo);
                }
                Debug.LogError("Error Upload Repalay - " + error_id.ToString() + " " + timeout + " " + Time.realtimeSinceStartup);
            }
            else
            {
                if (repUpLoadComplit != null)
                {
                    // The server's response text is passed on unchanged together with the
                    // recipient list.
                    repUpLoadComplit(upload.text, sendTo);
                }
				Debug.Log ("Replay upload complite");
            }
            uploadingReplay = false;
            upload.Dispose();
        }

        IEnumerator UploadFileV2(int p_id, int ballId, int oilId, mdl_Frame throwFrame, int kegsDown, int[] pinInStay, int[] startUp, byte[] r_date, List<int> sendTo, uint timeStamp)
        {
            // The V2 address comes from project configuration, not from ConfigManager.
            string uploadURL = ProjectConfiguration.Instance.ConfigurationData.ReplayUpload;

            while (uploadingReplay)
                yield return null;

            uploadingReplay = true;

            WWWForm postForm = new WWWForm();
            postForm.AddField("ballid", ballId);
            postForm.AddField("oilid", oilId);
            // Pin arrays are sent as 0/1 strings, one character per pin.
            postForm.AddField("startpattern", NetworkReplayManager.ToStringPattern(startUp));
            postForm.AddField("endpattern", NetworkReplayManager.ToStringPattern(pinInStay));
            postForm.AddField("kegsdown", kegsDown);
            postForm.AddField("playerid", p_id.ToString());
            postForm.AddField("unixtime", timeStamp.ToString());
            postForm.AddBinaryData("r", r_date, "replay");

            var upload = new WWW(uploadURL, postForm);

            upload.threadPriority = ThreadPriority.Normal;

            // Built from the same values as the form fields, this URL is what the success event
            // receives; on success the server's reply body is not read.
            string replayFileURL = PrepareReplayUrl(p_id, ballId, oilId, throwFrame, kegsDown, pinInStay, startUp, timeStamp);
            float timeout = NetworkReplayManager.TIMEOUT_REPLAY;
            while (!upload.isDone && timeout >= 0.0f)
            {
                timeout -= Time.deltaTime;
                yield return null;
            }
            int error_id = -1;
            // Because of short-circuit order, a timeout or transport error skips the parse and
            // error_id stays -1.
            if (timeout < 0.0f || !string.IsNullOrEmpty(upload.error) || Int32.TryParse(upload.text, out error_id))
            {
                if (repUpLoadErrorMsg != null)
                {
                    repUpLoadErrorMsg((Replay_Error)error_id, sendTo);
                }
                Debug.LogError("Error Upload Repalay - " + error_id.ToString() + " " + timeout + " " + Time.realtimeSinceStartup);
            }
            else
            {
                repUpLoadComplit(replayFileURL, sendTo);
            }
            uploadingReplay = false;
            upload.Dispose();
        }

        /// <summary>
        /// Joins the configured download base, the V2 file name and a .rep extension; with a null
        /// frame the name is empty, so the result is the base followed by .rep.
        /// </summary>
        public string PrepareReplayUrl(int p_id, int ballId, int oilId, mdl_Frame throwFrame, int kegsDown, int[] pinInStay, int[] startUpKegs, uint timeStamp)
        {
            string fileName = GenerateReplayNameV2(p_id, ballId, oilId, throwFrame, pinInStay, startUpKegs, kegsDown, timeStamp);
            string replayFileURL = string.Format("{0}{1}.rep", ProjectConfiguration.Instance.ConfigurationData.ReplayDownload, fileName);
            return replayFileURL;
        }

        private string GenerateReplayName(int ballId, int oilId, mdl_Frame throwFrame, int[] pinInStay, int kegsDown)
        {
            string fileName = string.Empty;
            if (throwFrame != null)
            {
                if (throwFrame.isStrike)
                {
                    fileName = string.Format("replay_strike_{0}_{1}", ballId, oilId);
                }
                else
                {
                    // throughIndex becomes one less than the first index whose isThrough is false:
                    // [true, true, false] gives 1 and [true, false] gives 0. If no entry is false,
                    // or the first one is, it falls back to the last index; an empty list leaves
                    // it at -1, and then only the error is logged.
                    int throughIndex = -1;
                    for (int i = 0, icnt = throwFrame.isThrough.Count; i < icnt; i++)
                    {
                        if (!throwFrame.isThrough[i])
                        {
                            throughIndex = i - 1;
                            break;
                        }
                    }

                    if (throughIndex < 0)
                    {
                        throughIndex = throwFrame.isThrough.Count - 1;
                    }

                    if (throughIndex >= 0)
                    {
                        // A positive index encodes the pins left standing after throw throughIndex
                        // - 1, or the frame's last throw when kegsUpAfterThrough has no such
                        // entry. Index 0 gives the shorter split0 name with no pin string.
                        if (throughIndex > 0)
                        {
                            bool[] kegsUp = null;
                            if ((throughIndex - 1) < throwFrame.kegsUpAfterThrough.Count)
                            {
                                kegsUp = throwFrame.kegsUpAfterThrough[throughIndex - 1].kegsUp;
                            }
                            else
                            {
                                kegsUp = throwFrame.GetLastThrow();
                            }

                            StringBuilder firstThrow = new StringBuilder();
                            for (int i = 0, icnt = kegsUp.Length; i < icnt; i++)
                            {
                                firstThrow.Append(kegsUp[i] ? "1" : "0");
                            }
                            fileName = string.Format("replay_split1_{0}_{1}_{2}_{3}", ballId, oilId, firstThrow.ToString(), kegsDown);
                        }
                        else
                        {
                            fileName = string.Format("replay_split0_{0}_{1}_{2}", ballId, oilId, kegsDown);
                        }
                    }
                    else
                    {
                        Logger.Global.LogError("GenerateReplayName: FRAME WITH NO THROW!!");
                    }
                }
            }

            return fileName;
        }

        /// <summary>
        /// Example: ballId 3, oilId 1, startUpKegs {1,1,1}, pinInStay {0,1,0}, kegsDown 2, p_id 42
        /// and timeStamp 1000 give replay_3_1_111_010_2_42_1000. throwFrame is only checked for
        /// null.
        /// </summary>
        private string GenerateReplayNameV2(int p_id, int ballId, int oilId, mdl_Frame throwFrame, int[] pinInStay, int[] startUpKegs, int kegsDown, uint timeStamp)
        {
            string fileName = string.Empty;
            if (throwFrame != null)
            {
                string firstThrow = ToStringPattern(startUpKegs);
                string firstPattern = ToStringPattern(pinInStay);
                fileName = string.Format("replay_{0}_{1}_{2}_{3}_{4}_{5}_{6}", ballId, oilId, firstThrow, firstPattern, kegsDown, p_id, timeStamp);
            }
            return fileName;
        }

        /// <summary>
        /// Maps each entry to 1 when it is positive and to 0 otherwise, so {2, 0, -1} becomes 100;
        /// an empty array gives an empty string.
        /// </summary>
        private static string ToStringPattern(int[] kegs)
        {
            StringBuilder firstPattern = new StringBuilder();
            for (int i = 0, icnt = kegs.Length; i < icnt; i++)
            {
                firstPattern.Append(kegs[i] > 0 ? "1" : "0");
            }
            return firstPattern.ToString();
        }
    }
}
