/*
 * Holds one bowling frame's state in an mdl_Frame and converts it to and from a fixed-size byte
 * block whose length getSize gives. The constructor and reset give every per-throw collection
 * mdl_Frame.reserveForThrought entries. ToByteArray and fromByteArray both depend on those counts,
 * and fromByteArray writes into the existing collections, so a frame must be constructed or reset
 * before it is filled from bytes. Replay recordings are files named from the IDs in replayIDs,
 * where 0 marks an empty slot. generateReplayID, clearReplay, clearReplays and makeCopy create,
 * delete and duplicate those files under Application.persistentDataPath.
 */
using Models;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FrameClass
{

    /// <summary>
    /// makeCopy replaces this object wholesale, so a reference to the model taken before a copy no
    /// longer belongs to this frame afterwards.
    /// </summary>
    public mdl_Frame frameModel;

    /// <summary>
    /// Every per-throw collection gets reserveForThrought entries, matching the layout ToByteArray
    /// writes. The score starts at -1, and every replay slot starts at 0, which clearReplays treats
    /// as no recording.
    /// </summary>
    public FrameClass(FrameType type, int frameNum)
    {
        frameModel = new mdl_Frame();
        frameModel.frameNumber = frameNum;
        frameModel.frameType = type;
        frameModel.isFoul = new bool[mdl_Frame.reserveForThrought];
        frameModel.isSpare = false;
        frameModel.isSplit = false;
        frameModel.isStrike = false;
        frameModel.isThrough = new List<bool>();
        frameModel.isThrough.AddRange(new bool[mdl_Frame.reserveForThrought]);
        frameModel.kegsUpAfterThrough = new List<mdl_kegsUpAfterThrough>();
        for (int i = 0; i < mdl_Frame.reserveForThrought; i++)
        {
            frameModel.kegsUpAfterThrough.Add(new mdl_kegsUpAfterThrough());
        }

        frameModel.score = -1;
        frameModel.throught_num = new List<int>();
        frameModel.throught_num.AddRange(new int[mdl_Frame.reserveForThrought]);
        for (int i = 0; i < frameModel.throught_num.Count; i++)
            frameModel.throught_num[i] = 0;

        frameModel.replayIDs = new uint[mdl_Frame.reserveForThrought];
        for (int i = 0; i < frameModel.replayIDs.Length; i++)
            frameModel.replayIDs[i] = 0;
    }

    /// <summary>
    /// Fields go in a fixed order, in the machine's byte order: frameNumber and frameType as 4-byte
    /// ints at offsets 0 and 4, then 4 bytes per throw count, 1 byte per isThrough flag, isStrike,
    /// 1 byte per isFoul flag, isSpare, isSplit, the 4-byte score, 4 bytes per replay ID, and last
    /// PIN_NUMBER bytes per throw for the pins. The fixed offsets 8, 9, 10, 11 and 15 hold because
    /// BitConverter gives 1 byte for a bool and 4 for an int or uint.
    /// </summary>
    public byte[] ToByteArray()
    {
        // frameNumber, frameType, throught_num, isThrought, isStrike, isFoul, isSpare, isSplit, score, replayID
        int allSize = getSize();
        // getSize sizes allArray. It assumes each collection has exactly reserveForThrought
        // entries and each kegsUp array has at most PIN_NUMBER flags.
        byte[] allArray = new byte[allSize];
        byte[] frameNumber = BitConverter.GetBytes(frameModel.frameNumber);
        byte[] frameType = BitConverter.GetBytes((int)frameModel.frameType);

        byte[] throught_num = new byte[frameModel.throught_num.Count * 4];
        for (int i = 0; i < frameModel.throught_num.Count; i++)
        {
            byte[] tntn = BitConverter.GetBytes(frameModel.throught_num[i]);
            Array.Copy(tntn, 0, throught_num, 4 * i, 4);
        }

        byte[] isThrough = new byte[frameModel.isThrough.Count];
        for (int i = 0; i < frameModel.isThrough.Count; i++)
        {
            byte[] ist = BitConverter.GetBytes(frameModel.isThrough[i]);
            Array.Copy(ist, 0, isThrough, i, 1);
        }

        byte[] isStrike = BitConverter.GetBytes(frameModel.isStrike);
        byte[] isFoul = new byte[frameModel.isFoul.Length];
        for (int i = 0; i < frameModel.isFoul.Length; i++)
        {
            byte[] isf = BitConverter.GetBytes(frameModel.isFoul[i]);
            Array.Copy(isf, 0, isFoul, i, 1);
        }

        byte[] isSpare = BitConverter.GetBytes(frameModel.isSpare);
        byte[] isSplit = BitConverter.GetBytes(frameModel.isSplit);
        byte[] score = BitConverter.GetBytes(frameModel.score);
        byte[] repID = new byte[frameModel.replayIDs.Length * 4];
        for (int i = 0; i < frameModel.replayIDs.Length; i++)
        {
            byte[] tntn = BitConverter.GetBytes(frameModel.replayIDs[i]);
            Array.Copy(tntn, 0, repID, 4 * i, 4);
        }

        Array.Copy(frameNumber, 0, allArray, 0, frameNumber.Length);
        Array.Copy(frameType, 0, allArray, 4, frameType.Length);
        Array.Copy(throught_num, 0, allArray, 8, throught_num.Length);
        Array.Copy(isThrough, 0, allArray, 8 + throught_num.Length, isThrough.Length);
        Array.Copy(isStrike, 0, allArray, 8 + throught_num.Length + isThrough.Length, isStrike.Length);
        Array.Copy(isFoul, 0, allArray, 9 + throught_num.Length + isThrough.Length, isFoul.Length);
        Array.Copy(isSpare, 0, allArray, 9 + throught_num.Length + isThrough.Length + isFoul.Length, isSpare.Length);
        Array.Copy(isSplit, 0, allArray, 10 + throught_num.Length + isThrough.Length + isFoul.Length, isSplit.Length);
        Array.Copy(score, 0, allArray, 11 + throught_num.Length + isThrough.Length + isFoul.Length, score.Length);
        Array.Copy(repID, 0, allArray, 15 + throught_num.Length + isThrough.Length + isFoul.Length, repID.Length);

        // Each throw's pins get a PIN_NUMBER-byte slot, so pin j of throw i lands at the pin-block
        // start plus i * PIN_NUMBER + j. A kegsUp array shorter than PIN_NUMBER leaves the rest of
        // its slot zero.
        for (int i = 0; i < frameModel.kegsUpAfterThrough.Count; i++)
        {
            bool[] ku = frameModel.kegsUpAfterThrough[i].kegsUp;
            for (int j = 0; j < ku.Length; j++)
            {
                byte[] k = BitConverter.GetBytes(ku[j]);
                Array.Copy(k, 0, allArray,
                        15 + throught_num.Length + isThrough.Length + isFoul.Length + repID.Length + i * Game.PIN_NUMBER + j, k.Length);
            }
        }

        return allArray;
    }

    /// <summary>
    /// Reverses ToByteArray by copying each field's slice out of all_array at the same offsets,
    /// then decoding it into frameModel's existing lists and arrays. all_array must hold at least
    /// getSize bytes, or Array.Copy throws. Any nonzero flag byte decodes to true.
    /// </summary>
    public void fromByteArray(byte[] all_array)
    {
        byte[] frameNumber = new byte[4];
        byte[] frameType = new byte[4];
        byte[] throught_num_bytes = new byte[4 * mdl_Frame.reserveForThrought];
        byte[] isThrough_bytes = new byte[mdl_Frame.reserveForThrought];
        byte[] isStrike = new byte[1];
        byte[] isFoul_bytes = new byte[mdl_Frame.reserveForThrought];
        byte[] isSpare = new byte[1];
        byte[] isSplit = new byte[1];
        byte[] score = new byte[4];
        byte[] rep_bytes = new byte[4 * mdl_Frame.reserveForThrought];

        Array.Copy(all_array, 0, frameNumber, 0, frameNumber.Length);
        Array.Copy(all_array, 4, frameType, 0, frameType.Length);
        Array.Copy(all_array, 8, throught_num_bytes, 0, throught_num_bytes.Length);
        Array.Copy(all_array, 8 + throught_num_bytes.Length, isThrough_bytes, 0, isThrough_bytes.Length);
        Array.Copy(all_array, 8 + throught_num_bytes.Length + isThrough_bytes.Length, isStrike, 0, isStrike.Length);
        Array.Copy(all_array, 9 + throught_num_bytes.Length + isThrough_bytes.Length, isFoul_bytes, 0, isFoul_bytes.Length);
        Array.Copy(all_array, 9 + throught_num_bytes.Length + isThrough_bytes.Length + isFoul_bytes.Length, isSpare, 0, isSpare.Length);
        Array.Copy(all_array, 10 + throught_num_bytes.Length + isThrough_bytes.Length + isFoul_bytes.Length, isSplit, 0, isSplit.Length);
        Array.Copy(all_array, 11 + throught_num_bytes.Length + isThrough_bytes.Length + isFoul_bytes.Length, score, 0, score.Length);
        Array.Copy(all_array, 15 + throught_num_bytes.Length + isThrough_bytes.Length + isFoul_bytes.Length, rep_bytes, 0, rep_bytes.Length);

        // Pin flags are written straight into the existing kegsUp arrays, so their lengths decide
        // how many bytes of each slot are read.
        for (int i = 0; i < frameModel.kegsUpAfterThrough.Count; i++)
        {
            byte[] kegsUp = new byte[1];
            bool[] ku = frameModel.kegsUpAfterThrough[i].kegsUp;
            for (int j = 0; j < ku.Length; j++)
            {
                Array.Copy(all_array, 15 + throught_num_bytes.Length + isThrough_bytes.Length + isFoul_bytes.Length + rep_bytes.Length
                    + i * Game.PIN_NUMBER + j, kegsUp, 0, kegsUp.Length);
                ku[j] = BitConverter.ToBoolean(kegsUp, 0);
            }
        }

        frameModel.frameNumber = BitConverter.ToInt32(frameNumber, 0);
        frameModel.frameType = (FrameType)BitConverter.ToInt32(frameType, 0);
        for (int i = 0; i < frameModel.throught_num.Count; i++)
        {
            byte[] tn = new byte[4];
            Array.Copy(throught_num_bytes, 4 * i, tn, 0, 4);
            frameModel.throught_num[i] = BitConverter.ToInt32(tn, 0);
        }
        for (int i = 0; i < frameModel.isThrough.Count; i++)
        {
            byte[] it = new byte[1];
            Array.Copy(isThrough_bytes, i, it, 0, 1);
            frameModel.isThrough[i] = BitConverter.ToBoolean(it, 0);
        }
        frameModel.isStrike = BitConverter.ToBoolean(isStrike, 0);
        for (int i = 0; i < frameModel.isFoul.Length; i++)
        {
            byte[] iff = new byte[1];
            Array.Copy(isFoul_bytes, i, iff, 0, 1);
            frameModel.isFoul[i] = BitConverter.ToBoolean(iff, 0);
        }
        frameModel.isSpare = BitConverter.ToBoolean(isSpare, 0);
        frameModel.isSplit = BitConverter.ToBoolean(isSplit, 0);
        frameModel.score = BitConverter.ToInt32(score, 0);

        for (int i = 0; i < frameModel.replayIDs.Length; i++)
        {
            byte[] rep = new byte[4];
            Array.Copy(rep_bytes, 4 * i, rep, 0, 4);
            frameModel.replayIDs[i] = BitConverter.ToUInt32(rep, 0);
        }
    }

    /// <summary>
    /// Unity's integer Random.Range excludes its upper bound, so ids fall from 1 to Int32.MaxValue
    /// - 2 and are never 0, the empty-slot marker. The loop retries until ReplayManager reports no
    /// replay under the derived file name.
    /// </summary>
    public static uint generateReplayID()
    {
        while (true)
        {
            uint id = (uint)UnityEngine.Random.Range(1, Int32.MaxValue - 1);
            string fName = generateFileName(id);
            if (!ReplayManager.existsReplay(fName))
                return id;
        }
    }

    /// <summary>
    /// The file name depends only on the ID: id 42 gives replay_42.rec.
    /// </summary>
    public static string generateFileName(uint id)
    {
        return ("replay_" + id.ToString() + ".rec");
    }

    /// <summary>
    /// Deletes the file and zeroes the slot for every slot holding repID; slots with other IDs keep
    /// their files.
    /// </summary>
    public void clearReplay(uint repID)
    {
        for (int i = 0; i < frameModel.replayIDs.Length; i++)
        {
            if (frameModel.replayIDs[i] == repID)
            {
                GameSession.deleteFile(generateFileName(frameModel.replayIDs[i]));
                frameModel.replayIDs[i] = 0;
            }
        }
    }

    /// <summary>
    /// Deletes the file of each nonzero slot and zeroes that slot; the frame's other data is left
    /// unchanged.
    /// </summary>
    public void clearReplays()
    {
        for (int i = 0; i < frameModel.replayIDs.Length; i++)
        {
            if (frameModel.replayIDs[i] != 0)
            {
                GameSession.deleteFile(generateFileName(frameModel.replayIDs[i]));
                frameModel.replayIDs[i] = 0;
            }
        }
    }

    /// <summary>
    /// Adds 15 fixed bytes (two 4-byte ints, three 1-byte flags and the 4-byte score) to, per throw
    /// slot, 10 bytes (count 4, isThrough 1, isFoul 1, replay ID 4) plus PIN_NUMBER pin bytes. For
    /// example, 3 slots and 10 pins give 15 + 3 * 20 = 75 bytes.
    /// </summary>
    public static int getSize()
    {
        int Size = 15;

        Size += mdl_Frame.reserveForThrought * (10 + Game.PIN_NUMBER);

        return Size;
    }

    /// <summary>
    /// Copies fr's values into a new model, putting the arrays and lists into new containers. Each
    /// recorded replay gets a fresh ID and its file is duplicated, so clearing one frame's replays
    /// leaves the other frame's file in place.
    /// </summary>
    public void makeCopy(FrameClass fr)
    {
        frameModel = new mdl_Frame();
        frameModel.frameNumber = fr.frameModel.frameNumber;
        frameModel.frameType = fr.frameModel.frameType;
        frameModel.isFoul = (bool[])fr.frameModel.isFoul.Clone();
        frameModel.isSpare = fr.frameModel.isSpare;
        frameModel.isSplit = fr.frameModel.isSplit;
        frameModel.isStrike = fr.frameModel.isStrike;
        frameModel.isThrough = new List<bool>(fr.frameModel.isThrough);

        frameModel.kegsUpAfterThrough = new List<mdl_kegsUpAfterThrough>(fr.frameModel.kegsUpAfterThrough);

        frameModel.score = fr.frameModel.score;
        frameModel.throught_num = new List<int>(fr.frameModel.throught_num);

        // Zero slots stay zero, so the copy gains no recordings the source lacks.
        for (int i = 0; i < fr.frameModel.replayIDs.Length; i++)
        {
            if (fr.frameModel.replayIDs[i] != 0)
            {
                frameModel.replayIDs[i] = generateReplayID();
                copyFile(generateFileName(fr.frameModel.replayIDs[i]), generateFileName(frameModel.replayIDs[i]));
            }
            else
                frameModel.replayIDs[i] = 0;
        }
    }

    /// <summary>
    /// Both names are resolved under Application.persistentDataPath. File.Copy without an overwrite
    /// flag throws if dest already exists, and makeCopy avoids that by using IDs that
    /// generateReplayID has just checked.
    /// </summary>
    public static void copyFile(string source, string dest)
    {
        string sour = Application.persistentDataPath + "/" + source;
        string des = Application.persistentDataPath + "/" + dest;
        File.Copy(sour, des);
    }

    /// <summary>
    /// Returns the frame to its constructed state but keeps frameNumber and frameType. Replay IDs
    /// are zeroed without deleting their files, so call clearReplays first if those recordings
    /// should be removed.
    /// </summary>
    internal void reset()
    {
        frameModel.isFoul = new bool[mdl_Frame.reserveForThrought];
        frameModel.isSpare = false;
        frameModel.isSplit = false;
        frameModel.isStrike = false;
        frameModel.isThrough = new List<bool>();
        frameModel.isThrough.AddRange(new bool[mdl_Frame.reserveForThrought]);

        frameModel.kegsUpAfterThrough = new List<mdl_kegsUpAfterThrough>();
        for (int i = 0; i < mdl_Frame.reserveForThrought; i++)
        {
            frameModel.kegsUpAfterThrough.Add(new mdl_kegsUpAfterThrough());
        }

        frameModel.score = -1;
        frameModel.throught_num = new List<int>();
        frameModel.throught_num.AddRange(new int[mdl_Frame.reserveForThrought]);

        for (int i = 0; i < frameModel.throught_num.Count; i++)
            frameModel.throught_num[i] = 0;

        frameModel.replayIDs = new uint[mdl_Frame.reserveForThrought];
        for (int i = 0; i < frameModel.replayIDs.Length; i++)
            frameModel.replayIDs[i] = 0;

    }
}
