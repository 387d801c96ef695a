using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One recorded physics step of a replay. Its bytes: the object count, the sound event count, then
/// per object its id (1 byte), position (3 floats) and rotation (4 floats), the ball velocity and
/// angular velocity (3 floats each), then per sound event its object type, object id, event type
/// and sound id (1 byte each).
/// </summary>
public class OneFrame
{
    private const int OBJECT_SIZE = 1 + 3 * 4 + 4 * 4;
    private const int SOUND_SIZE = 4;
    private const int BALL_SIZE = 2 * 3 * 4;

    public List<int> obj_id = new List<int>();
    public List<Vector3> positions = new List<Vector3>();
    public List<Quaternion> rotations = new List<Quaternion>();
    public List<SoundEvent> sndEvents = new List<SoundEvent>();
    public Vector3 ball_velocty;
    public Vector3 ball_omega;

    public OneFrame()
    {
    }

    /// <summary>
    /// Reads a frame written by GetAsByteArray.
    /// </summary>
    public OneFrame(byte[] data)
    {
        int objects = data[0];
        int sounds = data[1];
        int at = 2;
        for (int i = 0; i < objects; i++)
        {
            obj_id.Add(data[at++]);
            positions.Add(ReadVector3(data, ref at));
            rotations.Add(new Quaternion(ReadFloat(data, ref at), ReadFloat(data, ref at), ReadFloat(data, ref at), ReadFloat(data, ref at)));
        }
        ball_velocty = ReadVector3(data, ref at);
        ball_omega = ReadVector3(data, ref at);
        for (int i = 0; i < sounds; i++)
        {
            SoundEvent evt = new SoundEvent();
            evt.objType = (SoundEvent.ObjType)data[at];
            evt.obj_id = data[at + 1];
            evt.type = (SoundEvent.SndEvtType)data[at + 2];
            evt.sound_id = data[at + 3];
            sndEvents.Add(evt);
            at += SOUND_SIZE;
        }
    }

    /// <summary>
    /// Size of a frame from its first two bytes: the object count and the sound event count.
    /// </summary>
    public static int getSizeInBytes(int objects, int sounds)
    {
        return 2 + objects * OBJECT_SIZE + BALL_SIZE + sounds * SOUND_SIZE;
    }

    public int getSizeBytes()
    {
        return getSizeInBytes(obj_id.Count, sndEvents.Count);
    }

    public byte[] GetAsByteArray()
    {
        byte[] data = new byte[getSizeBytes()];
        data[0] = (byte)obj_id.Count;
        data[1] = (byte)sndEvents.Count;
        int at = 2;
        for (int i = 0; i < obj_id.Count; i++)
        {
            data[at++] = (byte)obj_id[i];
            WriteFloats(data, ref at, positions[i].x, positions[i].y, positions[i].z);
            WriteFloats(data, ref at, rotations[i].x, rotations[i].y, rotations[i].z, rotations[i].w);
        }
        WriteFloats(data, ref at, ball_velocty.x, ball_velocty.y, ball_velocty.z);
        WriteFloats(data, ref at, ball_omega.x, ball_omega.y, ball_omega.z);
        foreach (SoundEvent evt in sndEvents)
        {
            data[at++] = (byte)evt.objType;
            data[at++] = evt.obj_id;
            data[at++] = (byte)evt.type;
            data[at++] = evt.sound_id;
        }
        return data;
    }

    private static Vector3 ReadVector3(byte[] data, ref int at)
    {
        return new Vector3(ReadFloat(data, ref at), ReadFloat(data, ref at), ReadFloat(data, ref at));
    }

    private static float ReadFloat(byte[] data, ref int at)
    {
        float value = BitConverter.ToSingle(data, at);
        at += 4;
        return value;
    }

    private static void WriteFloats(byte[] data, ref int at, params float[] values)
    {
        foreach (float value in values)
        {
            BitConverter.GetBytes(value).CopyTo(data, at);
            at += 4;
        }
    }
}
