/*
 * Contract for turning an item into a byte array and back again.
 */
namespace MELRONIX.DataPlatforms.Core
{
    public interface ISerialiser<TItem>
    {
        byte[] Serialize(TItem item);

        TItem Deserialize(byte[] data);
    }
}
