/*
 * Describes the byte order that applies to an address range on one controller. Equality covers all
 * four fields, so two separately built instances with the same controller, byte order and
 * addresses are equal and hash the same.
 */
using System;
using System.Diagnostics;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models
{
    [DebuggerDisplay("{ControllerId}:{StartAddress}->{EndAddress}:{ByteOrder}")]
    public class BufferByteOrder : IEquatable<BufferByteOrder>
    {
        public BufferByteOrder(byte controllerId, ByteOrder byteOrder, uint startAddress, uint endAddress)
        {
            ControllerId = controllerId;
            ByteOrder = byteOrder;
            StartAddress = startAddress;
            EndAddress = endAddress;
        }

        public ByteOrder ByteOrder { get; }

        public byte ControllerId { get; }

        public uint EndAddress { get; }

        public uint StartAddress { get; }

        /// <summary>
        /// Compares all four fields. A null argument gives false.
        /// </summary>
        public bool Equals(BufferByteOrder other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ControllerId == other.ControllerId && ByteOrder == other.ByteOrder &&
                   EndAddress == other.EndAddress && StartAddress == other.StartAddress;
        }

        /// <summary>
        /// The exact runtime type must match, so an instance of a derived type never equals a base
        /// instance here even when its fields match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((BufferByteOrder)obj);
        }

        public override int GetHashCode()
        {
            // Mixes the same four fields that Equals compares, so equal instances always get equal
            // hashes. For example, with ControllerId 1, a ByteOrder that casts to 0 and both
            // addresses 0, the result is 1·397·397·397 = 62570773.
            return ((((ControllerId.GetHashCode() * 397) ^ (int)ByteOrder) * 397) ^ (int)EndAddress) * 397 ^
                   (int)StartAddress;
        }
    }
}
