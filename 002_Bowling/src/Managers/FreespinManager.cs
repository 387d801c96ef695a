using System;
using System.Collections.Generic;
using UnityEngine;
using Models;

namespace Managers
{
    /// <summary>
    /// Freespin manager.
    /// </summary>
    public static class FreespinManager
    {
        /// <summary>
        /// Gets the spinner data.
        /// </summary>
        /// <value>The spinner data.</value>
        public static mdl_Procotol_Spinner_Data SpinnerData
        {
            get
            {
                return _spinnerData;
            }
        }

        /// <summary>
        /// Gets the win data.
        /// </summary>
        /// <value>The win data.</value>
        public static mdl_Win_Data WinData
        {
            get
            {
                return _winData;
            }
        }

        /// <summary>
        /// Gets the data receiver.
        /// </summary>
        /// <value>The data receiver.</value>
        public static IFreespinDataReceiver DataReceiver
        {
            get
            {
                return _dataReceiver;
            }
        }

        /// <summary>
        /// Gets the draft prizes.
        /// </summary>
        /// <value>The draft prizes.</value>
        private static List<mdl_Prize_Data> DraftPrizes
        {
            get
            {
                // Generate draft prizes
                if (_draftPrizes == null)
                {
                    _draftPrizes = new List<mdl_Prize_Data>();
                    // Builds ten coin prizes once and caches them, so later calls return the same
                    // list until the process restarts. Each count comes from the integer overload
                    // of Random.Range, which excludes the upper bound, giving 100 to 499.
                    for (int i = 0; i < 10; i++)
                    {
                        mdl_Prize_Data prize = new mdl_Prize_Data();
                        prize.Type = SHOP_ITEM_TYPE.SIT_COINS1;
                        prize.Count = UnityEngine.Random.Range(100, 500);
                        _draftPrizes.Add(prize);
                    }
                }
                return _draftPrizes;
            }
        }

        /// <summary>
        /// Requests the freespin info.
        /// </summary>
        public static void RequestFreespinInfo()
        {
            _logger.LogInfo("RequestFreespinInfo");
            // Opcode 44 carries every spinner command. The command itself goes under key 1, so
            // info and roll differ only in that value.
            Dictionary<byte, object> parameters = new Dictionary<byte, object> { { 1, SpinnerCommand.SPINNER_INFO } };
            Connector.Sender(44, parameters);
        }

        /// <summary>
        /// Roll this instance.
        /// </summary>
        public static void Roll()
        {
            _logger.LogInfo("Spinner: Roll");
            Dictionary<byte, object> parameters = new Dictionary<byte, object> { { 1, SpinnerCommand.SPINNER_ROLL } };
            // The roll result is not returned here. It arrives later through the data receiver as
            // a spinner result code, or as win data through OnGetFreespinReward.
            Connector.Sender(44, parameters);
        }

        /// <summary>
        /// Determines whether this instance has tickets.
        /// </summary>
        /// <returns><c>true</c> if this instance has tickets; otherwise, <c>false</c>.</returns>
        public static bool HasTickets()
        {
            // Stays false until the first info reply has been stored, even if the server would
            // grant a spin.
            return _spinnerData != null ? (_spinnerData.free_tickets > 0 || _spinnerData.paid_tickets > 0) : false;
        }

        /// <summary>
        /// Determines whether this instance has free tickets.
        /// </summary>
        /// <returns><c>true</c> if this instance has free tickets; otherwise, <c>false</c>.</returns>
        public static bool HasFreeTickets()
        {
            return _spinnerData != null ? _spinnerData.free_tickets > 0 : false;
        }

        /// <summary>
        /// Gets the rewards.
        /// </summary>
        /// <returns>The rewards.</returns>
        public static mdl_Prize_Data[] GetRewards()
        {
            // Stays null when no win data has arrived and draft values are off, so callers must
            // handle a null array.
            mdl_Prize_Data[] prizes = null;
            if (_winData != null)
            {
                // Return actual prizes
                prizes = _winData.WonPrizes.ToArray();
            }
            else if (USE_DRAFT_VALUES)
            {
                // Return draft prizes
                prizes = new mdl_Prize_Data[3];
                // Draws three prizes with replacement from the current prize table, so the same
                // prize can appear more than once.
                var availablePrizes = GetActualPrizes();
                for (int i = 0; i < 3; i++)
                {
                    // Range is exclusive of the upper bound here, so indices run from 0 to Length
                    // minus 1. An empty table would make Range return 0 and the index would fail.
                    int prizeIndex = UnityEngine.Random.Range(0, availablePrizes.Length);
                    prizes[i] = availablePrizes[prizeIndex];
                }
            }

            return prizes;
        }

