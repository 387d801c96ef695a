/*
 * Plain record of a spin type's level, throw progress values, axis tilt, axis rotation and RPM.
 */
namespace Models {
    public class mdl_Style_Skill {

        public SpinType st;
        public int level;
        public float cur_throw;
        public float cur_throw_lvl;
        public float next_throw_lvl;

        public float axisTilt;
        public float axisRotation;
        public float RPM;

    }
}
