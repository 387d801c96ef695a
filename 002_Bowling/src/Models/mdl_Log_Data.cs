/*
 * Serializable log entry holding an event kind and a room id.
 */
using FSerialize;

namespace Models {
    public class mdl_Log_Data : FSerializeModel {

        public LOG_EVENTS le;
        public int room_id;
    }
}
