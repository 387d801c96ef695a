/*
 * Getters pairs a member name with its GenericGetter and type, and two delegates convert objects
 * to strings and back.
 */
using System;
using fastJSON;

namespace fastJSON
{
    internal struct Getters
    {
        public string Name;
        public GenericGetter Getter;
        public Type propertyType;
    }

    public delegate string Serialize(object data);
    public delegate object Deserialize(string data);
}
