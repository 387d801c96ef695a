/// <summary>
/// A sound a replay can hold: sound_id is stored in the frames, soundObjName is the name of the
/// AudioSource's object under the sounding object's "Sounds" child.
/// </summary>
[System.Serializable]
public class SoundDescription
{
    public SoundEvent.ObjType objType;
    public int sound_id;
    public string soundObjName;

    /// <summary>
    /// The entry of this type whose object is named name, or null.
    /// </summary>
    public static SoundDescription find(SoundDescription[] descriptions, SoundEvent.ObjType type, string name)
    {
        return System.Array.Find(descriptions, d => d.objType == type && d.soundObjName == name);
    }

    public static SoundDescription find(SoundDescription[] descriptions, SoundEvent.ObjType type, int id)
    {
        return System.Array.Find(descriptions, d => d.objType == type && d.sound_id == id);
    }
}
