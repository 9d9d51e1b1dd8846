/*
 * Reads MeasParam data from the Star stream and hands the common parameter fields to an
 * IParamSerialiser that is resolved lazily. Deserialize accepts only schema 280; it reads the base
 * parameter and then, if option bit 32 is set, a counted list of tagged data blobs.
 * DeserializeOptions and DeserializeProperties each let the param serialiser read its part and its
 * flags. They then read a length-checked block whose fields appear in a fixed order, driven by
 * bits of those flags. Each block must be consumed exactly to the size it declares.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;
using MELRONIX.DataPlatforms.StarProcessor.Core.Services;
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

internal class MeasParamSerialiser : IMeasParamSerialiser
{
    private const string ClassNameIfDataBlobKpTagAtlas = "CTIfDataBlobKpTagAtlas";

    private const string ClassNameIfDataBlobKpTagSm = "CTIfDataBlobKpTagSm";

    private const string ClassNameValueFunc = "CTValueFunc";

    private const uint MeasparamSchema10 = 280u;

    private const uint MeasparamSchema9 = 279u;

    /// <summary>
    /// The Opt bits are read by DeserializeOptions and the Ro bits by DeserializeProperties;
    /// ParamOptDataBlobs is tested in Deserialize.
    /// </summary>
    private const uint ParamOptArraySize = 16u;

    private const uint ParamOptBlockOffset32 = 8388608u;

    private const uint ParamOptDataBlobs = 32u;

    private const uint ParamOptPrimeSignal = 32768u;

    private const uint ParamRoAccuracy = 2048u;

    private const uint ParamRoBitOperation = 1048576u;

    private const uint ParamRoColours = 131072u;

    private const uint ParamRoErrorMask = 16384u;

    private const uint ParamRoRangeLimits = 65536u;

    private const uint ParamRoRefreshRate = 4096u;

    private const uint ParamRoResolution = 1024u;

    private const uint ParamRoTraceType = 262144u;

    private const uint ParamRoValueOffset = 2097152u;

    private readonly IIfDataBlobKpTagAtlasSerialiser ifDataBlobKpTagAtlasSerialiser;

    private readonly IIfDataBlobKpTagSmSerialiser ifDataBlobKpTagSmSerialiser;

    private readonly IResolverService resolverService;

    private readonly IValueFuncSerialiser valueFuncSerialiser;

    private IParamSerialiser paramSerialiser;

    /// <summary>
    /// The public constructor passes a null param serialiser. The first use of ParamSerialiser then
    /// resolves it through resolverService, so resolverService must be set before any deserialise
    /// call.
    /// </summary>
    public MeasParamSerialiser(IValueFuncSerialiser valueFuncSerialiser, IResolverService resolverService, IIfDataBlobKpTagSmSerialiser ifDataBlobKpTagSmSerialiser, IIfDataBlobKpTagAtlasSerialiser ifDataBlobKpTagAtlasSerialiser) : this(
        valueFuncSerialiser, (IParamSerialiser)null, ifDataBlobKpTagSmSerialiser, ifDataBlobKpTagAtlasSerialiser)
    {
        this.resolverService = resolverService;
    }

    private MeasParamSerialiser(IValueFuncSerialiser valueFuncSerialiser, IParamSerialiser paramSerialiser, IIfDataBlobKpTagSmSerialiser ifDataBlobKpTagSmSerialiser, IIfDataBlobKpTagAtlasSerialiser ifDataBlobKpTagAtlasSerialiser)
    {
        this.valueFuncSerialiser = valueFuncSerialiser;
        ParamSerialiser = paramSerialiser;
        this.ifDataBlobKpTagSmSerialiser = ifDataBlobKpTagSmSerialiser;
        this.ifDataBlobKpTagAtlasSerialiser = ifDataBlobKpTagAtlasSerialiser;
    }

    private IParamSerialiser ParamSerialiser
    {
        get
        {
            // Resolves once and caches the result, so later calls reuse the same instance.
            return paramSerialiser ?? (paramSerialiser = resolverService.Resolve<IParamSerialiser>());
        }
        set
        {
            paramSerialiser = value;
        }
    }

    public MeasParam Deserialize(StarBinaryReader reader, MfcClassReader mfcClassReader, bool isVirtParam)
    {
        var measParam = new MeasParam();
        var schema = reader.ReadUInt32();
        switch (schema)
        {
            default:
                throw new NotSupportedException($"Handling of type {"MeasParam"} schema {schema} is not supported.");
            // Schema 279 is recognised but rejected just like an unknown schema. Only 280 is read.
            case MeasparamSchema9:
                throw new NotSupportedException($"Handling of type {"MeasParam"} schema {schema} is not supported.");
            case MeasparamSchema10:
                {
                    // The two flags passed are always opposite: a virtual parameter gives (false,
                    // true) and a non-virtual one gives (true, false).
                    measParam = ParamSerialiser.Deserialise(reader, mfcClassReader, !isVirtParam, isVirtParam);
                    // Without bit 32 (data blobs), the parameter ends here and no blob count is
                    // read.
                    if ((measParam.OptionsFlags & ParamOptDataBlobs) != ParamOptDataBlobs)
                    {
                        break;
                    }

                    // Each blob is a tagged object. Repeated Sm or ValueFunc blobs overwrite
                    // earlier ones, so only the last one is kept.
                    var count = reader.ReadCount();
                    for (var blobIndex = 0; blobIndex < count; blobIndex++)
                    {
                        var blobClassInfo = mfcClassReader.ReadObject(reader);
                        switch (blobClassInfo.ClassName)
                        {
                            case ClassNameIfDataBlobKpTagSm:
                                measParam.IfDataBlobKpTagSm = ifDataBlobKpTagSmSerialiser.Deserialise(reader, mfcClassReader);
                                break;
                            case ClassNameIfDataBlobKpTagAtlas:
                                // Atlas blobs are passed to Validate to move the reader past them,
                                // and nothing is stored on measParam.
                                ifDataBlobKpTagAtlasSerialiser.Validate(reader, mfcClassReader);
                                break;
                            case ClassNameValueFunc:
                                measParam.FuncIdent = valueFuncSerialiser.Deserialize(reader, mfcClassReader);
                                break;
                            default:
                                throw new NotImplementedException($"Handling of type {"MeasParam"} schema {schema} class {blobClassInfo.ClassName} is not implemented.");
                        }
                    }

                    break;
                }
        }

        return measParam;
    }

    public MeasParam DeserializeOptions(StarBinaryReader reader)
    {
        var measParam = ParamSerialiser.DeserializeOptions(reader);
        var options = measParam.OptionsFlags;

        // Combined mask 8388608 | 32768 | 16 = 8421392. The options block is read only if one of
        // these bits is set.
        uint optionFlagsMask = ParamOptBlockOffset32 | ParamOptPrimeSignal | ParamOptArraySize;

        if ((options & optionFlagsMask) > 0)
        {
            var optsize = reader.ReadOptionsSize();
            if (optsize > 0)
            {
                var position = reader.Position + optsize;
                // Parsed into a temporary object, and then only its six option fields are copied,
                // so everything else on measParam keeps the param serialiser's values.
                var measParam2 = DeserializeOption(reader, options);
                measParam.ArraySize = measParam2.ArraySize;
                measParam.ChannelId = measParam2.ChannelId;
                measParam.BlockOffset = measParam2.BlockOffset;
                measParam.MinLoggingScaling = measParam2.MinLoggingScaling;
                measParam.MinLogging = measParam2.MinLogging;
                measParam.IsMinLogging = measParam2.IsMinLogging;
                if (reader.Position != position)
                {
                    throw new Exception("Not all Options read!");
                }
            }
        }

        return measParam;
    }

    public MeasParam DeserializeProperties(StarBinaryReader reader)
    {
        var measParam = new MeasParam();
        var param = ParamSerialiser.DeserializeProperties(reader);
        var options = param.OptionsFlags;

        // Nine read-only property bits from 1024 to 2097152. For flags 1024 | 65536 the block
        // holds Resolution followed by the two range limits.
        uint propertyFlagsMask = ParamRoValueOffset | ParamRoBitOperation | ParamRoTraceType | ParamRoColours | ParamRoRangeLimits | ParamRoErrorMask | ParamRoRefreshRate | ParamRoAccuracy | ParamRoResolution;

        if ((options & propertyFlagsMask) > 0)
        {
            var optsize = reader.ReadOptionsSize();
            if (optsize > 0)
            {
                var position = reader.Position + optsize;
                measParam = DeserializeProperty(reader, options);
                if (reader.Position != position)
                {
                    throw new Exception("Not all Options read!");
                }
            }
        }

        // Unlike DeserializeOptions, the result wraps the base parameter in Param. When no
        // property block is read, it is a fresh MeasParam holding only Param and OptionsFlags.
        measParam.Param = param;
        measParam.OptionsFlags = options;
        return measParam;
    }

    /// <summary>
    /// Fields follow the stream layout: array size, then the prime-signal triple, then channel and
    /// block offset. The order of the checks must not change, whatever the bit values are.
    /// </summary>
    private static MeasParam DeserializeOption(StarBinaryReader reader, uint pdwOptionsFlags)
    {
        var measParam = new MeasParam();
        if ((pdwOptionsFlags & ParamOptArraySize) == ParamOptArraySize)
        {
            measParam.ArraySize = reader.ReadUInt16();
        }

        if ((pdwOptionsFlags & ParamOptPrimeSignal) == ParamOptPrimeSignal)
        {
            measParam.MinLoggingScaling = reader.ReadUInt16();
            measParam.MinLogging = reader.ReadUInt32();
            measParam.IsMinLogging = reader.ReadBoolean();
        }

        if ((pdwOptionsFlags & ParamOptBlockOffset32) == ParamOptBlockOffset32)
        {
            measParam.ChannelId = reader.ReadUInt32();
            measParam.BlockOffset = reader.ReadUInt32();
        }

        return measParam;
    }

    /// <summary>
    /// The order of the checks is the order in the stream: resolution, accuracy, refresh, error
    /// mask, range limits, colours, trace type, bit operation, value offset. Reordering them would
    /// misread every later field.
    /// </summary>
    private static MeasParam DeserializeProperty(StarBinaryReader reader, uint pdwOptionsFlags)
    {
        var measParam = new MeasParam();
        if ((pdwOptionsFlags & ParamRoResolution) == ParamRoResolution)
        {
            measParam.Resolution = reader.ReadUInt32();
        }

        if ((pdwOptionsFlags & ParamRoAccuracy) == ParamRoAccuracy)
        {
            measParam.Accuracy = reader.ReadDouble();
        }

        if ((pdwOptionsFlags & ParamRoRefreshRate) == ParamRoRefreshRate)
        {
            measParam.MaxRefreshScaling = reader.ReadUInt16();
            measParam.MaxRefresh = reader.ReadUInt32();
        }

        if ((pdwOptionsFlags & ParamRoErrorMask) == ParamRoErrorMask)
        {
            measParam.ErrorMask = reader.ReadUInt32();
        }

        if ((pdwOptionsFlags & ParamRoRangeLimits) == ParamRoRangeLimits)
        {
            measParam.LowerRangeLimit = reader.ReadDouble();
            measParam.UpperRangeLimit = reader.ReadDouble();
        }

        if ((pdwOptionsFlags & ParamRoColours) == ParamRoColours)
        {
            measParam.TraceColour = reader.ReadUInt32();
            measParam.UnderRangeLimit = (LimitType)reader.ReadByte();
            measParam.OverRangeLimit = (LimitType)reader.ReadByte();
        }

        if ((pdwOptionsFlags & ParamRoTraceType) == ParamRoTraceType)
        {
            measParam.TraceType = (TraceType)reader.ReadByte();
        }

        if ((pdwOptionsFlags & ParamRoBitOperation) == ParamRoBitOperation)
        {
            measParam.BitOperation = reader.ReadByte();
        }

        if ((pdwOptionsFlags & ParamRoValueOffset) == ParamRoValueOffset)
        {
            measParam.DisplayValueOffset = reader.ReadDouble();
        }

        return measParam;
    }
}
