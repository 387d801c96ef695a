/*
 * Manages the trajectory and ball-info toggles on the online match settings panel. When the panel
 * is enabled, each stored setting is re-applied to the game object and to its toggle visuals. Then
 * each button is given a fresh click handler. Each click logs a match analytics event and moves
 * the stored value one step through the cycle 0 → 1 → 2 → 0. GameParams holds the persisted value
 * and RunPsycsTest receives the live change; the Setting component only mirrors it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Bowling.GUI
{
    public class OnlineSettings : MonoBehaviour
    {
        public RunPsycsTest dataObject;

        public Setting projector;

        public Setting traectory;

        /// <summary>
        /// Syncing runs before the listeners are bound, so the widgets show the stored values as
        /// soon as the panel appears. RemoveAllListeners before each AddListener keeps repeated
        /// enables from stacking handlers, so one click fires exactly one toggle.
        /// </summary>
        private void OnEnable()
        {
            SetTrajectory();
            SetProjector();
            projector.btn.onClick.RemoveAllListeners();
            projector.btn.onClick.AddListener(delegate
            {
            });
            traectory.btn.onClick.RemoveAllListeners();
            traectory.btn.onClick.AddListener(delegate
            {
                SetTrajectory(true);
            });
            projector.btn.onClick.RemoveAllListeners();
            projector.btn.onClick.AddListener(delegate
            {
                SetProjector(true);
            });
        }

        /// <summary>
        /// With change false, the stored trajectory value is only re-applied. If GameParams does
        /// not allow the setting to change, nothing happens, not even the visual update, so the
        /// widget keeps whatever state it last showed.
        /// </summary>
        private void SetTrajectory(bool change = false)
        {
            int stat = GameParams.GetSetting(SettingType.G_SHOW_TRAJECTORY);
            if (GameParams.allowedSettingChange(SettingType.G_SHOW_TRAJECTORY))
            {
                if (change)
                {
                    {
                        var dictionary = new Dictionary<TypeData, object>();
                        dictionary.Add(TypeData.CC_MATCH_SETTINGS_PATH, null);
                        InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, dictionary);
                    }
                    // The cycle advances the value by one step and wraps: 0 becomes 1, 1 becomes
                    // 2, and 2 becomes 0. A stored value outside 0–2 matches no case and is
                    // written back unchanged.
                    switch (stat)
                    {
                        case 0:
                            stat = 1;
                            break;
                        case 1:
                            stat = 2;
                            break;
                        case 2:
                            stat = 0;
                            break;

                    }

                }
                // The value is persisted first, then pushed to the game object, then shown. The
                // int is cast straight to Setting.STATE, where 0 is OFF, 1 is ON and 2 is MIDDLLE.
                GameParams.SetSetting(SettingType.G_SHOW_TRAJECTORY, stat);
                dataObject.applySetting(SettingType.G_SHOW_TRAJECTORY, stat);
                traectory.Set((Setting.STATE)stat);
            }
        }
        /// <summary>
        /// Uses the same read, allow-check, cycle, persist and apply steps as SetTrajectory, for
        /// the ball-info setting, and logs a different analytics key.
        /// </summary>
        private void SetProjector(bool change = false)
        {
            int stat = GameParams.GetSetting(SettingType.G_SHOW_BALLINFO);
            if (GameParams.allowedSettingChange(SettingType.G_SHOW_BALLINFO))
            {
                if (change)
                {
                    {
                        var dictionary = new Dictionary<TypeData, object>();
                        dictionary.Add(TypeData.CC_MATCH_SETTINGS_PROECTIO, null);
                        InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, dictionary);
                    }
                    switch (stat)
                    {
                        case 0:
                            stat = 1;
                            break;
                        case 1:
                            stat = 2;
                            break;
                        case 2:
                            stat = 0;
                            break;

                    }

                }
                GameParams.SetSetting(SettingType.G_SHOW_BALLINFO, stat);
                dataObject.applySetting(SettingType.G_SHOW_BALLINFO, stat);
                projector.Set((Setting.STATE)stat);
            }
        }
    }

}
