/*
 * Turns a virtual parameter's calc info into an info holder. It deserializes the function
 * expression and keeps only the parameter holders whose identifiers the expression references. The
 * serializer and the RDA settings repository are injected once and reused on every Map call.
 */
using System.Collections.Generic;
using System.Linq;
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Licencing;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Functions.Services.SECU;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket.Entities;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket
{
    public class VirtualCalcInfoToVirtualParameterInfoHolderMapper : IVirtualCalcInfoToVirtualParameterInfoHolderMapper
    {
        private readonly IExpressionJsonSerializer expressionSerializer;
        private readonly IInMemoryRepository<(string confidentialityCode, uint productBlockId), RdaSettings> rdaInMemoryRepository;

        public VirtualCalcInfoToVirtualParameterInfoHolderMapper(IExpressionJsonSerializer expressionSerializer,
            IInMemoryRepository<(string confidentialityCode, uint productBlockId), RdaSettings> rdaInMemoryRepository)
        {
            this.expressionSerializer = expressionSerializer;
            this.rdaInMemoryRepository = rdaInMemoryRepository;
        }

        public IVirtualParameterInfoHolder Map(VirtualParameterCalcInfo virtualParameterCalcInfo,
            IList<IParameterInfoHolder> parameterInfos, string sessionKey)
        {
            // Deserializing Function yields the expression, whose ParameterIdentifiers drive the
            // filter below.
            var expression = expressionSerializer.Deserialize(virtualParameterCalcInfo.Function);

            // Input order is kept and duplicates are not removed. For example, if the expression
            // references 3 and 7 and the list holds 1, 3, 7, 7, the result is 3, 7, 7. An
            // expression with no identifiers gives an empty list.
            var cleanedParameterInfos = parameterInfos
                .Where(x => expression.ParameterIdentifiers.Contains(x.ParameterCalcInfo.Identifier))
                .ToList();

            return new VirtualParameterInfoHolder(virtualParameterCalcInfo, cleanedParameterInfos, rdaInMemoryRepository, sessionKey);
        }
    }
}
