/*
 * One split statistic row: a position, the s_name string and two counts, with a ';'-separated text
 * form.
 */
using System;
using System.Linq;
using Managers;

namespace Models {
    public class mdl_Split_Statistic_Data {
        public int pos;
        public string s_name;
        public int shot_down;
        public int dont_down;

        public mdl_Split_Statistic_Data() {
        }

        /// <summary>
        /// Joins the four fields with ';'; Deserialized reads them back in the same order and
        /// throws if fewer than four parts are present.
        /// </summary>
        public string SerializedToString() {
            return (this.pos + ";" + this.s_name + ";" + this.shot_down + ";" + this.dont_down);
        }

        /// <summary>
        /// s_name holds comma-separated ints; zero maps to false and any other value to true, so
        /// "1,0,1" gives [true, false, true].
        /// </summary>
        public bool[] getPosition() {
            return this.s_name.Split(new char[] { ',' }).Select(s => (int.Parse(s) == 0 ? false : true)).ToArray();
        }

        public void Deserialized(string data) {

            string[] d = data.Split(new char[] { ';' });
            this.pos = int.Parse(d[0]);
            this.s_name = d[1];
            this.shot_down = int.Parse(d[2]);
            this.dont_down = int.Parse(d[3]);

        }
    }
}
