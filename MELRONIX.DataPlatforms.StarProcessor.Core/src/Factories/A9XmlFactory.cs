/*
 * Converts in-memory Config and Pgv models into A9 XML objects, and holds no state between calls.
 * A Pgv is built as a header, with its source file names, and a body. The body holds the data
 * parameters with their group labels, the edit parameters tagged by kind, the error groups and the
 * events. Each private builder takes one model object and returns one new XML object.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Core.Utils.Xml;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Factories;

public class A9XmlFactory : IA9XmlFactory
{
    /// <summary>
    /// Each optional section is converted only when present; a null section stays null on the
    /// result instead of reaching its Convert method.
    /// </summary>
    public ConfigXml CreateConfigXml(Config config) => new()
    {
        ConfigId = config.ConfigId,
        ConfigIdHex = config.ConfigIdHex,
        GlobalSection = (config.GlobalSection == null) ? null : ConfigGlobalSectionXml.Convert(config.GlobalSection),
        LoggingSection = (config.LoggingSection == null) ? null : ConfigLoggingSectionXml.Convert(config.LoggingSection),
        ChannelSection = (config.ChannelSection == null) ? null : ConfigChannelSectionXml.Convert(config.ChannelSection),
        ParameterSection = (config.ParameterSection == null) ? null : ConfigDataLabParameterSectionXml.Convert(config.ParameterSection),
        ParameterDetails = (config.ParameterDetailsSection == null) ? null : ConfigParameterDetailsSectionXml.Convert(config.ParameterDetailsSection),
        SessionDetailsSectionXml = (config.SessionDetailsSection == null) ? null : ConfigSessionDetailsSectionXml.Convert(config.SessionDetailsSection),
        CanParameters = (config.CanParametersSection == null) ? null : ConfigCanParameterSectionXml.Convert(config.CanParametersSection),
        VirtualParameterSectionXml = (config.VirtualParameterSection == null) ? null : ConfigVirtualParameterSectionXml.Convert(config.VirtualParameterSection)
    };

    /// <summary>
    /// Header and body are not null-checked here, and both builders read their members at once, so
    /// a null Header or Body throws NullReferenceException.
    /// </summary>
    public PgvXml CreatePgvXml(Models.Pgv.Pgv pgv) => new()
    {
        Header = CreatePgvHeaderXml(pgv.Header),
        Body = CreatePgvBodyXml(pgv.Body)
    };

    /// <summary>
    /// Both parameter holders are read without a null check. AppId is written as "0x" plus at least
    /// four uppercase hex digits: 42 gives "0x002A", and 74565 gives "0x12345" because X4 only sets
    /// a minimum width.
    /// </summary>
    private ErrorGroupItemXml CreateErrorGroupItemXml(ErrorItem errorItem) => new()
    {
        Identifier = errorItem.IdObject.Identifier,
        BitNumber = errorItem.BitNumber,
        Name = errorItem.Name,
        Description = errorItem.Description,
        CurrentParameter = new ErrorGroupItemParameterXml()
        {
            Name = errorItem.CurErrParamHolder.Identifier,
            AppId = "0x" + errorItem.CurErrParamHolder.AppId.ToString("X4")
        },
        LoggedParameter = new ErrorGroupItemParameterXml()
        {
            Name = errorItem.LogErrParamHolder.Identifier,
            AppId = "0x" + errorItem.LogErrParamHolder.AppId.ToString("X4")
        }
    };

    /// <summary>
    /// Error items keep the order of ErrorItems.
    /// </summary>
    private ErrorGroupXml CreateErrorGroupXml(ErrorGroup errorGroup) => new()
    {
        Name = errorGroup.Name,
        Errors = errorGroup.ErrorItems.Select(CreateErrorGroupItemXml).ToList()
    };

    /// <summary>
    /// Each conversion slot is filled only when its holder exists and its Identifier has visible
    /// text. A null holder, an empty Identifier or one of spaces leaves that slot null.
    /// </summary>
    private EventDescriptionXml CreateEventDescriptionXml(EcuEvent ecuEvent) => new()
    {
        Name = ecuEvent.Name,
        Description = ecuEvent.Description,
        Conversion1 = (ecuEvent.ConvHolderW1 != null && !string.IsNullOrWhiteSpace(ecuEvent.ConvHolderW1.Identifier))
            ? new EventDescriptionConversionXml
            {
                Name = ecuEvent.ConvHolderW1.Identifier,
                AppId = "0x" + ecuEvent.ConvHolderW1.AppId.ToString("X4")
            }
            : null,
        Conversion2 = (ecuEvent.ConvHolderW2 != null && !string.IsNullOrWhiteSpace(ecuEvent.ConvHolderW2.Identifier))
            ? new EventDescriptionConversionXml
            {
                Name = ecuEvent.ConvHolderW2.Identifier,
                AppId = "0x" + ecuEvent.ConvHolderW2.AppId.ToString("X4")
            }
            : null,
        Conversion3 = (ecuEvent.ConvHolderW3 != null && !string.IsNullOrWhiteSpace(ecuEvent.ConvHolderW3.Identifier))
            ? new EventDescriptionConversionXml
            {
                Name = ecuEvent.ConvHolderW3.Identifier,
                AppId = "0x" + ecuEvent.ConvHolderW3.AppId.ToString("X4")
            }
            : null
    };


    /// <summary>
    /// Builds the parameter list first, then makes a second pass that copies group names and
    /// comments onto the converted parameters.
    /// </summary>
    private PgvBodyDataXml CreatePgvBodyDataXml(PgvBody pgvBody)
    {
        var pgvBodyData = new PgvBodyDataXml
        {
            Name = pgvBody.ParamsDescription.OriginalName,
            Conversions = pgvBody.ParamsDescription.Conversions.Select(ConvXml.Convert).ToList(),
            Parameters = pgvBody.ParamsDescription.Params.Select(x =>
                 {
                     // All three flags are true here, whereas the remote-parameter path passes
                     // false for all three.
                     var p = ParameterXml.Convert(x.Value.MeasParam, true, true, true);
                     // DisplayOffset and ReadOnlyFlags are always blanked, whatever the model
                     // held.
                     p.Display.DisplayOffset = "";
                     p.Properties.ReadOnlyFlags = "";
                     // A shift direction equal to the string form of Left is blanked, and any
                     // other direction is kept as converted.
                     p.Display.ShiftDirection = (p.Display.ShiftDirection == EnumUtils.ConvertToString(Enumerations.ShiftDirection.Left)) ? "" : p.Display.ShiftDirection;
                     return p;
                 }).ToList(),
        };

        // Group members are matched by Identifier with a linear search and the first match wins.
        // Members with no converted parameter are skipped. A parameter listed in several groups
        // ends with the last group visited.
        foreach (var paramGroup in pgvBody.ParamsDescription.ParamGroups)
        {
            foreach (var param in paramGroup.Value.Params)
            {
                var parameter = pgvBodyData.Parameters.FirstOrDefault(x => x.Identifier == param.Identifier);
                if (parameter != null)
                {
                    parameter.Group = paramGroup.Value.Name;
                    parameter.GroupDescription = paramGroup.Value.Comment;
                }
            }
        }
        return pgvBodyData;
    }

    /// <summary>
    /// The format "00000000" pads to at least eight digits, so 1234 becomes "00001234".
    /// </summary>
    private PgvBodyXml CreatePgvBodyXml(PgvBody pgvBody) => new()
    {
        AsapDriverId = pgvBody.AsapDriverId.ToString("00000000"),
        Data = CreatePgvBodyDataXml(pgvBody),
        EditParameters = pgvBody.ParamsDescription.ScalarParams.Select(x =>
        {
            // The seven kinds are chained in a fixed order: scalar, array, string, 1-, 2- and
            // 3-axis maps, then axes. Each element gets a Type string, and ReadOnlyFlags is
            // blanked on every element after the chain. Union drops elements that
            // EditParameterXml's Equals reports as equal. Since every element is a new object,
            // duplicates merge only if that type overrides equality.
            var s = MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv.EditParameterXml.Convert(x.EditParam);
            s.Type = "Scalar"; return s;
        })
        .Union(pgvBody.ParamsDescription.ArrayParams.Select(x =>
        {
            var a = MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv.EditParameterXml.Convert(x.EditParam);
            a.Type = "Array"; return a;
        }))
        .Union(pgvBody.ParamsDescription.StringParams.Select(x =>
        {
            var s = MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv.EditParameterXml.Convert(x.EditParam);
            s.Type = "String"; return s;
        }))
        .Union(pgvBody.ParamsDescription.OneAxisMapParams.Select(x =>
        {
            var m1 = MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv.EditParameterXml.Convert(x.EditParam);
            m1.Type = "1-Axis Map"; return m1;
        }))
        .Union(pgvBody.ParamsDescription.TwoAxisMapParams.Select(x =>
        {
            var m2 = MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv.EditParameterXml.Convert(x.EditParam);
            m2.Type = "2-Axis Map"; return m2;
        }))
        .Union(pgvBody.ParamsDescription.ThreeAxisMapParams.Select(x =>
        {
            var m3 = MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv.EditParameterXml.Convert(x.EditParam);
            m3.Type = "3-Axis Map"; return m3;
        }))
        .Union(pgvBody.ParamsDescription.Axes.Select(x =>
        {
            // Axes carry their edit parameter one level deeper, under Axis, and not directly on
            // the entry.
            var ax = MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv.EditParameterXml.Convert(x.Axis.EditParam);
            ax.Type = "Axis"; return ax;
        }))
        .Select(param => { param.Properties.ReadOnlyFlags = ""; return param; }).ToList(),
        ErrorGroups = pgvBody.ParamsDescription.ErrorGroups.Select(CreateErrorGroupXml).ToList(),
        Events = pgvBody.ParamsDescription.EventsDescription.EventsMap.Select(CreateEventDescriptionXml).ToList()
    };

    /// <summary>
    /// The custom format gives day/month/year with 24-hour time. Without an explicit culture, "/"
    /// and ":" are taken from the current culture's separators. BaseDtv is filled from the header's
    /// FileName.
    /// </summary>
    private PgvHeaderXml CreatePgvHeaderXml(PgvHeader pgvHeader) => new()
    {
        ModifiedOn = pgvHeader.SavedOn.ToString("dd/MM/yyyy HH:mm:ss"),
        ModifiedBy = pgvHeader.SavedBy,
        BuildNumber = pgvHeader.BuildVersion,
        Notes = pgvHeader.Notes,
        AppSet = AppSetXml.Convert(pgvHeader.AppSet),
        EcuSymbol = pgvHeader.EcuSymbol,
        BaseDtv = pgvHeader.FileName,
        Source = CreateSourceDescriptionXml(pgvHeader.SourceDescription)

    };

    /// <summary>
    /// Flag and ELCB index use the same "0x" plus four-hex-digit minimum as the error AppIds. The
    /// parameter is converted with all three flags false. Each conversion is set only when its
    /// model part is non-null. TextConvXml is built from the whole Conv object, not from
    /// TextConversions alone.
    /// </summary>
    private RemoteParameterXml CreateRemoteParameterXml(RemoteParam remoteParam)
    {
        var remoteParameterXml = new RemoteParameterXml();

        remoteParameterXml.Flag = ("0x" + remoteParam.FlagWord.ToString("X4"));
        remoteParameterXml.ElcbIndex = ("0x" + remoteParam.ParamELCBIndex.ToString("X4"));
        remoteParameterXml.Parameter = ParameterXml.Convert(remoteParam.MeasParam, false, false, false);
        remoteParameterXml.RationalConv = (remoteParam.Conv.RationalConv == null) ? null : new RationalConvXml(remoteParam.Conv.RationalConv);
        remoteParameterXml.TableConv = (remoteParam.Conv.TableConv == null) ? null : new TableConvXml(remoteParam.Conv.TableConv);
        remoteParameterXml.TextConv = (remoteParam.Conv.TextConversions == null) ? null : new TextConvXml(remoteParam.Conv);

        return remoteParameterXml;
    }

    /// <summary>
    /// Null, empty or whitespace-only names become "", so every field is a non-null string. Any
    /// other name is copied unchanged, without trimming.
    /// </summary>
    private SourceDescriptionXml CreateSourceDescriptionXml(SourceDescription source) => new()
    {
        AsapFileName = (string.IsNullOrWhiteSpace(source.DetailAsap2Filename)) ? "" : source.DetailAsap2Filename,
        HexFileName = (string.IsNullOrWhiteSpace(source.DetailHexFilename)) ? "" : source.DetailHexFilename,
        ControllersFileName = (string.IsNullOrWhiteSpace(source.DetailControllersFilename)) ? "" : source.DetailControllersFilename,
        ErrorsFileName = (string.IsNullOrWhiteSpace(source.DetailErrorsFilename)) ? "" : source.DetailErrorsFilename,
        EventsFileName = (string.IsNullOrWhiteSpace(source.DetailEventsFilename)) ? "" : source.DetailEventsFilename
    };
}
