/*
 * Forms the front end of the validation pipeline by wiring two buffers around the essentials
 * filter. Validate writes batches to the input buffer, and when that buffer reports a batch as
 * ready, the batch goes to the filter. The validator's results are written to the output buffer,
 * and each output batch is handed to the handler. All links are event subscriptions made in the
 * constructor, so nothing flows until construction completes.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.MessageValidator;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;

namespace MELRONIX.DataPlatforms.MessageValidator.Component
{
    internal class ValidatorService : IValidatorService
    {
        private readonly IBuffer<IReadOnlyList<IMessageBlockInfo>> inputBuffer;
        private readonly IBuffer<IReadOnlyList<IValidatedMessageBlockInfo>> outputBuffer;
        private readonly IEssentialsPacketsFilter essentialsPacketsFilter;
        private readonly IValidatedMessageBlockInfoHandler handler;

        /// <summary>
        /// Set on the first input batch so that the start message is printed only once.
        /// </summary>
        private bool logged;

        public ValidatorService(ILogger logger,
            IBuffer<IReadOnlyList<IMessageBlockInfo>> inputBuffer,
            IBuffer<IReadOnlyList<IValidatedMessageBlockInfo>> outputBuffer,
            IEssentialsPacketsFilter essentialsPacketsFilter,
            IBufferedMessageBlockInfoValidator bufferedMessageBlockInfoValidator,
            IValidatedMessageBlockInfoHandler handler)
        {
            this.inputBuffer = inputBuffer;
            this.outputBuffer = outputBuffer;
            this.essentialsPacketsFilter = essentialsPacketsFilter;
            this.handler = handler;

            // The validator is not stored; only its MessageValidated event is kept, which links
            // validation results to the output buffer.
            bufferedMessageBlockInfoValidator.MessageValidated += BufferedMessageBlockInfoValidator_MessageValidated;
            this.inputBuffer.ItemReady += InputBuffer_ItemReady;
            this.outputBuffer.ItemReady += OutputBuffer_ItemReady;

            logger.Info("Validator Service Started");
        }

        public void Validate(IReadOnlyList<IMessageBlockInfo> blockInfo)
        {
            this.inputBuffer.Write(blockInfo);
        }

        private void BufferedMessageBlockInfoValidator_MessageValidated(object? sender, IReadOnlyList<IValidatedMessageBlockInfo> e)
        {
            this.outputBuffer.Write(e);
        }

        private void OutputBuffer_ItemReady(object? sender, IReadOnlyList<IValidatedMessageBlockInfo> e)
        {
            this.handler.Handle(e);
        }

        private void InputBuffer_ItemReady(object? sender, IReadOnlyList<IMessageBlockInfo> e)
        {
            if (!this.logged)
            {
                // This goes to the console rather than the logger and uses the local time of day.
                Console.WriteLine($"Start Stream Validation Block at {DateTime.Now.TimeOfDay}");
                this.logged = true;
            }

            this.essentialsPacketsFilter.Filter(e);
        }
    }
}
