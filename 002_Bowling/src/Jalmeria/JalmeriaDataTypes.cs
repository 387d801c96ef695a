/*
 * Shared Jalmeria enums: a travel direction, the machine families, the specific machine models
 * with fixed numeric codes, and the math variant in use.
 */
namespace Jalmeria
{
    public enum Direction
    {
        Forward, //вперед
        Reverse  //назад   
    }

    /// <summary>
    /// None is -1 so the families can keep 0 through 8, which means default(Machine) is Kustodian,
    /// not None.
    /// </summary>
    public enum Machine
    {
        None = -1,
        Kustodian = 0,
        KustodianPlus = 1,
        Standard = 2,
        PhoenixSModelB = 3,
        PhoenixSModelC = 4,
        KustodianION = 5,
        KustodianWalker = 6,
        WalkerTC = 7,
        IONTC = 8
    }
    
    
    /// <summary>
    /// Codes are explicit and grouped in ranges per family: Kustodian 0-11, KustodianPlus 15-31,
    /// PhoenixSModelB 80-106, PhoenixSModelC 120-141, KustodianIONI 160-167, KustodianWalkerZTR
    /// 180-189, Walker 200-207, ION 250-256, Standard 300-364. Members are listed out of numeric
    /// order, so a cast to int gives the assigned number, not the position.
    /// </summary>
    public enum MachineAndModel
    {
        Kustodian7P = 0,
        Kustodian8K = 2,
        Kustodian7R = 3,
        Kustodian8R = 4,
        Kustodian9A = 5,
        Kustodian9D = 6,
        Kustodian9E = 7,
        Kustodian9F = 8,
        Kustodian9G = 9,
        Kustodian9H = 10,
        Kustodian9K = 11,
        /// <summary>
        /// Kustodian8L takes 1 although it is listed after 9K, so the Kustodian codes still cover 0
        /// to 11 with no gap.
        /// </summary>
        Kustodian8L = 1,
        KustodianPlus9K = 15,
        KustodianPlus9L = 16,
        KustodianPlus9M = 17,
        KustodianPlus9N = 18,
        KustodianPlus9O = 19,
        KustodianPlus9P = 20,
        KustodianPlus9Q = 21,
        KustodianPlus9R = 22,
        KustodianPlus9S = 23,
        KustodianPlus9T = 24,
        KustodianPlus9U = 25,
        KustodianPlus9W = 26,
        KustodianPlus9X = 27,
        KustodianPlus9Y = 28,
        KustodianPlus9Z = 29,
        KustodianPlusA1 = 30,
        KustodianPlusA2 = 31,
        /// <summary>
        /// The 2004-2009 models take 80-85, and the 991-993 models take 100-102 ahead of 2000-2003
        /// at 103-106, which leaves 86-99 unassigned.
        /// </summary>
        PhoenixSModelB2009 = 85,
        PhoenixSModelB2008 = 84,
        PhoenixSModelB2007 = 83,
        PhoenixSModelB2006 = 82,
        PhoenixSModelB2005 = 81,
        PhoenixSModelB2004 = 80,
        PhoenixSModelB993 = 102,
        PhoenixSModelB992 = 101,
        PhoenixSModelB991 = 100,
        PhoenixSModelB2000 = 103,
        PhoenixSModelB2001 = 104,
        PhoenixSModelB2002 = 105,
        PhoenixSModelB2003 = 106,
        PhoenixSModelC3005 = 122,
        PhoenixSModelC3004 = 121,
        PhoenixSModelC3003 = 120,
        PhoenixSModelC3006 = 123,
        PhoenixSModelC3007 = 124,
        PhoenixSModelC3008 = 125,
        PhoenixSModelC3001 = 140,
        PhoenixSModelC3002 = 141,
        KustodianIONI16 = 160, 
        KustodianIONI17 = 161, 
        KustodianIONI18 = 162, 
        KustodianIONI19 = 163,
        KustodianIONI20 = 164, 
        KustodianIONI21 = 165, 
        KustodianIONI22 = 166,
        KustodianIONI23 = 167,
        KustodianWalkerZTR40 = 180,
        KustodianWalkerZTR41 = 181,
        KustodianWalkerZTR42 = 182,
        KustodianWalkerZTR39 = 183,
        KustodianWalkerZTR43 = 184,
        KustodianWalkerZTR44 = 185,
        KustodianWalkerZTR45 = 186,
        KustodianWalkerZTR46 = 187,
        KustodianWalkerZTR47 = 188,
        KustodianWalkerZTR48 = 189,
        WalkerM28 = 200,
        WalkerM29 = 201,
        WalkerM30 = 202,
        WalkerM31 = 203,
        WalkerM32L = 204,
        WalkerM31A = 205,
        WalkerM32 = 206,
        WalkerM33 = 207,
        IONM28 = 250,
        IONM29 = 251,
        IONM30 = 252,
        IONM31 = 253,
        IONM31A = 254,
        /// <summary>
        /// IONM32 = 255 is the last code that fits in a byte, while IONM33 and all Standard codes
        /// go higher, so the enum needs its default int backing type.
        /// </summary>
        IONM32 = 255,
        IONM33 = 256,
        StandardS3003 = 300,
        StandardS3004 = 301,
         StandardS3005 = 302,
        StandardS3006 = 303,
        StandardE1003 = 304,
        StandardE1004 = 305,
        StandardE1005 = 306,
        StandardE1007 = 307,
        StandardE1105 = 308,
        StandardVB818 = 309,
        StandardSE918 = 310,
        StandardSE919 = 311,
        StandardE1106 = 312,
        StandardE1107 = 313,
        StandardE1108 = 314,
        StandardS3007 = 315,
        StandardE1008 = 316,
        StandardE1109 = 317,
        StandardE1110 = 318,
        StandardE1009 = 319,
        StandardS3008 = 320,
        StandardE1111 = 321,
        StandardE1010 = 322, 
        /// <summary>
        /// StandardS3002 = 325 leaves 323 and 324 unassigned, and 352 is also skipped between E1002
        /// and SE903.
        /// </summary>
        StandardS3002 = 325, 
        StandardE1001 = 350,
        StandardE1002 = 351,
        StandardSE903 = 353,
        StandardSE904 = 354,
        StandardSE905 = 355,
        StandardSE907 = 356,
        StandardSE908 = 357,
        StandardSE909 = 358,
        StandardVB803 = 359,
        StandardVB804 = 360,
        StandardVB805 = 361,
        StandardVB806 = 362,
        StandardVB807 = 363,
        StandardVB808 = 364
    }

    /// <summary>
    /// Old_Math is 0, so an unset MathType reads as Old_Math.
    /// </summary>
    public enum MathType
    {
        Old_Math = 0,
        New_Math = 1
    }
}
