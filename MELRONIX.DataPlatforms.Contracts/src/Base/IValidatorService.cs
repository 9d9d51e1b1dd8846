/*
 * Pairs a contract that validates a read-only batch of message block infos and returns nothing
 * with a factory that creates its instances.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;

namespace MELRONIX.DataPlatforms.Contracts.Base
{
	public interface IValidatorService
	{
		void Validate(IReadOnlyList<IMessageBlockInfo> blockInfo);
	}
	
	
	public interface IValidatorServiceFactory
	{
		IValidatorService Create();
	}
}
