/*
 * Holds shared constants: scene names, a name length limit, a replay salt string and an oil scheme
 * asset folder. It also builds two paths to config.xml, one under the project's Resources folder
 * and one in the per-device persistent data folder.
 */
namespace Client.Core
{
    public static class Constance
    {
        public static string INITIAL_SCANE_NAME = "Loading";
        public static string GAME_SCANE_NAME = "Game3";
        public static int MAX_NAME_LENGTH = 17;
        public static string REPLAY_HASH_SALT = "REPLAY_HASH_SALT_PLACEHOLDER";
        public static string OIL_DESCRIPTION_FOLDER_PATH = "Assets/BundleData/Data/OilSchemes";
 
        public static string GetPathToConfigInResources()
       {
            var pathConfig = UnityEngine.Application.dataPath + "/Resources/"+ "config.xml";
            return pathConfig;
        }

         /// <summary>
         /// persistentDataPath is the writable per-user location on devices, unlike dataPath.
         /// </summary>
         public static string GetPathToConfigInLocalStorage()
        {
            var pathConfig = UnityEngine.Application.persistentDataPath + "/config.xml";
            return pathConfig;
        }
    }

}
