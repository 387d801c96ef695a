/*
 * Per-player message settings stored as a flat bool array with three slots per parameter, read and
 * written by index and replaced as a whole through FastSerialize.
 */
using System;
using FSerialize;
using UnityEngine;
using Managers;

namespace Models {
    public class mdl_Messenger_Player_Setting {
        public bool[] msg_setting;

        public mdl_Messenger_Player_Setting() {
        }

        public bool[] MSG_SET {
            get {
                return this.msg_setting;
            }
        }

        #region Methods

        /// <summary>
        /// The index is param * 3 plus the numeric value of type; param 2 with a type value of 1
        /// reads slot 7. msg_setting is null until assigned, for instance by SetAllSetting.
        /// </summary>
        public bool GetSetting(int param, MSGW_SETT type) {

            return msg_setting[param * 3 + (int)type];
        }

        public bool GetSetting(string param, MSGW_SETT type) {
            Debug.Log(string.Format("Settings lenght {0}", msg_setting.Length));

            // The parameter's position in ConfigManager.SS_MSG_PARAMS is the param number used in
            // the stride formula.
            int id = ConfigManager.SS_MSG_PARAMS.IndexOf(param);

            return msg_setting[id * 3 + (int)type];
        }

        /// <summary>
        /// Returns only the parameter position; type does not affect the result.
        /// </summary>
        public int GetSettingID(string param, MSGW_SETT type) {
            return ConfigManager.SS_MSG_PARAMS.IndexOf(param);
        }

        public void SetSetting(int param, MSGW_SETT type, bool set) {
            this.msg_setting[param * 3 + (int)type] = set;
        }

        public byte[] GetAllSerealizedSettingString() {
            return FastSerialize.Serialize(msg_setting);
        }

        public void SetAllSetting(byte[] newSetting) {
            bool[] value = FastSerialize.DeSerialize<bool[]>(newSetting) as bool[];
            msg_setting = value;
        }

        #endregion
    }




}
