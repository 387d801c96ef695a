/*
 * Plain record of an id with strength and speed values.
 */
namespace Models {
    public class mdl_Stats_Data {
        public int id;
        public float strength;
        public float speed;
    }
}
