using System.Diagnostics;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models
{
    /// <summary>
    /// Controller id plus address; ParameterChannelKey is its 10-character lowercase hex form.
    /// </summary>
    [DebuggerDisplay("{ControllerId}, {ParameterChannelKey}")]
    public class ChannelAddress : IEquatable<ChannelAddress>
    {
        /// <summary>Initialize new instance of ChannelAddress.</summary>
        /// <param name="controllerId">The controller id.</param>
        /// <param name="address">The address.</param>
        public ChannelAddress(byte controllerId, uint address)
        {
            ControllerId = controllerId;
            Address = address;
            ParameterChannelKey = GetParameterChannelKey(controllerId, address);
        }

        /// <summary>Initialize new instance of ChannelAddress.</summary>
        /// <param name="channelAddress">The control channel identifier.</param>
        public ChannelAddress(ChannelAddress channelAddress)
            : this(channelAddress.ControllerId, channelAddress.Address)
        {
        }

        /// <summary>Initialize new instance of ChannelAddress.</summary>
        /// <param name="parameterChannelKey">The control channel identifier.</param>
        /// <exception cref="System.ArgumentException">parameterChannelKey must be 10 characters long.</exception>
        public ChannelAddress(string parameterChannelKey)
        {
            // The key must hold exactly 2 hex digits for the controller followed by 8 for the
            // address.
            if (parameterChannelKey.Length != 10)
            {
                throw new ArgumentException("parameterChannelKey must be 10 characters long.");
            }

            try
            {
                // For example "0a00001000" gives controller 10 and address 0x1000; any parse
                // failure becomes an ArgumentException.
                ControllerId = byte.Parse(parameterChannelKey[..2], System.Globalization.NumberStyles.HexNumber);
                Address = uint.Parse(parameterChannelKey[2..], System.Globalization.NumberStyles.HexNumber);
                // The key is stored as given, so its letter case may differ from the lowercase
                // form the other constructors build.
                ParameterChannelKey = parameterChannelKey;
            }
            catch (Exception)
            {
                throw new ArgumentException("parameterChannelKey is not a valid channel address");
            }
        }

        /// <summary>Gets the address.</summary>
        /// <value>The address.</value>
        public uint Address { get; }

        /// <summary>Gets the controller id.</summary>
        /// <value>The controller identifier.</value>
        public byte ControllerId { get; }

        /// <summary>Gets the control channel id.</summary>
        /// <value>The control channel identifier.</value>
        public string ParameterChannelKey { get; }

        /// <summary>Equalses the specified other.</summary>
        /// <param name="other">The other.</param>
        public bool Equals(ChannelAddress other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Only the numbers are compared, so keys that differ only in hex letter case are
            // equal.
            return Address == other.Address && ControllerId == other.ControllerId;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((ChannelAddress)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                return ((int)Address * 397) ^ ControllerId.GetHashCode();
            }
        }

        private static string GetParameterChannelKey(byte controllerId, uint address)
        {
            // Controller 10 with address 0x1000 gives "0a00001000".
            return $"{controllerId:x2}{address:x8}";
        }
    }
}