        /// <summary>
        /// Gets the prizes.
        /// </summary>
        /// <returns>The prizes.</returns>
        public static mdl_Prize_Data[] GetActualPrizes()
        {
            List<mdl_Prize_Data> prizes = null;
            if (_spinnerData != null)
            {
                // The table follows the ticket kind the next roll would use. Free tickets take
                // priority, and the paid table is used only when no free ticket is left.
                if (_spinnerData.free_tickets > 0)
                {
                    prizes = _spinnerData.free_spin_prizes;
                }
                else
                {
                    prizes = _spinnerData.paid_spin_prizes;
                }
            }

            // Draft prizes apply only when no real table exists. Setting free_tickets to 1 relies
            // on _spinnerData already being set.
            if (USE_DRAFT_VALUES && prizes == null)
            {
                prizes = DraftPrizes;
                _spinnerData.free_tickets = 1;
            }

            // Gives callers a copy, so changes to the returned array do not touch the stored list.
            return prizes.ToArray();
        }

        /// <summary>
        /// Raises the freespin info event.
        /// </summary>
        /// <param name="model">Model.</param>
        private static void OnGetFreespinInfo(mdl_Procotol_Spinner_Data model)
        {
            _logger.LogInfo("OnGetFreespinInfo! free tickets: {0} paid tickets: {1}", model.free_tickets, model.paid_tickets);
            // Replaces the whole previous state. Older win data is kept, so GetRewards may still
            // return the last win after a new info reply.
            _spinnerData = model;
            OnFreespinInfoUpdated();
        }

        /// <summary>
        /// Raises the freespin reward event.
        /// </summary>
        /// <param name="model">Model.</param>
        private static void OnGetFreespinReward(mdl_Win_Data model)
        {
            _logger.LogInfo("OnGetFreespinReward");
            // After this, GetRewards returns the server prizes instead of draft ones, and it keeps
            // doing so because _winData is never cleared in this class.
            _winData = model;
            OnFreespinRewardUpdated();
        }

        /// <summary>
        /// On freespin info updated action.
        /// </summary>
        public static Action OnFreespinInfoUpdated = () => { };

        /// <summary>
        /// On freespin reward updated action.
        /// </summary>
        public static Action OnFreespinRewardUpdated = () => { };
        #region Protcol
        /// <summary>
        /// The freespin data receiver.
        /// </summary>
        private static IFreespinDataReceiver _dataReceiver = new FreespinDataReceiver();

        /// <summary>
        /// The freespin data receiver class.
        /// </summary>
        private class FreespinDataReceiver : IFreespinDataReceiver
        {
            /// <summary>
            /// The _logger.
            /// </summary>
            private Logger _logger = Logger.CreateLocalLogger();

            /// <summary>
            /// Processes the get freespin info.
            /// </summary>
            /// <param name="data">Data.</param>
            void IFreespinDataReceiver.OnGetFreespinInfo(byte[] data)
            {
                // A null result means the payload could not be read. The stored spinner data then
                // stays as it was and no update event is raised.
                mdl_Procotol_Spinner_Data model = new mdl_Procotol_Spinner_Data().BeckDeSerialize<mdl_Procotol_Spinner_Data>(data) as mdl_Procotol_Spinner_Data;
                if (model != null)
                {
                    FreespinManager.OnGetFreespinInfo(model);
                }
                else
                {
                    _logger.LogError("Cannot deserialized mdl_Procotol_Spinner_Data");
                }
            }

            void IFreespinDataReceiver.OnGetFreespinRoll(SpinnerCommandResult result)
            {
                // Any result other than these two failures is not handled here. Prizes arrive
                // separately through OnGetFreespinReward.
                switch (result)
                {
                    case SpinnerCommandResult.SPINNER_ERROR:
                        _logger.LogError("Roll failed: Spinner error");
                        break;
                    case SpinnerCommandResult.SPINNER_NO_TICKETS:
                        _logger.LogError("Roll failed: No tickets");
                        break;
                }
            }

            /// <summary>
            /// Processes the get freespin reward.
            /// </summary>
            /// <param name="data">Data.</param>
            void IFreespinDataReceiver.OnGetFreespinReward(byte[] data)
            {
                // When the payload can't be read, the previous win data is kept and no reward
                // event is raised.
                mdl_Win_Data model = new mdl_Win_Data().BeckDeSerialize<mdl_Win_Data>(data) as mdl_Win_Data;
                if (model != null)
                {
                    FreespinManager.OnGetFreespinReward(model);
                }
                else
                {
                    _logger.LogError("Cannot deserialized mdl_Win_Data");
                }
            }
        }

        #endregion

        #region Private properties
        /// <summary>
        /// The _spinner data.
        /// </summary>
        private static mdl_Procotol_Spinner_Data _spinnerData;

        /// <summary>
        /// The _win data.
        /// </summary>
        private static mdl_Win_Data _winData;

        /// <summary>
        /// The _draft prizes.
        /// </summary>
        private static List<mdl_Prize_Data> _draftPrizes;

        /// <summary>
        /// The _logger.
        /// </summary>
        private static Logger _logger = Logger.CreateLocalLogger();

        /// <summary>
        /// Use draft values when no actual values are available.
        /// </summary>
        private static bool USE_DRAFT_VALUES = false;
        #endregion
    }
}
