/*
 * Indexes buffer byte orders by controller id and then by start address, and answers range queries
 * for one controller. AddRange merges batches into the shared map without adding duplicates. Get
 * binary-searches the sorted start addresses, then collects the orders that lie within the
 * requested range.
 */
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Extensions;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage
{
    internal class BufferByteOrderStorage : IBufferByteOrderStorage
    {
        /// <summary>
        /// SortedList keeps start addresses ascending, which Get relies on when it skips by index
        /// and stops at the first key past the end address.
        /// </summary>
        private readonly Dictionary<byte, SortedList<uint, List<BufferByteOrder>>> controllerIdAddress = new Dictionary<byte, SortedList<uint, List<BufferByteOrder>>>();

        public void AddRange(ICollection<BufferByteOrder> bufferByteOrders)
        {
            foreach (var controllerGroup in bufferByteOrders.GroupBy(x => x.ControllerId))
            {
                var controllerId = controllerGroup.Key;
                var controllerByteOrders = controllerGroup.ToList();

                if (!controllerIdAddress.TryGetValue(controllerId, out var addressBufferByteOrderDic))
                {
                    addressBufferByteOrderDic = new SortedList<uint, List<BufferByteOrder>>();
                    controllerIdAddress[controllerId] = addressBufferByteOrderDic;
                }

                foreach (var startAddressGroup in controllerByteOrders.GroupBy(x => x.StartAddress))
                {
                    var startAddress = startAddressGroup.Key;
                    var startAddressByteOrders = startAddressGroup.ToList();

                    if (!addressBufferByteOrderDic.TryGetValue(startAddress, out var existingByteOrders))
                    {
                        existingByteOrders = new List<BufferByteOrder>();
                        addressBufferByteOrderDic[startAddress] = existingByteOrders;
                    }

                    // Except yields only distinct incoming entries that are not already stored, so
                    // repeats within the same batch are dropped too.
                    var missing = startAddressByteOrders.Except(existingByteOrders).ToList();

                    existingByteOrders.AddRange(missing);
                }
            }
        }

        public IReadOnlyCollection<BufferByteOrder> Get(byte controllerId, uint bufferStartAddress, uint bufferEndAddress)
        {
            if (!this.controllerIdAddress.TryGetValue(controllerId, out var bufferDic))
            {
                return new BufferByteOrder[] { };
            }

            var bufferKeys = bufferDic.Keys;

            var index = bufferKeys.BinarySearchIndexOf<uint>(bufferStartAddress);

            // Example: keys are 0x10, 0x20 and 0x30, and the range is 0x20 to 0x2F. If index is 1,
            // Skip leaves 0x20 and 0x30, and TakeWhile stops at 0x30. Orders under 0x20 that end
            // past 0x2F are filtered out.
            return bufferDic.Skip(index).TakeWhile(x => x.Key <= bufferEndAddress).SelectMany(x => x.Value).Where(x => x.EndAddress <= bufferEndAddress).ToList();
        }
    }
}
