using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Functions.Services.SECU;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Helpers;
using MELRONIX.DataPlatforms.Specifications.Core.Mappers;
using MELRONIX.DataPlatforms.Specifications.Core.Parsers;
using MELRONIX.DataPlatforms.Specifications.Core.Repositories;

namespace MELRONIX.DataPlatforms.Specifications.Core
{
    /// <summary>
    /// Builds the per-session essentials services from the host's settings: the folders searched
    /// for "{id:X8}.cfg" files and the folders searched for PGV files. Every session shares one
    /// CFG loader and one PGV loader, so a loaded CFG stays cached across sessions. A host builds
    /// the service as new SessionBasedInMemoryEssentialsService(new EssentialServiceFactory(logger,
    /// cfgDirectoryPaths, pgvDirectoryPaths)).
    /// </summary>
    public class EssentialServiceFactory : IEssentialServiceFactory
    {
        private readonly ICfgLoader cfgLoader;
        private readonly IPgvLoader pgvLoader;

        public EssentialServiceFactory(ILogger logger, IReadOnlyList<string> cfgDirectoryPaths, IReadOnlyList<string> pgvDirectoryPaths)
        {
            var pgvParameterInfoParser = new PgvParameterInfoParser(new PgvConfigFileReader());
            var pgvFileFinder = new PgvFileFinder(logger, pgvDirectoryPaths, pgvParameterInfoParser, new PgvFindValidator());
            var parameterCalcInfoMapper = new ParameterCalcInfoMapper();
            var expressionBuilder = new VirtualParameterExpressionBuilder(new VirtualParameterExpressionFactory(),
                new ExpressionJsonSerializer(), new ConversionsConversionInfoMapper(), new ConversionTypeResolver());
            var cfgParameterCalcInfoParser = new CfgParameterCalcInfoParser(new CfgConfigFileReader(), pgvParameterInfoParser,
                parameterCalcInfoMapper, new VirtualParameterCalcInfoMapper(), pgvFileFinder, new ParameterGroupCalcInfoFactory(),
                new ParameterGroupMatrixFactory(), logger, new ConversionInfoMapper(), expressionBuilder,
                new ConversionDefinitionToConversionInfoMapper());
            cfgLoader = new CfgLoader(logger, new CfgFileFinder(logger, cfgDirectoryPaths), cfgParameterCalcInfoParser);
            pgvLoader = new PgvLoader(logger, pgvFileFinder, pgvParameterInfoParser, parameterCalcInfoMapper);
        }

        public IEssentialsService Create(string sessionKey)
        {
            return new InMemoryEssentialsService(cfgLoader, pgvLoader, sessionKey);
        }
    }
}
