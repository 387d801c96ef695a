namespace Structures
{
    /// <summary>
    /// Parameter keys of a game event: the Game_Code first, then its data in order.
    /// </summary>
    public static class EVENTPARAMETERKEY
    {
        public const byte GameCode = 1;
        public const byte DATA = 2;
        public const byte DATA2 = 3;
        public const byte DATA3 = 4;
        public const byte DATA4 = 5;
        public const byte DATA5 = 6;
        public const byte DATA6 = 7;
        public const byte DATA7 = 8;
    }
}
