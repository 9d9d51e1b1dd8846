/*
 * Wraps a single keyed EcuParam entry, keeping the string key together with the parameter in one
 * readonly pair.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using System;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities
{
	public class RowParam
	{
		public readonly KeyValuePair<String, EcuParam> ECUParamPair;

		public RowParam(KeyValuePair<String, EcuParam> ecuParamPair)
		{
			ECUParamPair = ecuParamPair;
		}
	}
}
