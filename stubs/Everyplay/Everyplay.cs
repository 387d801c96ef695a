// Stand-in for the Everyplay SDK: no recording service here; it keeps the recording state it is given.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
    public delegate void ReadyForRecordingDelegate(bool enabled);
    /// <summary>Never raised: recording is not available here.</summary>
    public static event ReadyForRecordingDelegate ReadyForRecording;

    private static bool recording;

    public static void StartRecording() { recording = true; Debug.Log("Everyplay StartRecording"); }
    public static bool IsRecording() { return recording; }
    public static void StopRecording() { recording = false; Debug.Log("Everyplay StopRecording"); }
    public static void SetMetadata(Dictionary<string, object> values) { }
    public static void ShowSharingModal() { Debug.Log("Everyplay ShowSharingModal"); }
}
