using UnityEngine;

/// <summary>
/// A sounding object of a replay: recordObj is the object whose sound managers report during
/// recording, playObj the object whose "Sounds" children play the sound back.
/// </summary>
[System.Serializable]
public class SoundObject
{
    public SoundEvent.ObjType objType;
    public int obj_id;
    public GameObject recordObj;
    public GameObject playObj;

    /// <summary>
    /// The entry of this type recorded from obj, or null.
    /// </summary>
    public static SoundObject find(SoundObject[] objects, SoundEvent.ObjType type, GameObject obj)
    {
        return System.Array.Find(objects, o => o.objType == type && o.recordObj == obj);
    }

    public static SoundObject find(SoundObject[] objects, SoundEvent.ObjType type, int id)
    {
        return System.Array.Find(objects, o => o.objType == type && o.obj_id == id);
    }
}
