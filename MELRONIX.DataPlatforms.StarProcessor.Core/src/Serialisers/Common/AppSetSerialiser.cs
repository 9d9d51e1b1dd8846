/*
 * Reads an application set, the list of applications with their program version ids, names,
 * optional per-application code id maps and prime flags, from a binary stream. Deserialize checks
 * the class schema and hands the option word and the sized options payload to DeserializeOptions.
 * That method decodes the payload with its own reader and requires every byte to be consumed.
 * Deserialize then fills the defaults the stream did not provide: all-true prime flags and an
 * empty comms path per application. Nested versions and code id maps each need a matching class
 * name before their serialiser is called.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

/// <summary>
/// App Set Serialiser
/// </summary>
/// <seealso cref="IAppSetSerialiser" />
internal class AppSetSerialiser : IAppSetSerialiser
{
    #region Constants

    /// <summary>
    /// Bit flags in the option word. Each set bit means one block is present in the options
    /// payload, and the blocks are read in base, code ids, primes order; for example flags 0x05
    /// carry the base block followed by the primes block.
    /// </summary>
    private const ushort AppsetOptionBase    = 0x01;
    private const ushort AppsetOptionCodeids = 0x02;
    private const ushort AppsetOptionPrimes  = 0x04;
    /// <summary>
    /// AppSet schema 2 is the only class schema this reader accepts; any other value throws
    /// NotSupportedException.
    /// </summary>
    private const ushort AppsetSchema2       = 2;

    /// <summary>
    /// Class names that classReader.ReadObject must report before a nested code id map or program
    /// version is handed to its serialiser.
    /// </summary>
    private const string ClassNameCodeIdMap         = "CTCodeIdMap";
    private const string ClassNameProgramVersionId = "CTProgramVersionID";

    #endregion

    #region Fields

    private readonly IControllerCodeIdSerialiser controllerCodeIdSerialiser;
    private readonly IProgramVersionSerialiser   programVersionSerialiser;

    #endregion

    public AppSetSerialiser(IProgramVersionSerialiser programVersionSerialiser, IControllerCodeIdSerialiser controllerCodeIdSerialiser)
    {
        this.programVersionSerialiser  = programVersionSerialiser;
        this.controllerCodeIdSerialiser = controllerCodeIdSerialiser;
    }

    #region Implementation of IAppSetSerialiser

    /// <summary>
    /// The class header is read first, so the reader must be positioned at the AppSet class record;
    /// the options layout that follows is decoded only for schema 2.
    /// </summary>
    public AppSet Deserialize(StarBinaryReader reader, MfcClassReader classReader)
    {
        var appSet       = new AppSet();
        var classHeader  = classReader.DeserializeClass(reader);
        var classVersion = classHeader.Schema;

        switch (classVersion)
        {
            case AppsetSchema2:
                appSet = DeserializeOptions(reader, classReader);
                break;
            default:
                throw new NotSupportedException($"Handling of type {nameof(AppSet)} schema {classVersion} is not supported.");
        }

        // When the primes block was absent, every application defaults to primed: three app ids
        // give PrimeParams of [true, true, true]. This reads AppIds.Length, so AppIds must have
        // been set by the base block.
        if ((appSet.OptionsFlags & AppsetOptionPrimes) != AppsetOptionPrimes)
        {
            var primeCount = appSet.AppIds.Length;
            appSet.PrimeParams = new bool[primeCount];

            for (var i = 0; i < primeCount; i++)
            {
                appSet.PrimeParams[i] = true;
            }
        }

        // One comms path slot per application, left as null entries, because the stream carries no
        // comms paths.
        appSet.CommsPaths = new string[appSet.AppIds.Length];

        return appSet;
    }

    #endregion

    #region Serializer Methods

    private AppSet DeserializeOptions(StarBinaryReader reader, MfcClassReader classReader)
    {
        var appSet      = new AppSet();
        // The option word comes before the payload size, and both are read from the outer reader,
        // before the payload is copied out.
        var optionFlags = reader.ReadUInt16();
        appSet.OptionsFlags = optionFlags;
        var optionsSize = reader.ReadOptionsSize();

        // A zero-sized payload means no blocks follow, so only OptionsFlags is set on the returned
        // AppSet.
        if (optionsSize == 0)
        {
            return appSet;
        }

        // The nested version and code id reads use this new MfcClassReader rather than the one
        // passed in by the caller.
        classReader = new MfcClassReader();
        
        // The payload is copied into its own stream, so the outer reader moves past exactly
        // optionsSize bytes whatever the blocks consume.
        using (var stream = new MemoryStream(reader.ReadBytes((int) optionsSize)))
        {
            using (var streamReader = new StarBinaryReader(stream))
            {
                if ((optionFlags & AppsetOptionBase) == AppsetOptionBase)
                {
                    // The base block holds three parallel arrays in a fixed order: program version
                    // ids, then app ids, then app names.
                    appSet.ProgVersIds = ReadProgramVersions(streamReader, classReader);
                    appSet.AppIds      = ReadAppIds(streamReader);
                    appSet.AppNames    = ReadAppNames(streamReader);
                }

                if ((optionFlags & AppsetOptionCodeids) == AppsetOptionCodeids)
                {
                    // Each code id dictionary is turned into a list of key/value pairs in the
                    // dictionary's enumeration order, giving one list per map read.
                    appSet.ProgCodeIdMaps = ReadProgramCodeIdMaps(streamReader, classReader).Select(x => x.Select(y => new SerializableKeyValuePair<string, ControllerCodeId>(y.Key, y.Value)).ToList()).ToList();

                    appSet.HasCodeIds = true;
                }

                if ((optionFlags & AppsetOptionPrimes) == AppsetOptionPrimes)
                {
                    appSet.PrimeParams = ReadPrimes(streamReader);
                }

                // A leftover byte means the flags and the payload disagree, so the data is
                // rejected rather than partly used.
                if (streamReader.Position != streamReader.Length)
                {
                    throw new Exception("Options not fully read");
                }
            }
        }

        return appSet;
    }

    private static ushort[] ReadAppIds(StarBinaryReader reader)
    {
        var appsCount = reader.ReadArrayCount();
        return reader.ReadUInt16Array(appsCount);
    }

    private static string[] ReadAppNames(StarBinaryReader reader)
    {
        var appsCount = reader.ReadArrayCount();
        return reader.ReadCStringArray(appsCount);
    }

    private static bool[] ReadPrimes(StarBinaryReader reader)
    {
        var appsCount = reader.ReadArrayCount();
        return reader.ReadBoolArray(appsCount);
    }

    private List<IDictionary<string, ControllerCodeId>> ReadProgramCodeIdMaps(StarBinaryReader reader, MfcClassReader classReader)
    {
        var codeIdsAct = new List<IDictionary<string, ControllerCodeId>>();
        // Each of the count entries must be a CTCodeIdMap object, and the first entry of any other
        // class throws. A count of zero yields an empty list.
        var count      = reader.ReadCount();

        for (var i = 0; i < count; i++)
        {
            var codeIdObject = classReader.ReadObject(reader);

            if (codeIdObject.ClassName == ClassNameCodeIdMap)
            {
                var codeId = controllerCodeIdSerialiser.DeserializeAll(reader, classReader);
                codeIdsAct.Add(codeId);
            }
            else
            {
                throw new NotSupportedException($"Expected CTCodeIdMap, found " + codeIdObject.ClassName);
            }
        }

        return codeIdsAct;
    }

    private uint[] ReadProgramVersions(StarBinaryReader reader, MfcClassReader classReader)
    {
        var count        = reader.ReadCount();
        // The result has one slot per counted entry, filled in stream order. Any entry whose class
        // is not CTProgramVersionID throws.
        var programVersionIds = new uint[count];

        for (var i = 0; i < count; i++)
        {
            var progVersObject = classReader.ReadObject(reader);

            if (progVersObject.ClassName == ClassNameProgramVersionId)
            {
                programVersionIds[i] = programVersionSerialiser.Deserialize(reader, classReader);
            }
            else
            {
                throw new NotSupportedException($"Handling of type {nameof(AppSet)} Program Version class {progVersObject.ClassName} is not supported.");
            }
        }

        return programVersionIds;
    }

    #endregion
}
