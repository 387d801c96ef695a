/*
 * Downloads, uploads and deletes player avatar textures over HTTP, and keeps downloaded ones in a
 * small static cache keyed by player id. Each public call starts a coroutine, and results come
 * back only through the static events, tagged with the player id. The cache is a dictionary of
 * textures plus a list of ids in insertion order; the list decides which entry is evicted at the
 * limit, and eviction passes over the local player's id. Init must run before any other call,
 * since it creates both static collections.
 */
using UnityEngine;
using Models;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Managers
{
    public class NetworkAvatarManager: MonoBehaviour
    {
        private Texture2D current_load_avatar;
        /// <summary>
        /// Shared by every instance; its keys should match idsAdded, because eviction looks up this
        /// dictionary by ids taken from that list.
        /// </summary>
        public static Dictionary<int, Texture2D> all_load_texture;
        /// <summary>
        /// Ids in the order they were cached, oldest first.
        /// </summary>
        public static List<int> idsAdded;
        /// <summary>
        /// Once this many ids are cached, each new download evicts one entry before it is added.
        /// </summary>
        public static int CASHED_AVATARS_NUM = 20;
        
        
        public static event Action<Texture2D, int> avaLoadComplit = delegate { };
        public static event Action<Avatar_Error, int> avaLoadErrorMsg = delegate { };
        public static event Action<Avatar_Error, int> avaUpLoadErrorMsg = delegate { };
        public static event Action<int> avaUpLoadSuccessMsg = delegate { };
        public static event Action<Avatar_Error, int> delAvatarErrorMsg = delegate { };
        public static event Action<int> delAvatarSuccessMsg = delegate { };
        
		public void Init()
        {
            all_load_texture = new Dictionary<int, Texture2D>();
            idsAdded = new List<int>();
        }
        
        
        public void GetAvatarFromId(int id)
        {
            // The second test uses Unity's object truth check, so an entry whose texture was
            // destroyed counts as missing and is fetched again.
            if (all_load_texture.ContainsKey(id) && all_load_texture[id])
            {
				avaLoadComplit(all_load_texture[id], id);
            }        
            else
            {
                all_load_texture.Remove(id);
                idsAdded.Remove(id);
                string load_url = ConfigManager.SS_SERVER_URL_AVATAR + "show.test.php?id=" + id;
                StartCoroutine(GetWwwTexture(load_url, id));
            } 
        }
        public void UploadAvatarToServer(int pId, string md5Hesh, Texture2D texture)
        {
            StartCoroutine(UploadFile(pId,md5Hesh, texture.EncodeToPNG()));
        }
        public void DeleteAvatarFromServer(int pId, string md5Hesh)
        {
            StartCoroutine(DeleteFile(pId, md5Hesh));
        }
        
        public void AddMyAvatar(Texture2D tex)
        {
            // Replacing the local player's texture destroys the old one, so it does not stay in
            // memory.
            if (all_load_texture.ContainsKey(PlayerManager.PlayerIdentifier()))
            {
                Texture2D prevTex = null;
                prevTex = all_load_texture[PlayerManager.PlayerIdentifier()];
                
                
                all_load_texture.Remove(PlayerManager.PlayerIdentifier()); 
                
                if (prevTex != null) 
                {
                    Destroy(prevTex);
                }
            }
            
            all_load_texture.Add(PlayerManager.PlayerIdentifier(), tex);
            // Removing and then adding moves the id to the end of the order list, which makes it
            // the newest entry.
            idsAdded.Remove(PlayerManager.PlayerIdentifier());
            idsAdded.Add(PlayerManager.PlayerIdentifier());
        }
        
        IEnumerator GetWwwTexture(string url, int id)
        {
            // With no connection the caller still gets a reply: the error event with NO_ERR.
            if (Connector.IsConnected)
            {
                var www = new WWW(url);

                yield return www;
                
				int error_id = -1;

                // A transport error leaves error_id at -1; otherwise a body that parses as a whole
                // number is read as a server error code rather than as image data.
                if (!string.IsNullOrEmpty(www.error) || Int32.TryParse(www.text, out error_id))
                {
                    avaLoadErrorMsg((Avatar_Error)error_id, id);
                }
                else
                {
                    current_load_avatar = www.texture;
                    
					// Evicts the oldest id that is not the local player's; if every id is the
					// player's, the last one in the list is taken.
					if (idsAdded.Count >= CASHED_AVATARS_NUM)
					{
						int id_remove = 0;
						
						foreach(int remove_id in idsAdded)
						{
							id_remove = remove_id;
							
							if (id_remove != PlayerManager.PlayerIdentifier())
							{
								break;
							}
						}
						
						Texture2D prev = all_load_texture[id_remove];
						
						all_load_texture.Remove(id_remove);
						idsAdded.Remove(id_remove);
						
						if (prev != null)
						{
							Destroy(prev);
						}
					}
					
					// If another request for the same id cached a texture while this one waited,
					// the new copy is destroyed and the cached one is reported, so an id is never
					// cached twice.
					if (!idsAdded.Contains(id))
					{
                    	all_load_texture.Add(id, current_load_avatar);
						idsAdded.Add(id);
					}
					else
					{						
						if (current_load_avatar != null)
						{
							Destroy(current_load_avatar);
						}
						
						current_load_avatar = all_load_texture[id];
					}
                    
					avaLoadComplit(current_load_avatar, id);
					
                }
                www.Dispose();
            }
            else
            {
                avaLoadErrorMsg(Avatar_Error.NO_ERR, id);
            }
        }
        IEnumerator DeleteFile(int pId, string md5Hesh)
        {
            string uploadUrl = ConfigManager.SS_SERVER_URL_AVATAR + "delete.test.php";
            

            Debug.Log("URL to delete avatar " + uploadUrl);

            WWWForm postForm = new WWWForm();
            postForm.AddField("i", pId);
            postForm.AddField("p", md5Hesh);
            var dpload = new WWW(uploadUrl, postForm);
            yield return dpload;
			int error_id = 0;
            // A reply of 0 means deleted, and the cache entry is dropped so the next
            // GetAvatarFromId downloads again; a non-numeric reply is only logged, and an empty
            // one raises no event.
            if (!string.IsNullOrEmpty(dpload.text) && Int32.TryParse(dpload.text, out error_id))
			{				
				if(error_id != 0)
				{
				    delAvatarErrorMsg((Avatar_Error)error_id,pId);
				    Debug.Log(dpload.text);
				}
				else                     
				{
					all_load_texture.Remove(pId);
					idsAdded.Remove(pId);
	                delAvatarSuccessMsg(pId);
				}
			}
            else if (!string.IsNullOrEmpty(dpload.text))
			{
				Debug.LogError("ERROR AVA " + dpload.text);
			}
			
            dpload.Dispose();
        }
        IEnumerator UploadFile(int pId, string md5Hesh, byte[] tDate)
        {
            string uploadURL = ConfigManager.SS_SERVER_URL_AVATAR + "upload.test.php";
            Debug.Log("URL to upload avatar "+ uploadURL);
            WWWForm postForm = new WWWForm();
            postForm.AddBinaryData("a", tDate, "img.png");
            postForm.AddField("i", pId);
            postForm.AddField("p", md5Hesh);
            var upload = new WWW(uploadURL, postForm);
            yield return upload;

            if (upload.error != null)
                Debug.LogError(upload.error);
            else 
            {
				// The reply is read as a number: 0 raises the success event, and any other value
				// raises the error event with that code.
				int error_id = int.Parse(upload.text);
				if(error_id != 0)
				{
				    avaUpLoadErrorMsg(((Avatar_Error)error_id),pId);
				    Debug.Log(upload.text);
				}
				else if (avaUpLoadSuccessMsg != null)
                {
					avaUpLoadSuccessMsg(pId);
                }
            }
            upload.Dispose();

        }
    }
}
