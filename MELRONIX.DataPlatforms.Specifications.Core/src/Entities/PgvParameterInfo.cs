/*
 * Extends the base parameter description with error definitions and the byte order of the buffer
 * that holds the value. The base conversion is looked up by the parameter's conversion holder
 * identifier, so a missing key throws KeyNotFoundException.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.Specifications.Core.Parsers;
using CHI = MELRONIX.DataPlatforms.Contracts.EngineeringConversion.ChannelInfo;
using System.Text.Json.Serialization;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities
{
	[ExcludeFromCodeCoverage]
	public class PgvParameterInfo : BaseParameterInfo
	{
		[JsonInclude]
		public readonly ByteOrder BufferByteOrder;
		[JsonInclude]
		public readonly IList<ErrorDefinitionsInfo> ErrorDefinitions;

		public PgvParameterInfo(string configFileName,
			EcuParam ecuParam,
			string appName,
			UInt16 appId,
			UInt16 versionId,
			IList<ErrorDefinitionsInfo> errorDefinitions,
			IReadOnlyDictionary<string, IBaseConversionInfo> conversions,
			IReadOnlyDictionary<Byte, IReadOnlyList<ControllerRowDataInfo>> controllerRowData,
			IReadOnlyList<CHI> channelInfos)
					 : base(configFileName, ecuParam, appName, appId, versionId, conversions[ecuParam.MeasParam.Param.ConvHolder.Identifier], channelInfos)
		{
			ErrorDefinitions = errorDefinitions;
			// Stays big-endian when the controller has no row data or no range contains the
			// address.
			BufferByteOrder = ByteOrder.BigEndian; // Default Value

			if (!controllerRowData.TryGetValue(ControllerId, out var controllerRowDataInfos))
			{
				return;
			}
			// Bounds are inclusive and the first containing range wins. For example, address 0x120
			// falls in a 0x100–0x1FF range and takes its byte order.
			var controllerRowDataInfo = controllerRowDataInfos.FirstOrDefault(i => Address >= i.StartAddress && Address <= i.EndAddress);

			if (controllerRowDataInfo is not null)
			{
				BufferByteOrder = controllerRowDataInfo.ByteOrder;
			}
		}
	}
}
