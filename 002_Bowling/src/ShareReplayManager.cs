/*
 * Uploads the current replay and loads it back. Share sends the bytes, the share callback requests
 * a load using the string it receives, and the load callback logs whether the result equals data.
 * Both callbacks are static NetworkShareReplayManager events, so each is removed before being
 * added and both are removed in OnDestroy.
 */
using Facebook.Unity;
using Managers;
using UnityEngine;

public class ShareReplayManager : MonoBehaviour {
    public ReplayerInterfaceManager replayerInterfaceManager;
    public byte[] data;
    public NetworkShareReplayManager manager;

    public void Share() {
        data = replayerInterfaceManager.getCurrentGameShare();
       int sec=0;
       int frame=0;
        // Seconds and frame are both sent as 0, with the RT_IS_FRAME replay type.
        manager.ShareReplayToServer(PlayerManager.PlayerIdentifier(), PlayerManager.HESH_PASS, data, FB.ClientToken, NetworkShareReplayManager.Replay_TYpe.RT_IS_FRAME, sec, frame);
        // The success handler is subscribed after the request is sent; any earlier
        // subscription is removed first so only one handler stays attached.
        NetworkShareReplayManager.replay_share_ok -= Handlereplay_share_ok;
        NetworkShareReplayManager.replay_share_ok += Handlereplay_share_ok;
    }

    void Handlereplay_share_ok(string obj) {
        Debug.LogError(obj);
        manager.TryLoadReplay(obj);
        NetworkShareReplayManager.replay_load_ok -= Handlereplay_load_ok;
        NetworkShareReplayManager.replay_load_ok += Handlereplay_load_ok; 
    }

    void Handlereplay_load_ok(byte[] replay) {
        if(data == replay) {
            Debug.LogError("That's ok");
        } else
            Debug.LogError("Error");

    }

    void OnDestroy() {
        NetworkShareReplayManager.replay_share_ok -= Handlereplay_share_ok;
        NetworkShareReplayManager.replay_load_ok -= Handlereplay_load_ok;
    }

    public void GetReplay() {
    }

    public void LogCallBack(ILoginResult result) {
        
    }
}
