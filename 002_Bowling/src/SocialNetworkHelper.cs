/*
 * Builds Facebook Graph profile picture URLs, either by named size or by explicit dimensions, and
 * downloads them with WWW in a coroutine. The coroutine runs on ClientSideManager._instance
 * because a static class cannot start coroutines. The handler gets the user id together with the
 * texture, or null on error, so callers can match replies to requests. calcNewAwatarDimentions
 * shrinks a size to fit within AVATAR_WIDTH by AVATAR_HEIGHT while keeping the aspect ratio.
 */
using UnityEngine;
using System.Collections;

public static class SocialNetworkHelper {

	public class FacebookImageResult {
		public string url;
		
		public FacebookImageResult() {
		}
	}

	public enum AvaSize { small, normal, large};

	public static int AVATAR_WIDTH = 256;
	public static int AVATAR_HEIGHT = 256;
	
	public static void fetchProfileImageForUserId( string userId, System.Action<string, Texture2D> completionHandler, int width, int height )
	{				    
		var url = "http://graph.facebook.com/" + userId + "/picture?height=" + height + "&width=" + width;
		ClientSideManager._instance.StartCoroutine(fetchImageAtUrl(userId, url, completionHandler));
	}

	public static void fetchProfileImageForUserId( string userId, System.Action<string, Texture2D> completionHandler, AvaSize size)
	{				    
		// The enum member name becomes the type value, e.g. small.
		var url = "http://graph.facebook.com/" + userId + "/picture?type=" + size.ToString();
		ClientSideManager._instance.StartCoroutine(fetchImageAtUrl( userId, url, completionHandler));
	}

	public static IEnumerator fetchImageAtUrl( string userId, string url, System.Action<string, Texture2D> completionHandler)
	{				
		var www = new WWW(url);
		yield return www;
		if( !string.IsNullOrEmpty( www.error ) )
		{
            Debug.LogError("Error attempting to load profile image: " + www.error);
			if (completionHandler != null)
                completionHandler( userId, null );
		}
		else
		{
            if( completionHandler != null )
				completionHandler( userId, www.texture );
		}
	}
	
	/// <summary>
	/// Smaller sizes are returned unchanged. For example, 300x600 first becomes 256x512 from the
	/// width limit, then 128x256 from the height limit.
	/// </summary>
	public static Vector2 calcNewAwatarDimentions(float width, float height)
	{
		float newWidth = width;
		float newHeight = height;

		if (newWidth > AVATAR_WIDTH) {
			newWidth = AVATAR_WIDTH;
			newHeight = height*newWidth/width;
		}

		if (newHeight > AVATAR_HEIGHT) {
			newHeight = AVATAR_HEIGHT;
			newWidth = width*newHeight/height;
		}

		return new Vector2(newWidth,newHeight);
	}
}
