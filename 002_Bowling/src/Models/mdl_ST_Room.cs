/*
 * A room in a tournament bracket with its player ids, index, stage, a computed next_index_room and
 * final and game-end flags.
 */
using System;
using System.Collections.Generic;

namespace Models {
    public class mdl_ST_Room {
        public List<int> players;
        public int next_index_room;
        public int index;
        public int stage;
        public bool isFinalRoom;
        public bool isGameEnd;
        public Guid game_room_id;
        public Guid turnaments_num;

        public int winer_id;

        public mdl_ST_Room() {
            players = new List<int>();
        }
        
        public mdl_ST_Room(int i, int n, int s, int c, Guid t) {
            this.index = i;
            this.stage = s;
            // next_index_room is stage + 100 + ceil(n / 2); s = 2 and n = 7 give 2 + 100 + 4 =
            // 106. Only c equal to 1 marks the final room.
            this.next_index_room = (int)((s) + 100 + Math.Ceiling((double)(n / 2f)));
            this.players = new List<int>();
            this.turnaments_num = t;
            if (c == 1) {
                this.isFinalRoom = true;
            }
        }
    }
}
