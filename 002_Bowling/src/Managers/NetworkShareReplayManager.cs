/*
 * Sends bowling replays to a remote server and fetches shared replays and replay listings back,
 * reporting results through static events instead of return values. Public request methods build a
 * URL or form and start a coroutine. Each coroutine waits on a WWW request, reads the plain-text
 * reply, raises the matching success or error event, then disposes the request. Upload form fields
 * come from the sended_date dictionary, which Start fills with empty values and each share call
 * replaces. Listeners must subscribe before calling, since results arrive on a later frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Models;

namespace Managers
{
    public class NetworkShareReplayManager : MonoBehaviour
    {
        private string upload_url = "https://replays.bowling.example/replay_shared/upload.php";
        private string show_url = "http://replays.bowling.example/replay_shared/show.php";
        private string getinfo_url = "http://replays.bowling.example/replay_shared/getinfo.php";

        public enum Replay_TYpe
        {
            RT_IS_NONE = 0,
            RT_IS_GAME = 1,
            RT_IS_FRAME = 2
        }

        /// <summary>
        /// Holds the most recent upload form fields, keyed by short field names. It is replaced
        /// wholesale rather than edited, so an upload still in progress keeps the dictionary it was
        /// given.
        /// </summary>
        private Dictionary<string, string> sended_date = new Dictionary<string, string>();

        /// <summary>
        /// Each event starts with an empty delegate, so raising it with no subscribers does
        /// nothing. Being static, subscribers are shared across every instance of this component.
        /// </summary>
        public static event Action<string> replay_share_ok = delegate { };
        public static event Action<int> replay_share_error = delegate { };
        public static event ReplayLoadEventHandler replay_load_ok = delegate { };
        public static event Action<int> replay_load_error = delegate { };
        public static event ReplayInfoLoaded replay_info_loaded = delegate { };
        public static event ReplaySharedErrorHandler replay_info_error = delegate { };

        void Start()
        {
            GeneredNull();
        }

        public void ShareReplayToServer(int user_id, string password, byte[] replay, string fb_id = "",
            Replay_TYpe replay_type = Replay_TYpe.RT_IS_NONE, int replay_score = 0, int split_id = -1)
        {
            // Input that fails this check is dropped silently: no coroutine starts and no event
            // fires, so callers waiting on replay_share_ok or replay_share_error hear nothing.
            if (user_id > 0 && password != string.Empty && replay.Length > 0)
            {
                Dictionary<string, string> genered_data;
                genered_data = GeneredDate(user_id, password, fb_id, replay_type, replay_score, split_id);

                StartCoroutine(UploadFile(genered_data, replay));
            }
        }

        public void TryLoadReplay(string replay_hash)
        {
            string load_url = show_url + "?h=" + replay_hash;
            StartCoroutine(GetSharedReplay(load_url));
        }

        public void GetLastSharedReplay(int replay_count)
        {
            // The listing methods differ only in the a value and their extra query parameters. All
            // of them hand the reply to GetInfoReplay.
            string load_url = getinfo_url + "?a=1&n=" + replay_count;
            StartCoroutine(GetInfoReplay(load_url));
        }

        public void GetLast300pointReplay()
        {
            string load_url = getinfo_url + "?a=2";
            StartCoroutine(GetInfoReplay(load_url));
        }

        public void GetLast300pointReplay(int replay_count, int split_lvl)
        {
            string load_url = getinfo_url + "?a=3&n=" + replay_count + "&s=" + split_lvl;
            StartCoroutine(GetInfoReplay(load_url));
        }

        public void GetUserFacebookReplay(string facebookID)
        {
            string load_url = getinfo_url + "?a=4&f=" + facebookID;
            StartCoroutine(GetInfoReplay(load_url));
        }

        public void GetUserUserReplay(string userID)
        {
            string load_url = getinfo_url + "?a=5&u=" + userID;
            StartCoroutine(GetInfoReplay(load_url));
        }

        IEnumerator UploadFile(Dictionary<string, string> genered_data, byte[] r_date)
        {
            string uploadURL = upload_url;

            Debug.Log("UPLOAD URL " + uploadURL);

            WWWForm postForm = new WWWForm();

            foreach (KeyValuePair<string, string> itrInDict in genered_data)
            {
                postForm.AddField(itrInDict.Key, itrInDict.Value);
            }

            // The replay bytes are sent as the file part named r, next to the text fields added
            // above.
            postForm.AddBinaryData("r", r_date, "replay");
            var upload = new WWW(uploadURL, postForm);

            yield return upload;

            int error_id = 0;
            // The reply is read as a tag and a value separated by a colon. REP:abc raises
            // replay_share_ok with abc, ERR:7 raises replay_share_error with 7, and any other body
            // raises replay_share_error with 0.
            string[] rep_date = upload.text.Split(':');

            if (rep_date[0] == "REP")
            {
                replay_share_ok(rep_date[1]);
            }
            else if (rep_date[0] == "ERR")
            {
                error_id = Int32.Parse(rep_date[1]);
                replay_share_error(error_id);
                Debug.Log("Error Upload Repalay - " + error_id.ToString());
            }
            else
            {
                replay_share_error(error_id);
                Debug.Log("Error Upload Repalay - " + upload.error);
            }

            upload.Dispose();
        }

        IEnumerator GetSharedReplay(string url)
        {
            Debug.Log("DOWNLOAD URL " + url);
            var www = new WWW(url);
            yield return www;

            int error_id = -1;

            // error_id stays -1 when the request reports an error, because the || skips TryParse.
            // Otherwise a body that is entirely an integer, such as 12, is reported as error 12,
            // and any other body is passed on as raw replay bytes.
            if (!string.IsNullOrEmpty(www.error) || Int32.TryParse(www.text, out error_id))
            {
                replay_load_error(error_id);
            }
            else
            {
                replay_load_ok(www.bytes);
            }

            www.Dispose();
        }

        IEnumerator GetInfoReplay(string url)
        {
            Debug.Log("DOWNLOAD URL " + url);
            var www = new WWW(url);
            yield return www;

            int error_id = -1;

            // An empty body reports RSE_NULL. A body that is a single integer is cast to
            // Reply_Shared_Error. Anything else is treated as a listing of replays.
            if (www.text != string.Empty)
            {
                if (Int32.TryParse(www.text, out error_id))
                {
                    if (replay_info_error != null)
                    {
                        replay_info_error((Reply_Shared_Error)error_id);
                    }
                }
                else
                {                    
                    // Each non-empty line becomes one mdl_Shared_Replay_Info, so a three-line body
                    // yields a list of three. RemoveEmptyEntries drops blank lines between
                    // records.
                    string[] try_to_parse = www.text.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                    if (try_to_parse.Length > 0)
                    {
                        List<mdl_Shared_Replay_Info> shared_replays_info = new List<mdl_Shared_Replay_Info>();

                        for (int step = 0; step < try_to_parse.Length; step++)
                        {
                            shared_replays_info.Add(new mdl_Shared_Replay_Info(try_to_parse[step]));
                        }

                        if (shared_replays_info.Count > 0)
                        {
                            if (replay_info_loaded != null)
                            {
                                replay_info_loaded(shared_replays_info);
                            }
                        }
                        else if (replay_info_error != null)
                        {
                            replay_info_error(Reply_Shared_Error.RSE_NULL);
                        } 
                    }
                    else if (replay_info_error != null)
                    {
                        replay_info_error(Reply_Shared_Error.RSE_NULL);
                    }                                        
                }
            }
            else if (replay_info_error != null)
            {
                replay_info_error(Reply_Shared_Error.RSE_NULL);
            }

            www.Dispose();
        }

        void GeneredNull()
        {
            // The keys match those written by GeneredDate, so the field set is the same before the
            // first share as after it.
            sended_date = new Dictionary<string, string>();
            sended_date.Add("u", string.Empty);
            sended_date.Add("p", string.Empty);
            sended_date.Add("fb_id", string.Empty);
            sended_date.Add("type", string.Empty);
            sended_date.Add("score", string.Empty);
            sended_date.Add("split_id", string.Empty);
        }

        /// <summary>
        /// Enum values are sent as their integer, so RT_IS_FRAME becomes type 2. A new dictionary
        /// is built on every call, and the returned reference is the one stored in sended_date.
        /// </summary>
        Dictionary<string, string> GeneredDate(int user_id, string password, string fb_id, Replay_TYpe replay_type, int replay_score, int split_id)
        {
            sended_date = new Dictionary<string, string>();
            sended_date.Add("u", user_id.ToString());
            sended_date.Add("p", password);
            sended_date.Add("fb_id", fb_id);
            sended_date.Add("type", ((int)replay_type).ToString());
            sended_date.Add("score", replay_score.ToString());
            sended_date.Add("split_id", split_id.ToString());

            return sended_date;
        }
    }
}
