/*
 * Enums that choose float and integer widths and name the six JSON value kinds: object, array,
 * string, number, boolean and null.
 */
using System;


namespace DalroNix
{
    public enum FloatSize
    {
        Double,
        Single
    }

    public enum IntegerSize
    {
        UInt64,
        Int64,
        UInt32,
        Int32,
        UInt16,
        Int16,
        UInt8,
        Int8
    }

    public enum JObjectKind
    {
        Object,
        Array,
        String,
        Number,
        Boolean,
        Null
    }



}
