/*
 * Draws an immediate-mode panel that shows the current quality level and one button per level.
 * Pressing a button stores that level in the shared quality manager and then reloads the active
 * scene by its name.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

namespace Client.Quality
{
    public class DebugQualitySelector : MonoBehaviour
    {
        private void OnGUI()
        {
            GUILayout.BeginVertical();
            GUILayout.Label(QualityManagerSource.Instance.Quality.ToString());
            DrawButton(LevelOfQuality.Low);
            DrawButton(LevelOfQuality.Medium);
            DrawButton(LevelOfQuality.High);
            GUILayout.EndVertical();
        }

        private void DrawButton(LevelOfQuality level)
        {
            if (GUILayout.Button(level.ToString()))
            {
                QualityManagerSource.Instance.Quality = level;
                // Reloading by the active scene's own name restarts the current scene instead of
                // switching to another.
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }
    }   
}
