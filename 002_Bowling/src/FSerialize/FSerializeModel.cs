namespace FSerialize
{
    /// <summary>
    /// Base of the server models: they go over the wire in FastSerialize's byte[] form.
    /// </summary>
    public class FSerializeModel : IFSerialize
    {
        public byte[] Serialize()
        {
            return FastSerialize.Serialize(this);
        }

        /// <summary>
        /// Overwrites this model's fields with those in data.
        /// </summary>
        public void DeSerialize<T>(byte[] data)
        {
            FastSerialize.Populate(data, this);
        }

        /// <summary>
        /// Returns a new T read from data; this instance is left as it was.
        /// </summary>
        public object BeckDeSerialize<T>(byte[] data)
        {
            return FastSerialize.DeSerialize<T>(data);
        }
    }
}
