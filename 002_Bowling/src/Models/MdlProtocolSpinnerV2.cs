/*
 * Serializable data for a spinner: prize entries with type, item, count and probability, a list of
 * won prizes, and the spinner state with ticket counts, the next-ticket time and separate free and
 * paid prize lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using FSerialize;
using Managers;
using UnityEngine;

namespace Models {
    [Serializable]
    public class mdl_Win_Data : FSerializeModel {
        public List<mdl_Prize_Data> WonPrizes;

        public mdl_Win_Data() {
        }

        /// <summary>
        /// Copies data into a new list, so later changes to the source sequence do not reach
        /// WonPrizes; the parameterless constructor leaves WonPrizes null.
        /// </summary>
        public mdl_Win_Data(IEnumerable<mdl_Prize_Data> data) {
            this.WonPrizes = new List<mdl_Prize_Data>(data);
        }
    }

    [Serializable]
    public class mdl_Prize_Data : FSerializeModel {
        public SHOP_ITEM_TYPE Type;
        public int Item;
        public int Count;
        public float Probability;
    }

    [Serializable]
    public class mdl_Procotol_Spinner_Data : FSerializeModel {
        // time, when the next free ticket is expected
        public DateTime? next_ticket;
        // players free ticket count
        public int free_tickets;
        // players paid ticket count
        public int paid_tickets;
        // prizes for free spin
        public List<mdl_Prize_Data> free_spin_prizes;
        // prizes for paid spin
        public List<mdl_Prize_Data> paid_spin_prizes;

        /// <summary>
        /// Stores the given list references without copying, so the caller's lists and this object
        /// share contents; the parameterless constructor leaves every field at its default,
        /// including a null next_ticket.
        /// </summary>
        public mdl_Procotol_Spinner_Data(DateTime? nextTicket, int freeTickets, int paidTickets, List<mdl_Prize_Data> freeSpinPrizes, List<mdl_Prize_Data> paidSpinPrizes) {
            this.next_ticket = nextTicket;
            this.free_tickets = freeTickets;
            this.paid_tickets = paidTickets;
            this.free_spin_prizes = freeSpinPrizes;
            this.paid_spin_prizes = paidSpinPrizes;
        }

        public mdl_Procotol_Spinner_Data() {
        }
    }
}
