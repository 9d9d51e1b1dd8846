/*
 * Turns a byte array into words, two bytes per word, once the injected validator reports no
 * errors. If it reports any, they are joined with newlines into a single BusinessException and no
 * words are built.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Factories;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Validators;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Factories
{
    internal sealed class RetranExRawQuadWordsFactory : IRawQuadWordFactory
    {
        private readonly IRawQuadFactoryValidator factoryValidator;

        public RetranExRawQuadWordsFactory(IRawQuadFactoryValidator factoryValidator)
        {
            this.factoryValidator = factoryValidator;
        }

        public Word[] Create(byte[] options)
        {
            var validationErrors = factoryValidator.Validate(options);
            if (validationErrors.Any())
            {
                throw new BusinessException(string.Join(Environment.NewLine, validationErrors));
            }
            // Pairs bytes in order, so bytes 0 and 1 make word 0 and bytes 2 and 3 make word 1;
            // 142 bytes give 71 words.
            var result = new Word[options.Length/2];
            for (var i = 0; i < options.Length; i+=2)
            {
                result[i/2] = new Word(options[i], options[i+1]);
            }
            return result;
        }
    }
}
