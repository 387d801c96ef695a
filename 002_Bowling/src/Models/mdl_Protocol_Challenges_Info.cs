using System;
using System.Collections.Generic;
using FSerialize;
using Models;

namespace Models {
    /// <summary>
    /// Reply to a challenges request.
    /// </summary>
    [Serializable]
    public class mdl_Protocol_Challenges_Info : FSerializeModel {
        // currently active challenges
        public List<mdl_Protocol_Challenge_Data> active_challenges;

        // rating tables for all the requested challenges
        // will be empty if no challenge id was specified in the request
        public List<mdl_Protocol_Rating_Table> ratings;
    }
}
