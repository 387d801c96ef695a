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
        int sounds = data[1];
        int at = 2;
        for (int i = 0; i < data[0]; i++, at += OBJECT_SIZE)
        {
            obj_id.Add(data[at]);
            positions.Add(ReplayManager.vector3Deserialize(Part(data, at + 1, 12)));
            rotations.Add(ReplayManager.quaternionDeserialize(Part(data, at + 13, 16)));
        }
        ball_velocty = ReplayManager.vector3Deserialize(Part(data, at, 12));
        ball_omega = ReplayManager.vector3Deserialize(Part(data, at + 12, 12));
        at += BALL_SIZE;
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

    private static byte[] Part(byte[] data, int at, int length)
    {
        byte[] part = new byte[length];
        Array.Copy(data, at, part, 0, length);
        return part;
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
        for (int i = 0; i < obj_id.Count; i++, at += OBJECT_SIZE)
        {
            data[at] = (byte)obj_id[i];
            ReplayManager.serializeVector3(positions[i]).CopyTo(data, at + 1);
            ReplayManager.serializeQuaternion(rotations[i]).CopyTo(data, at + 13);
        }
        ReplayManager.serializeVector3(ball_velocty).CopyTo(data, at);
        ReplayManager.serializeVector3(ball_omega).CopyTo(data, at + 12);
        at += BALL_SIZE;
        foreach (SoundEvent evt in sndEvents)
        {
            data[at++] = (byte)evt.objType;
            data[at++] = evt.obj_id;
            data[at++] = (byte)evt.type;
            data[at++] = evt.sound_id;
        }
        return data;
    }
}
