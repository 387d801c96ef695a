/*
 * Holds three 2D points and an int list; shop balls keep an array of these.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Models
{
    public class mdl_Ball_Trajectory
    {
        #region Lowlevel
        public Vector2 str;
        public Vector2 brk;
        public Vector2 ep;

        public List<int> storm = new List<int>();
        #endregion
    }
}
