// Stand-in for the MAT.OCS.Utilities licence library (ILicence, Licence, Encryption): a licence
// read here is never valid and nothing can be decrypted, as no licence service is reachable.
using System.Xml.Linq;

namespace MAT.OCS.Utilities.Interfaces
{
    public interface ILicence
    {
        string LicenceProgramName { get; }
        bool LicenceValid { get; }
        bool ValidateOption(string programName, string option);
    }
}

namespace MAT.OCS.Utilities
{
    public class Licence : Interfaces.ILicence
    {
        public Licence(string licence, string programName) => LicenceProgramName = programName;

        public string LicenceProgramName { get; }

        public bool LicenceValid => false;

        public bool ValidateOption(string programName, string option) => false;

        /// <summary>
        /// Reads the licence XML; malformed XML throws.
        /// </summary>
        public void ProcessXmlLicence(string licence) => XDocument.Parse(licence);

        /// <summary>
        /// Nothing to check: the licence is never valid.
        /// </summary>
        public void ProcessExpiryValidity(string programName)
        {
        }
    }

    public class Encryption
    {
        public Encryption(string key)
        {
        }

        public byte[] Encrypt(byte[] data, ref uint length) =>
            throw new NotSupportedException("Licence encryption is not available.");

        public string Decrypt(byte[] data, ref uint length) =>
            throw new NotSupportedException("Licence decryption is not available.");
    }
}
