/*
 * Info about a shared replay: user id, date text, fb_id, split id, replay type, score and hash.
 */
using System;
using Managers;

namespace Models {
    public class mdl_Shared_Replay_Info {

        public int user_id;
        public string replay_date;
        public string fb_id;
        public int split_id;
        public NetworkShareReplayManager.Replay_TYpe r_type;
        public int score;
        public string replay_hash;

        public mdl_Shared_Replay_Info() { }

        /// <summary>
        /// Parses seven '|'-separated fields in field order; with fewer than seven it returns and
        /// leaves all defaults, extra fields are ignored, and a non-numeric number field throws
        /// FormatException.
        /// </summary>
        public mdl_Shared_Replay_Info( string data ) {
            string[] d = data.Split( new char[] { '|' } );
            if ( d.Length < 7 ) { 
                return;
            }
 
            this.user_id = int.Parse( d[0] );
            this.replay_date = d[1];
            this.fb_id = d[2];
            this.split_id = int.Parse( d[3] );
            this.r_type = ( NetworkShareReplayManager.Replay_TYpe )int.Parse( d[4] );
            this.score = int.Parse( d[5] );
            this.replay_hash = d[6];

        }
    }
}
