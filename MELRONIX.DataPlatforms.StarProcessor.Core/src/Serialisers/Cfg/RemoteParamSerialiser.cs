/*
 * Reads a list of remote parameters, each a measured-parameter object followed by an optional
 * conversion object, with a per-item table index whose layout depends on the list version. The
 * class name in each object header picks which injected serialiser reads that object. When an item
 * has no conversion of its own, it can share the last populated rational or table conversion in
 * the same list if its conversion name matches.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;
using System;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg;

internal class RemoteParamSerialiser : IRemoteParamSerialiser
{
    private const string ClassNameEcuParam = @"CTEcuParam";
    private const string ClassNameInputParam = @"CTInputParam";
    private const string ClassNameRationalConv = @"CTRationalConv";
    private const string ClassNameTableConv = @"CTTableConv";
    private const string ClassNameTextConv = @"CTTextConv";
    private const string ClassNameVirtualParam = @"CTVirtualParam";
    private const string ConversionNameEmpty = @"C_Empty";
    private const string ConversionNameNone = @"C_None";
    private const ushort ElcbSharedParamsSchema1 = 1;
    private const ushort ElcbSharedParamsSchema2 = 2;
    private const ushort ElcbSharedParamsSchema3 = 3;
    private readonly IConvSerialiser convSerialiser;
    private readonly IEcuParamSerialiser ecuParamSerialiser;
    private readonly IVirtualParamSerialiser virtualParamSerialiser;
    private readonly IInputParamSerialiser inputParamSerialiser;

    public RemoteParamSerialiser(
        IConvSerialiser convSerialiser,
        IEcuParamSerialiser ecuParamSerialiser,
        IVirtualParamSerialiser virtualParamSerialiser,
        IInputParamSerialiser inputParamSerialiser)
    {
        this.convSerialiser = convSerialiser;
        this.ecuParamSerialiser = ecuParamSerialiser;
        this.virtualParamSerialiser = virtualParamSerialiser;
        this.inputParamSerialiser = inputParamSerialiser;
    }

    /// <summary>
    /// The header is a ushort version (1 to 3) and a ushort count. Any other version throws on the
    /// first item, while a count of 0 returns an empty list without the version being checked.
    /// </summary>
    public List<RemoteParam> DeserialiseList(StarBinaryReader reader, MfcClassReader classReader)
    {
        var remoteParams = new List<RemoteParam>();
        // The last populated conversion is kept only within this list.
        Conv lastConversionDeserialised = null;
        var version = reader.ReadUInt16();
        var numberOfItems = reader.ReadUInt16();
        // Declared outside the loop and set only under version 3, so it is 0 for versions 1 and 2.
        // Under version 3 it holds the current item's word.
        ushort flagWord = 0;
        for (ushort i = 0; i < numberOfItems; i++)
        {
            // Version 1 stores no index, so the item's position is used. Version 2 reads one
            // ushort, and version 3 reads the flag word and then the index.
            ushort currentParamELCBIndex = i;
            switch (version)
            {
                case ElcbSharedParamsSchema1:
                    break;
                case ElcbSharedParamsSchema2:
                    currentParamELCBIndex = reader.ReadUInt16();
                    break;
                case ElcbSharedParamsSchema3:
                    flagWord = reader.ReadUInt16();
                    currentParamELCBIndex = reader.ReadUInt16();
                    break;
                default:
                    throw new NotSupportedException(
                        $"Handling of type List<{nameof(RemoteParam)}> schema {version} is not supported."
                    );
            }

            var measParam = DeserialiseMeasParam(reader, classReader);
            var conv = DeserialiseConversion(reader, classReader);
            // Only conversions actually present in the stream become the reuse candidate; an
            // absent one comes back unpopulated.
            if (conv.Populated)
            {
                lastConversionDeserialised = conv;
            }

            // Reuse needs all of these: this item had no conversion, its parameter names one, the
            // name is neither C_Empty nor C_None, and it matches the last rational or table
            // conversion; text conversions are never matched. Example: item 1 reads rational "X",
            // and item 2 has none but names "X", so item 2 gets the same Conv object.
            if (lastConversionDeserialised != null && !conv.Populated)
            {
                if (measParam.Param?.ConvHolder != null)
                {
                    string convName = measParam.Param.ConvHolder.Identifier;
                    if (!(convName == ConversionNameEmpty || convName == ConversionNameNone))
                    {
                        if (lastConversionDeserialised != null)
                        {
                            if (lastConversionDeserialised.RationalConv != null && lastConversionDeserialised.RationalConv.Conv.Identifier == convName)
                            {
                                conv = lastConversionDeserialised;
                            }
                            else if (lastConversionDeserialised.TableConv != null && lastConversionDeserialised.TableConv.NumericConversion.Identifier == convName)
                            {
                                conv = lastConversionDeserialised;
                            }
                        }
                    }
                }
            }

            // Bit 15 of the index is the enabled flag and the low 15 bits are the table id. For
            // example, 0x8005 gives TableId 5 and Enabled true, while 0x0005 gives TableId 5 and
            // Enabled false.
            var remoteParam = new RemoteParam
            {
                FlagWord = flagWord,
                ParamELCBIndex = currentParamELCBIndex,
                TableId = (ushort)(currentParamELCBIndex & ~0x8000),
                Enabled = (currentParamELCBIndex & 0x8000) != 0,
                MeasParam = measParam,
                Conv = conv
            };
            remoteParams.Add(remoteParam);
        }

        return remoteParams;
    }

    /// <summary>
    /// A null header means no object is stored in this slot, so the result is an unpopulated Conv.
    /// Rational and table results are attached to a fresh Conv, text replaces it, and all three are
    /// marked Populated.
    /// </summary>
    private Conv DeserialiseConversion(StarBinaryReader reader, MfcClassReader classReader)
    {
        var conv = new Conv();
        var header = classReader.ReadObject(reader);
        if (header == null)
        {
            return conv;
        }

        switch (header.ClassName)
        {
            case ClassNameRationalConv:
                conv.RationalConv = convSerialiser.DeserialiseRationalConv(reader, classReader);
                break;
            case ClassNameTextConv:
                conv = convSerialiser.DeserialiseTextConv(reader, classReader);
                break;
            case ClassNameTableConv:
                conv.TableConv = convSerialiser.DeserialiseTableConv(reader, classReader);
                break;
            default:
                throw new Exception("Not implemented " + header.ClassName);
        }

        conv.Populated = true;
        return conv;
    }

    /// <summary>
    /// Accepts only ECU, virtual or input parameter class names, and unwraps the ECU and input
    /// results to their MeasParam.
    /// </summary>
    private MeasParam DeserialiseMeasParam(StarBinaryReader reader, MfcClassReader classReader)
    {
        var measParam = new MeasParam();

        var header = classReader.ReadObject(reader);
        switch (header.ClassName)
        {
            case ClassNameEcuParam:
                measParam = ecuParamSerialiser.Deserialize(reader, classReader).MeasParam;
                break;
            case ClassNameVirtualParam:
                measParam = virtualParamSerialiser.Deserialize(reader, classReader);
                break;
            case ClassNameInputParam:
                measParam = inputParamSerialiser.Deserialize(reader, classReader).EcuParam.MeasParam;
                break;
            default:
                throw new NotSupportedException(
                    $"Handling of type {nameof(MeasParam)} class {header.ClassName} is not supported."
                );
        }

        return measParam;
    }
}
