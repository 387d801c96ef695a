/*
 * Serializable list of game invitations. All writes go through the private setter of invite_games,
 * which keeps only the first invite for each (to_id, from_id) pair. Initialization resets the list
 * to empty, and AddList replaces it with a deduplicated copy of the given list.
 */
using FSerialize;
using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// Model of call to play
    /// </summary>
    public class mdl_Invite_Games : FSerializeModel
    {
        #region Serialized
        #region Private
        private List<mdl_Invite_To_Game> _invites = new List<mdl_Invite_To_Game>();
        #endregion
        public List<mdl_Invite_To_Game> invite_games
        {
            get
            {
                return _invites;
            }
            // Starts a fresh list, then checks each incoming invite against the entries already
            // added, because the getter returns that same fresh list. For example, [A 1→2, B 1→2,
            // C 3→2] is stored as [A, C].
            private set
            {
                _invites = new List<mdl_Invite_To_Game>();
                for (int i = 0, c = value.Count; i < c; ++i)
                {
                    if (!invite_games.Exists(x => x.to_id == value[i].to_id && x.from_id == value[i].from_id))
                    {
                        _invites.Add(value[i]);
                    }
                }   
            }
        }
        #endregion Serialized

        #region Constructor

        /// <summary>
        /// Список приглашений в игру
        /// </summary>
        public mdl_Invite_Games()
        {
            Initialization();
        }

        public void Initialization()
        {
            invite_games = new List<mdl_Invite_To_Game>();
        }

        #endregion Constructor

        /// <summary>
        /// The input list is copied before the setter runs, so later changes to the caller's list
        /// do not reach the stored invites. A null list throws in the List constructor.
        /// </summary>
        public void AddList(List<mdl_Invite_To_Game> list)
        {
            invite_games = new List<mdl_Invite_To_Game>(list);
        }
    }
}
