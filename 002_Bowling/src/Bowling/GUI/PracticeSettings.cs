/*
 * Manages the practice-mode settings panel, which has three toggles (trajectory, ball info and
 * bumpers) and a restart button. On enable, every setting is read from GameParams, re-applied to
 * the RunPsycsTest object and shown on its Setting widget. Then the buttons are rebound so each
 * click logs a practice analytics event and advances that setting. Trajectory and ball info cycle
 * through three values, 0 → 1 → 2 → 0. Bumpers flip between 0 and 1. Restart logs an event and
 * asks the game object to restart and leave the upper screen view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class PracticeSettings : MonoBehaviour
    {
        public RunPsycsTest dataObject;

        public Setting projector;

        public Setting bumpers;

        public Setting restart;

        public Setting traectory;
        
        /// <summary>
        /// All three settings are applied before any listener is bound, so the widgets match the
        /// stored values before the user can click. Each RemoveAllListeners call clears earlier
        /// bindings, so enabling the panel many times still leaves one handler per button.
        /// </summary>
        private void OnEnable()
        {
            SetBumpers();
            SetTrajectory();
            SetProjector();
            projector.btn.onClick.RemoveAllListeners();
            projector.btn.onClick.AddListener(delegate
            {
            });
            bumpers.btn.onClick.RemoveAllListeners();
            bumpers.btn.onClick.AddListener(delegate
            {
                SetBumpers(true);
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
            restart.btn.onClick.RemoveAllListeners();
            restart.btn.onClick.AddListener(Restart);
        }

        /// <summary>
        /// Same flow as the online panel, but it logs under the practice event group. Without
        /// permission from GameParams.allowedSettingChange the method returns without touching
        /// storage, the game object or the widget.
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
                        dictionary.Add(TypeData.CC_PRACTICE_MENU_SETTINGS_PATH, null);
                        InfoManager.SendEvent(LOG_EVENTS.CC_PRACTICE, dictionary);
                    }
                    // Worked example: a stored 1 becomes 2, which shows the MIDDLLE visual.
                    // Clicking again turns 2 into 0, which shows OFF. Values outside 0–2 pass
                    // through unchanged.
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
                GameParams.SetSetting(SettingType.G_SHOW_TRAJECTORY, stat);
                dataObject.applySetting(SettingType.G_SHOW_TRAJECTORY, stat);
                traectory.Set((Setting.STATE)stat);
            }
        }
        /// <summary>
        /// Handles the ball-info setting with the same three-value cycle and the same order:
        /// persist, apply to the game object, then update the widget.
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
                        dictionary.Add(TypeData.CC_PRACTICE_MENU_SETTINGS_PROECTION, null);
                        InfoManager.SendEvent(LOG_EVENTS.CC_PRACTICE, dictionary);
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
        /// <summary>
        /// The bumpers setting has only two states, so it uses arithmetic instead of a switch.
        /// </summary>
        private void SetBumpers(bool change = false)
        {

            
            int stat = GameParams.GetSetting(SettingType.LIFT_BUMPERS);
            if (GameParams.allowedSettingChange(SettingType.LIFT_BUMPERS))
            {
                if (change)
                {
                    {
                        var dictionary = new Dictionary<TypeData, object>();
                        dictionary.Add(TypeData.CC_PRACTICE_MENU_SETTINGS_BUMPERS, null);
                        InfoManager.SendEvent(LOG_EVENTS.CC_PRACTICE, dictionary);
                    }
                    // |1 - stat| turns 0 into 1 and 1 into 0. A stored 2 would become 1, and a
                    // stored 3 would become 2, which is still a valid STATE for the widget.
                    stat = (int) Mathf.Abs(1 - stat);
                }
                GameParams.SetSetting(SettingType.LIFT_BUMPERS, stat);
                dataObject.applySetting(SettingType.LIFT_BUMPERS, stat);
                bumpers.Set((Setting.STATE) stat);
            }
        }

        /// <summary>
        /// The event is sent before the restart so it is logged even if restarting changes the
        /// scene state. The two calls then restart the game and move the view with the flags shown.
        /// </summary>
        private void Restart()
        {
            {
                var dictionary = new Dictionary<TypeData, object>();
                dictionary.Add(TypeData.CC_PRACTICE_MENU_SETTINGS_RESTART, null);
                InfoManager.SendEvent(LOG_EVENTS.CC_PRACTICE, dictionary);
            }
            dataObject.restartGame(true);
            dataObject.toUpperScreen(false);
        }
    
        private void UpdateSetting()
        {
        }
    }

}
