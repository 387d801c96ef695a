/*
 * Contract that pairs a byte-array Serialize with two generic methods taking a byte array back.
 */
namespace FSerialize
{
    public interface IFSerialize
    {
        byte[] Serialize();

        void DeSerialize<T>(byte[] data);

        object BeckDeSerialize<T>(byte[] data);
        
    }
}
