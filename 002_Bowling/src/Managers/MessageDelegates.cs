/*
 * Delegate signatures for sending messages, whose names spell out the parameter types in order
 * between OnSend and Message.
 */
using Managers;
using Models;
using Newtonsoft.Json;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Takes no arguments, so it only signals that the event happened.
    /// </summary>
    public delegate void OnSendMessage();
    public delegate void OnSendBoolMessage(bool b);
    public delegate void OnSendIntIntArrayBooArrayMessage(int i, int[] iArray, bool[] bArray);
    public delegate void OnSendIntIntArrayMessage(int i, int[] iArray);
    public delegate void OnSendIntFloatMessage(int i, float f);
    public delegate void OnSendIntMessage(int i);
    public delegate void OnSendFloatMessage(float f);
    public delegate void OnSendIntIntMessage(int i1, int i2);
    public delegate void OnSendIntStringMessage(int i, string s);
    public delegate void OnSendStringMessage(string s);
    public delegate void OnSendVector3Message(Vector3 v3);
    public delegate void OnSendIntVector3Message(int i, Vector3 v3);
    public delegate void OnSendVector3Vector3Message(Vector3 v31, Vector3 v32);
    /// <summary>
    /// An int comes first, followed by three Vector3 values.
    /// </summary>
    public delegate void OnSendIntVector3Vector3Vector3Message(int i, Vector3 v31, Vector3 v32, Vector3 v33);
    public delegate void OnSendVector3QuaternionMessage(Vector3 v3, Quaternion q);
}
