/// <summary>
/// A sound started or stopped on a recorded object during one replay frame. OneFrame stores it in
/// four bytes, so the ids are bytes.
/// </summary>
public class SoundEvent
{
    public enum ObjType : byte
    {
        BALL,
        PIN
    }

    public enum SndEvtType : byte
    {
        PLAY,
        STOP
    }

    public ObjType objType;
    public byte obj_id;
    public SndEvtType type;
    public byte sound_id;
}
