namespace Structures
{
    /// <summary>
    /// Parameter keys of a game reply: the Game_Code first, then its data.
    /// </summary>
    public static class SERVERPARAMETERKEY
    {
        public const byte Game_Code = 1;
        public const byte DATA = 2;
        public const byte DATA2 = 3;
    }
}
