/*
 * Per-player tournament statistics as two int-to-int maps, filled from text that AddDate
 * decompresses from byte arrays. After parsing it calls STurnamentManager.LoadTurStatistic; the
 * parameterless constructor creates empty maps without that call.
 */
using System;
using System.Collections.Generic;
using FSerialize;
using System.Linq;
using Managers;

namespace Models {
    public class mdl_STurnament_Statistic {

        public Dictionary<int, int> play_turnament;

        public Dictionary<int, int> wait_turnament;

        public mdl_STurnament_Statistic() {
            Init();
        }

        public mdl_STurnament_Statistic(string play, string wait) {
            Init(play, wait);
        }

        private void Init() {
            play_turnament = new Dictionary<int, int>();
            wait_turnament = new Dictionary<int, int>();
        }

        private void Init(string play, string wait) {
            play_turnament = new Dictionary<int, int>();
            wait_turnament = new Dictionary<int, int>();
            SerializedAttribute(play, wait);

        }

        /// <summary>
        /// play is a '|'-separated list of ints and each occurrence adds one to that key, so
        /// "3|5|3" gives {3: 2, 5: 1}. wait is a '|'-separated list of key;value pairs, so
        /// "3;10|5;2" gives {3: 10, 5: 2}; a repeated key there makes Dictionary.Add throw, and any
        /// non-number makes int.Parse throw. Only the empty string is skipped.
        /// </summary>
        void SerializedAttribute(string play, string wait) {
            if (play != string.Empty) {
                var p_info = play.Split(new char[] { '|' });

                foreach (int value in p_info.Select(int.Parse)) {

                    if (this.play_turnament.ContainsKey(value)) {
                        this.play_turnament[value]++;
                    } else {
                        this.play_turnament.Add(value, 1);
                    }

                }

            }

            if (wait != string.Empty) {
                var p_info = wait.Split(new char[] { '|' });

                foreach (int[] value in p_info.Select(st => st.Split(new char[] { ';' }).Select(int.Parse).ToArray())) {
                    this.wait_turnament.Add(value[0], value[1]);
                }
            }

            STurnamentManager.LoadTurStatistic();
        }

        /// <summary>
        /// A null array leaves its text empty so that part is skipped; Init then replaces both
        /// maps, discarding earlier contents.
        /// </summary>
        internal void AddDate(byte[] wait, byte[] play) {
            string w = string.Empty;
            string p = string.Empty;

            if (wait != null) {
                w = Utils.StringCompressor.DecompressString(wait);
            }

            if (play != null) {
                p = Utils.StringCompressor.DecompressString(play);
            }

            Init(p, w);

        }

    }
}
