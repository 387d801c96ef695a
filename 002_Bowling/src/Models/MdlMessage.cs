/*
 * Message records for a message box: each carries an id, header, text, link, date text, a status
 * number, type, importance and a map of option strings, and the box holds a list of them. Both
 * constructors call Initialization, so a freshly built object has an empty list or option map,
 * never a null one. Calling Initialization again replaces that collection and drops its contents.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FSerialize;
using Managers;

namespace Models {
    public class mdl_Message_Box : FSerializeModel {

        public List<mdl_Message> msg_list;

        public mdl_Message_Box() {
            Initialization();
        }

        public void Initialization() {
            msg_list = new List<mdl_Message>();
        }

    }

    public class mdl_Message : FSerializeModel {

        public int id;
        public string hdr;
        public string txt;

        public string url;

        public string dt;
        public int st;
        public MSGW_TYPE mt;
        public MSGW_IMPORTANCE importance;
        public Dictionary<MSG_CONST, string> ot;

        #region Constructors

        public mdl_Message() {
            Initialization();
        }

        /// <summary>
        /// Initialization runs first so ot exists before the fields are set; an empty d is replaced
        /// by the current local time formatted with the invariant culture, and any other value is
        /// stored as given.
        /// </summary>
        public mdl_Message(int i, string h, string t, string u, MSGW_TYPE msgT, string d = "", int s = 0) {
            Initialization();
            this.id = i;
            this.hdr = h;
            this.txt = t;
            this.url = u;
            this.st = s;
            this.mt = msgT;
            if (d == string.Empty) {
                d = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            }
            this.dt = d;
        }

        public void Initialization() {
            this.ot = new Dictionary<MSG_CONST, string>();
        }

        #endregion

        #region Methods
        
        /// <summary>
        /// Returns a new list with the keys of ot in the dictionary's enumeration order; it is
        /// empty when ot has no entries, and changing it does not change ot.
        /// </summary>
        public List<MSG_CONST> GetAvailableOptions() {
            List<MSG_CONST> availableOptions = new List<MSG_CONST>();
            
            if(this.ot.Count <= 0) {
                return availableOptions;
            }
                
            availableOptions.AddRange(
                this.ot.Select( 
                    pair => pair.Key
                    )
                );
            
            return availableOptions;
        }

        #endregion

    }
}
