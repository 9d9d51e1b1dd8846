/*
 * Builds a virtual parameter context by running raw function code through a fixed chain of
 * transformers held in static fields. The code gets one leading return and a trailing semicolon,
 * tokens are reworked for app groups, source identifiers are collected, and bitwise and math
 * operators are rewritten. After that, each token is swapped for its dataValues slot and
 * boilerplate is added.
 */
using MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;
using MELRONIX.DataPlatforms.Functions.Services.Virtuals;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl
{
    internal class VirtualParameterContextFactory : IVirtualParameterContextFactory
    {
        // ReSharper disable InconsistentNaming
        private static readonly ITokenFinder TokenFinder = new TokenFinder();
        private static readonly ISfdlTokenTransformer SfdlTransformer = new SfdlTokenTransformer();
        /// <summary>
        /// Static fields start in the order they are written, so TokenFinder must come before the
        /// transformers that take it, or they would get null.
        /// </summary>
        private static readonly BitwiseTokenTransformer BitwiseTransformer = new BitwiseTokenTransformer(TokenFinder);
        private static readonly MathFunctionsTokenTransformer MathFunctionsTransformer = new MathFunctionsTokenTransformer(TokenFinder);
        private static readonly ParameterTokenTransformer ParameterTokenTransformer = new ParameterTokenTransformer(SfdlTransformer);
        private static readonly IFixedValueSourceIdentifier FixedValueSourceIdentifier = new FixedValueSourceIdentifier();
        private static readonly SourceIdentifierTransformer SourceIdentifierTransformer = new SourceIdentifierTransformer(FixedValueSourceIdentifier);
        private static readonly BoilerPlateTransformer BoilerPlateTransformer = new BoilerPlateTransformer();
        private static readonly SanitiseReturnTransformer SanitiseReturnTransformer = new SanitiseReturnTransformer();
        private static readonly SanitiseSemicolonTransformer SanitiseSemicolonTransformer = new SanitiseSemicolonTransformer();
        // ReSharper restore InconsistentNaming

        public VirtualParameterContext Create(string code, System.Collections.Immutable.IImmutableList<string> appGroups)
        {
            try
            {
                code = SanitiseReturnTransformer.Process(code);
                // The semicolon has to be in place before token matching, because a token only
                // matches when a delimiter follows it.
                code = SanitiseSemicolonTransformer.Process(code);
                
                code = ParameterTokenTransformer.Process(code, appGroups);

                // Collects identifiers and a token-to-slot map, and returns the code as it was;
                // the tokens stay in place for the next steps.
                code = SourceIdentifierTransformer.Process(code, out var sourceIdentifiers, out var replacementTokens);
                
                code = BitwiseTransformer.Process(code);
                // These steps still see the $tokens, which they rely on to find operands.
                code = MathFunctionsTransformer.Process(code);

                // Swaps each token for its dataValues index from the map built above, then trims
                // the result.
                var transformedCode = System.Linq.Enumerable.Aggregate(replacementTokens, code, (current, token) => current.Replace(token.Key, token.Value)).Trim();

                transformedCode = BoilerPlateTransformer.Process(transformedCode);

                return new VirtualParameterContext(transformedCode, sourceIdentifiers);
            }
            catch (System.Exception ex)
            {
                // Any failure is rethrown as VirtualParameterException with the same message and
                // the original exception inside.
                throw new VirtualParameterException(ex.Message, ex);
            }
        }
    }
}
