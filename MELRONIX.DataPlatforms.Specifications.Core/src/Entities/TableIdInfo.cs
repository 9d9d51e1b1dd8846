/*
 * Pairs a parameter description with an optional table id; TableId is null when none was supplied.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities
{
	[ExcludeFromCodeCoverage]
	public class TableIdInfo
	{
		public readonly BaseParameterInfo ParameterInfo;

		public readonly ushort? TableId;

		public TableIdInfo(BaseParameterInfo parameterInfo, ushort? tableId)
		{
			ParameterInfo = parameterInfo;
			TableId = tableId;
		}
	}
}
