/*
 * Receiver for freespin replies: raw bytes for info and reward, and a spinner result for a roll.
 */
using UnityEngine;
using Models;

namespace Managers
{
    public interface IFreespinDataReceiver
    {
        void OnGetFreespinInfo(byte[] data);
        void OnGetFreespinRoll(SpinnerCommandResult result);
        void OnGetFreespinReward(byte[] data);
    }
}
