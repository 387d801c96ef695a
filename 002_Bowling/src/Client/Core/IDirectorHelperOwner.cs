/*
 * Contract for an object that receives forwarded per-frame update, destroy and application
 * focus-change calls.
 */
using UnityEngine;

namespace Client.Core
{
    public interface IDirectorHelperOwner
    {
        void Update();

        void OnDestroy();

        void OnApplicationFocus(bool focusStatus);
    }
}
