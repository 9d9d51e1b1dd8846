using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using MELRONIX.DataPlatforms.Licence.Core.Entities;
using MAT.OCS.Utilities;
using MAT.OCS.Utilities.Interfaces;

namespace MELRONIX.DataPlatforms.Licence.Core.Factories;

internal static class LicenceGenerator
{
    private const string DefaultProgramName = "ATLAS Data Platform";

    internal static ILicence CreateLicence(AdsMember owner, List<AdsConsortium> consortiums, string programName = DefaultProgramName)
    {
        var deviceId = GenerateMacAddress();
        // Expiry is Unix seconds seven days from now. It uses local time, so the offset from UTC
        // shifts the value.
        var date = Convert.ToInt64((DateTime.Now.Subtract(DateTime.UnixEpoch) + TimeSpan.FromDays(7)).TotalSeconds);
        var xmlLicence = new StringBuilder();

        xmlLicence.Append(@"<?xml version=""1.0"" encoding=""UTF-8""?>");
        xmlLicence.Append("<Licence>");
        // Each licence holds two Program entries that share the same serial and expiry: the
        // requested program and SqlRace.
        AddProgram(xmlLicence, owner, consortiums, programName, deviceId, date);
        AddProgram(xmlLicence, owner, consortiums, "SqlRace", deviceId, date);
        xmlLicence.Append("</Licence>");

        // The XML is parsed and its expiry checked before it is returned.
        return CreateLicence(Encoding.UTF8.GetString(Encoding.Default.GetBytes(xmlLicence.ToString())), programName);
    }

    private static void AddProgram(StringBuilder xmlLicence, AdsMember owner, List<AdsConsortium> consortiums,
        string programName, string serialId, long date)
    {
        xmlLicence.AppendFormat("<Program Name=\"" + programName + "\">");
        xmlLicence.Append("<Device>Ethernet</Device>");
        xmlLicence.Append("<UniqueId>Bridge Service</UniqueId>");
        xmlLicence.Append("<Version><Major>100</Major><Minor>0</Minor><Build>0</Build></Version>");
        xmlLicence.Append($"<Serial>{serialId}</Serial>");
        xmlLicence.Append($"<Expiry>{date}</Expiry>");
        xmlLicence.AppendFormat($"<Owner Name=\"{owner.Name}\" Id=\"{owner.Id}\"></Owner>");

        foreach (var consortium in consortiums)
        {
            xmlLicence.AppendFormat($"<Consortium Name=\"{consortium.Name}\" Id=\"{consortium.Id}\">");
            foreach (var member in consortium.Members)
                xmlLicence.AppendFormat($" <Member Name=\"{member.Name}\" Id=\"{member.Id}\"></Member>");

            xmlLicence.Append("</Consortium>");
        }

        // The options depend on the program name: SqlRace gets read and write, every other program
        // gets Recording.
        if (programName == "SqlRace")
        {
            xmlLicence.Append("<Option>SQLRace read</Option>");
            xmlLicence.Append("<Option>SQLRace write</Option>");
        }
        else
        {
            xmlLicence.Append("<Option>Recording</Option>");
        }

        xmlLicence.Append("</Program>");
    }

    internal static string DecryptLicence(LicenceOptions option)
    {
        // With a null or empty key the licence text is passed through unchanged.
        if (string.IsNullOrEmpty(option.Key))
            return option.Licence;

        // The cipher key is the parameter GUID, the product of both checksums, and the key, joined
        // together. For example, checksums 100 and 131 give 13100.
        uint checksum = Checksum(Contracts.Licencing.RdaSettings.ParameterGuid.ToString()) * Checksum(option.Key);
        Encryption encryption = new Encryption($"{Contracts.Licencing.RdaSettings.ParameterGuid}{checksum.ToString()}{option.Key}");
        byte[] unEncryptedBytes = Convert.FromBase64String(option.Licence);
        uint hashLength = Convert.ToUInt32(unEncryptedBytes.Length);
        return encryption.Decrypt(unEncryptedBytes, ref hashLength);
    }

    internal static string EncryptLicence(LicenceOptions option)
    {
        if (string.IsNullOrEmpty(option.Key))
            return option.Licence;

        // This key derivation must match DecryptLicence exactly, or encrypted licences cannot be
        // read back.
        uint checksum = Checksum(Contracts.Licencing.RdaSettings.ParameterGuid.ToString()) * Checksum(option.Key);
        Encryption encryption = new Encryption($"{Contracts.Licencing.RdaSettings.ParameterGuid}{checksum.ToString()}{option.Key}");
        uint hashLength = Convert.ToUInt32(option.Licence.Length);
        // The licence is encoded as ASCII, so characters outside ASCII do not survive the round
        // trip.
        byte[] unEncryptedBytes = Encoding.ASCII.GetBytes(option.Licence);
        byte[] encryptedBytes = encryption.Encrypt(unEncryptedBytes, ref hashLength);
        char[] encryptedCharsMACEnformatKey = new char[unEncryptedBytes.Length * 2];
        // The Base64 output is wrapped with line breaks. FromBase64String in DecryptLicence
        // accepts that whitespace.
        int bytesEncrypted = Convert.ToBase64CharArray(encryptedBytes, 0, encryptedBytes.Length, encryptedCharsMACEnformatKey, 0,
            Base64FormattingOptions.InsertLineBreaks);
        return new string(encryptedCharsMACEnformatKey, 0, bytesEncrypted);
    }

    //METHOD CREATES A UINT ASSIGNED TO A DEVICE MACADDRESS
    private static string GenerateMacAddress()
    {
        // Only 12-hex-digit addresses are used, which excludes empty or non-Ethernet adapters. The
        // first match depends on the order in which adapters are listed.
        string? macAddr = GetMacAddresses().FirstOrDefault(x => x.Length == 12);
        if (string.IsNullOrWhiteSpace(macAddr))
            throw new ArgumentException("Could not find valid network interface to generate licence for");

        // The serial is the last 8 hex digits as a decimal uint. For example, 001A2B3C4D5E gives
        // 2B3C4D5E, which is 725372254.
        return uint.Parse(macAddr.Substring(macAddr.Length - 8), NumberStyles.HexNumber).ToString();
    }

    /// <summary>
    /// Only adapters that are up and not loopback are considered.
    /// </summary>
    private static IEnumerable<string> GetMacAddresses() => NetworkInterface.GetAllNetworkInterfaces()
            .Where(x => x.OperationalStatus == OperationalStatus.Up &&
                        x.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .Select(x => x.GetPhysicalAddress().ToString());

    //GENERATE LICENCE FROM XML STRING
    private static ILicence CreateLicence(string licenceString, string programName)
    {
        var licence = new MAT.OCS.Utilities.Licence(licenceString, programName);
        licence.ProcessXmlLicence(licenceString);
        licence.ProcessExpiryValidity(programName);

        return licence;
    }

    //CALCULATE CHECKSUM OF ASCII CHARS
    private static uint Checksum(string data) => (uint)data.Aggregate(0L, (current, character) => current + character);
}
