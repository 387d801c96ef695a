/*
 * Holds a level-up flag and a list of prize ids, and reports through IsExist which of the two is
 * present.
 */
using System.Collections.Generic;
using FSerialize;

public class mdl_Split_Money_Prize_Beckap : FSerializeModel {

    private bool _isLevelUp;
    private List<int> _prizes;

    public mdl_Split_Money_Prize_Beckap() {
        _isLevelUp = false;
        _prizes = new List<int>();
    }

    /// <summary>
    /// Both present gives s_LEVEL_PRIZE, only the level flag s_LEVEL, only prizes s_PRIZE, and
    /// neither s_NONE.
    /// </summary>
    public SMGP_Status IsExist {
        get {
            if (_isLevelUp && _prizes.Count > 0) {
                return SMGP_Status.s_LEVEL_PRIZE;
            }

            if (_isLevelUp) {
                return SMGP_Status.s_LEVEL;
            }

            if (_prizes.Count > 0) {
                return SMGP_Status.s_PRIZE;
            }

            return SMGP_Status.s_NONE;
        }
    }

    public void AddLevelUp() {
        _isLevelUp = true;
    }

    public void AddPrize(int p) {
        if (_prizes == null) {
            _prizes = new List<int>();
        }
        _prizes.Add(p);
    }

    /// <summary>
    /// Returns the internal list itself, so changes made by callers affect this object.
    /// </summary>
    public List<int> GetPrizes() {
        return _prizes;
    }

    /// <summary>
    /// Clears both the level flag and the prizes.
    /// </summary>
    public void RemovePrize() {
        _isLevelUp = false;
        _prizes = new List<int>();
    }
}
