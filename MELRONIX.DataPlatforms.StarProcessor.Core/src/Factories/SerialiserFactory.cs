/*
 * Builds the object graphs behind the two top-level serialisers by hand, constructing each
 * dependency first and passing it into the constructors that use it. CreateConfigSerialiser
 * produces a ConfigSerialiser from a logger plus eleven section serialisers, and
 * CreatePgvSerialiser produces a PgvSerialiser from a decompressor, a header serialiser and a body
 * serialiser. Both call CreateParamSerialisers, which wires the parameter serialisers whose
 * dependencies form a loop. Each call builds a fresh graph, because the class has no fields and
 * neither method reuses the other's instances.
 */
using System;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Core.Services;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Factories
{
    public class SerialiserFactory : ISerialiserFactory
    {
        /// <summary>
        /// Works bottom-up: shared leaf serialisers come first, then the parameter and description
        /// serialisers, then one serialiser per config section.
        /// </summary>
        public IConfigSerialiser CreateConfigSerialiser()
        {
            // This single instance goes to the param group, parameter, input-param and conversion
            // serialisers in this graph.
            var idObjectSerialiser = new IdObjectSerialiser();

            var paramGroupSerialiser = new ParamGroupSerialiser(idObjectSerialiser);

            var funcIdentSerialiser = new FuncIdentSerialiser();

            var valueFuncSerialiser = new ValueFuncSerialiser(funcIdentSerialiser);

            // The TP, PA and DP tag serialisers feed IfDataBlobSerialiser; the TP one is created
            // inline because only that constructor takes it.
            var ifDataBlobDpTagSmSerialiser = new IfDataBlobDpTagSmSerialiser();
            var ifDataBlobPaTagSmSerialiser = new IfDataBlobPaTagSmSerialiser();
            var ifDataBlobSerialiser = new IfDataBlobSerialiser(new IfDataBlobTpTagSmSerialiser(), ifDataBlobPaTagSmSerialiser,
                ifDataBlobDpTagSmSerialiser);

            // Both KP tag serialisers wrap the same IfDataBlobSerialiser, and
            // ParameterDescriptionsSerialiser receives that instance too.
            var ifDataBlobKpTagSmSerialiser = new IfDataBlobKpTagSmSerialiser(ifDataBlobSerialiser);
            var ifDataBlobKpTagAtlasSerialiser = new IfDataBlobKpTagAtlasSerialiser(ifDataBlobSerialiser);

            var programVersionSerialiser = new ProgramVersionSerialiser();
            var controllerCodeIdSerialiser = new ControllerCodeIdSerialiser();

            // This call must come before EcuParamSerialiser and RemoteParamSerialiser are built,
            // since they take its measParamSerialiser and virtualParamSerialiser outputs.
            CreateParamSerialisers(idObjectSerialiser,
                valueFuncSerialiser,
                ifDataBlobKpTagAtlasSerialiser,
                ifDataBlobKpTagSmSerialiser,
                out var measParamSerialiser,
                out var virtualParamSerialiser,
                out var paramSerialiser);

            var ecuParamSerialiser = new EcuParamSerialiser(measParamSerialiser);

            var appSetSerialiser = new AppSetSerialiser(programVersionSerialiser, controllerCodeIdSerialiser);
            var inputParamSerialiser = new InputParamSerialiser(ecuParamSerialiser, idObjectSerialiser);
            var convSerialiser = new ConvSerialiser(idObjectSerialiser, valueFuncSerialiser);
            var detailStringSerialiser = new DetailStringSerialiser();
            // One decompressor instance serves the parameter details, CAN parameters and virtual
            // parameters section serialisers.
            var elcbDecompressorService = new ElcbDecompressorService();
            var remoteParamSerialiser =
                new RemoteParamSerialiser(convSerialiser, ecuParamSerialiser, virtualParamSerialiser, inputParamSerialiser);
            var atlasDataSerialiser = new AtlasDataSerialiser(paramGroupSerialiser, appSetSerialiser);
            var parameterDescriptionsSerialiser = new ParameterDescriptionsSerialiser(paramGroupSerialiser, ecuParamSerialiser,
                ifDataBlobSerialiser, convSerialiser, inputParamSerialiser);
            // The header, global, logging, channel, data lab and discovery section serialisers
            // take no dependencies; the rest are composed from the serialisers above.
            var configSectionHeaderSerialiser = new ConfigSectionHeaderSerialiser();
            var configGlobalSectionSerialiser = new ConfigGlobalSectionSerialiser();
            var configLoggingSectionSerialiser = new ConfigLoggingSectionSerialiser();
            var configChannelSectionSerialiser = new ConfigChannelSectionSerialiser();
            var configDataLabParameterSectionSerialiser = new ConfigDataLabParameterSectionSerialiser();
            var configSessionDetailsSectionSerialiser = new ConfigSessionDetailsSectionSerialiser(detailStringSerialiser);
            var configParameterDetailsSectionSerialiser = new ConfigParameterDetailsSectionSerialiser(elcbDecompressorService,
                remoteParamSerialiser, atlasDataSerialiser);
            var configCanParametersSectionSerialiser = new ConfigCanParametersSectionSerialiser(elcbDecompressorService,
                parameterDescriptionsSerialiser);
            var configVirtualParameterSectionSerialiser = new ConfigVirtualParameterSectionSerialiser(elcbDecompressorService,
                convSerialiser, virtualParamSerialiser, paramGroupSerialiser);
            var configDiscoveryInputSectionSerialiser = new ConfigDiscoveryInputSectionSerialiser();
            var configDiscoveryOutputSectionSerialiser = new ConfigDiscoveryOutputSectionSerialiser();

            // A new ConsoleLogger is created for each ConfigSerialiser built.
            return new ConfigSerialiser(
                new ConsoleLogger(),
                configSectionHeaderSerialiser,
                configGlobalSectionSerialiser,
                configLoggingSectionSerialiser,
                configChannelSectionSerialiser,
                configDataLabParameterSectionSerialiser,
                configSessionDetailsSectionSerialiser,
                configParameterDetailsSectionSerialiser,
                configCanParametersSectionSerialiser,
                configVirtualParameterSectionSerialiser,
                configDiscoveryInputSectionSerialiser,
                configDiscoveryOutputSectionSerialiser);
        }

        /// <summary>
        /// Every serialiser here is a new instance, including types already built in
        /// CreateConfigSerialiser.
        /// </summary>
        public IPgvSerialiser CreatePgvSerialiser()
        {
            var pgvDecompressorService = new PgvDecompressorService();

            var programVersionSerialiser = new ProgramVersionSerialiser();
            var controllerCodeIdSerialiser = new ControllerCodeIdSerialiser();
            // ProgramVersion and ControllerCodeId serialisers feed this AppSetSerialiser and also
            // go straight to BinaryImageSerialiser.
            var appSetSerialiser = new AppSetSerialiser(programVersionSerialiser, controllerCodeIdSerialiser);
            var ifDataBlobDpTagSmSerialiser = new IfDataBlobDpTagSmSerialiser();
            var ifDataBlobPaTagSmSerialiser = new IfDataBlobPaTagSmSerialiser();
            var ifDataBlobSerialiser = new IfDataBlobSerialiser(new IfDataBlobTpTagSmSerialiser(), ifDataBlobPaTagSmSerialiser,
                ifDataBlobDpTagSmSerialiser);

            // Binary data chain: IfDataBlobSerialiser goes into HexBlockSerialiser, that into
            // BinaryImageSerialiser, and that into BinaryBufferSerialiser.
            var hexBlockSerialiser = new HexBlockSerialiser(ifDataBlobSerialiser);
            var dataIdSerialiser = new DataIdSerialiser();
            var binaryImageSerialiser = new BinaryImageSerialiser(dataIdSerialiser, hexBlockSerialiser, programVersionSerialiser, controllerCodeIdSerialiser);
            var binaryBufferSerialiser = new BinaryBufferSerialiser(binaryImageSerialiser);

            var sourceDescriptionSerialiser = new SourceDescriptionSerialiser();
            // binaryBufferSerialiser is shared: the header gets it here and PgvBodySerialiser gets
            // the same instance below.
            var pgvHeaderSerialiser = new PgvHeaderSerialiser(appSetSerialiser, sourceDescriptionSerialiser, binaryBufferSerialiser );

            // The parameter side is wired as in CreateConfigSerialiser, reusing this method's
            // IfDataBlobSerialiser for the KP tag serialisers.
            var idObjectSerialiser = new IdObjectSerialiser();
            var paramGroupSerialiser = new ParamGroupSerialiser(idObjectSerialiser);
            var funcIdentSerialiser = new FuncIdentSerialiser();
            var valueFuncSerialiser = new ValueFuncSerialiser(funcIdentSerialiser);
            var ifDataBlobKpTagSmSerialiser = new IfDataBlobKpTagSmSerialiser(ifDataBlobSerialiser);
            var ifDataBlobKpTagAtlasSerialiser = new IfDataBlobKpTagAtlasSerialiser(ifDataBlobSerialiser);

            // The paramSerialiser from this call is the one EditParamSerialiser wraps below, so
            // this call must run first.
            CreateParamSerialisers(idObjectSerialiser,
                valueFuncSerialiser,
                ifDataBlobKpTagAtlasSerialiser,
                ifDataBlobKpTagSmSerialiser,
                out var measParamSerialiser,
                out var virtualParamSerialiser,
                out var paramSerialiser);

            var ecuParamSerialiser = new EcuParamSerialiser(measParamSerialiser);
            var convSerialiser = new ConvSerialiser(idObjectSerialiser, valueFuncSerialiser);
            var inputParamSerialiser = new InputParamSerialiser(ecuParamSerialiser, idObjectSerialiser);
            var parameterDescriptionsSerialiser = new ParameterDescriptionsSerialiser(paramGroupSerialiser, ecuParamSerialiser,
                ifDataBlobSerialiser, convSerialiser, inputParamSerialiser);

            // One ElementDepositSerialiser goes to each of the four deposit serialisers, which
            // together make up RecordLayoutSerialiser.
            var elementDepositSerialiser = new ElementDepositSerialiser();
            var fncValuesDepositSerialiser = new FncValuesDepositSerialiser(elementDepositSerialiser);
            var axisPtsDepositSerialiser = new AxisPtsDepositSerialiser(elementDepositSerialiser);
            var numAxisPtsDepositSerialiser = new NumAxisPtsDepositSerialiser(elementDepositSerialiser);
            var srcAddrDepositSerialiser = new SrcAddrDepositSerialiser(elementDepositSerialiser);
            var recordLayoutSerialiser = new RecordLayoutSerialiser(idObjectSerialiser, fncValuesDepositSerialiser,
                axisPtsDepositSerialiser, numAxisPtsDepositSerialiser, srcAddrDepositSerialiser);
            // This instance is passed into the string, axis, scalar, array and axis-map parameter
            // serialisers.
            var editParamSerialiser = new EditParamSerialiser(paramSerialiser, idObjectSerialiser, ifDataBlobSerialiser);
            var stringParamSerialiser = new StringParamSerialiser(editParamSerialiser);
            var ecuEventSerialiser = new EcuEventSerialiser(idObjectSerialiser);
            // Events and errors nest: EcuEventSerialiser feeds EventDescriptionSerialiser, and
            // ErrorItemSerialiser feeds ErrorGroupSerialiser.
            var eventDescriptionSerialiser = new EventDescriptionSerialiser(idObjectSerialiser, ecuEventSerialiser);
            var errorItemSerialiser = new ErrorItemSerialiser(idObjectSerialiser);
            var errorGropupSerialiser = new ErrorGroupSerialiser(idObjectSerialiser, errorItemSerialiser);
            var axisSerialiser = new AxisSerialiser(editParamSerialiser, idObjectSerialiser);
            var scalarParamSerialiser = new ScalarParamSerialiser(editParamSerialiser);
            var arrayParamSerialiserSerialiser = new ArrayParamSerialiser(editParamSerialiser);
            var axisMapParamSerialiser = new AxisMapParamSerialiser(editParamSerialiser, idObjectSerialiser);
            // Gathers the description, record layout and all editable parameter serialisers built
            // above, for the body serialiser.
            var ecuParameterDescriptionSerialiser = new EcuParameterDescriptionSerialiser(
                parameterDescriptionsSerialiser,
                recordLayoutSerialiser,
                stringParamSerialiser,
                eventDescriptionSerialiser,
                errorGropupSerialiser,
                axisSerialiser,
                scalarParamSerialiser,
                arrayParamSerialiserSerialiser,
                axisMapParamSerialiser);

            var conttrollerSerialiser = new ControllerSerialiser();
            var programStepSerialiser = new ProgramStepSerialiser();
            var controllerListSerialiser = new ControllerListSerialiser(conttrollerSerialiser, programStepSerialiser);

            var subDocumentSerialiser = new SubDocumentSerialiser();

            var pgvBodySerialiser = new PgvBodySerialiser(
                binaryBufferSerialiser,
                ecuParameterDescriptionSerialiser,
                controllerListSerialiser,
                subDocumentSerialiser);

            var pgvSerialiser = new PgvSerialiser(
                pgvDecompressorService,
                pgvHeaderSerialiser,
                pgvBodySerialiser);
            return pgvSerialiser;
        }

        /// <summary>
        /// The dependencies loop: MeasParamSerialiser needs IParamSerialiser, while ParamSerialiser
        /// needs MeasParamSerialiser. The loop is broken by giving MeasParamSerialiser a
        /// ResolverService built on a lambda in place of a direct reference.
        /// </summary>
        private void CreateParamSerialisers(IIdObjectSerialiser idObjectSerialiser,
            IValueFuncSerialiser valueFuncSerialiser,
            IIfDataBlobKpTagAtlasSerialiser ifDataBlobKpTagAtlasSerialiser,
            IIfDataBlobKpTagSmSerialiser ifDataBlobKpTagSmSerialiser,
            out IMeasParamSerialiser measParamSerialiser,
            out IVirtualParamSerialiser virtualParamSerialiser,
            out IParamSerialiser paramSerialiser)
        {
            // Starts null and is set at the end; the lambda captures this variable, not its
            // current value, so it sees the later assignment.
            IParamSerialiser? resolvedParamSerialiser = null;
            // Resolves only IParamSerialiser or ParamSerialiser; a lookup made before
            // resolvedParamSerialiser is assigned would return null.
            var resolverService = new ResolverService(type =>
            {
                if (type == typeof(IParamSerialiser) ||
                    type == typeof(ParamSerialiser))
                {
                    return resolvedParamSerialiser;
                }

                // Any other type throws; e.g. asking for IMeasParamSerialiser fails with a message
                // naming that type.
                throw new Exception($"Can't resolve Type {type}");
            });
            // Built before any ParamSerialiser exists; it holds the resolver rather than the param
            // serialiser itself.
            measParamSerialiser = new MeasParamSerialiser(valueFuncSerialiser, resolverService, ifDataBlobKpTagSmSerialiser,
                ifDataBlobKpTagAtlasSerialiser);
            // Takes measParamSerialiser, so this line must follow the one above.
            virtualParamSerialiser = new VirtualParamSerialiser(valueFuncSerialiser, measParamSerialiser);
            // This assignment closes the loop: from here the resolver returns this instance, which
            // itself takes both serialisers built above.
            resolvedParamSerialiser = new ParamSerialiser(idObjectSerialiser, virtualParamSerialiser, measParamSerialiser);
            // The out parameter and the resolver hand out the same instance, so callers and
            // MeasParamSerialiser share one ParamSerialiser.
            paramSerialiser = resolvedParamSerialiser;
        }
    }
}
