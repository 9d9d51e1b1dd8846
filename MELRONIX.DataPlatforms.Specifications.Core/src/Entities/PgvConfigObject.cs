/*
 * Builds channel metadata from a deserialised Pgv. The constructor runs each parameter description
 * through the supplied row parser and numbers the channels from zero in enumeration order. The Pgv
 * name, parsed as hexadecimal, is exposed as the identifier. When the body is null, the channel
 * list stays empty.
 */
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities
{
	public class PgvConfigObject : IPgvConfigObject
	{
		public readonly IList<ChannelInfo> ChannelInfos;
		public readonly Pgv Pgv;

		public PgvConfigObject(Pgv pgv, IRowChannelInfoParser rowChannelInfoParser)
		{
			Pgv = pgv;
			ChannelInfos = new List<ChannelInfo>();
			UInt32 channelId = 0;

			if (Pgv.Body is null)
			{
				return;
			}

			// Select is lazy and the lambda captures channelId itself, not a copy, so each Parse
			// sees the value after the previous increment, giving ids 0, 1, 2 and so on. The cast
			// throws InvalidCastException if ParamsDescription holds any other type.
			foreach (var channelInfo in ((MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common.ParameterDescriptions)Pgv.Body.ParamsDescription).Params.Select(keyValuePair => rowChannelInfoParser.Parse(keyValuePair.Value, channelId)))
			{
				ChannelInfos.Add(channelInfo);
				channelId++;
			}
		}

		/// <summary>
		/// Convert.ToUInt64 with base 16 throws FormatException for a name that is not hex. For
		/// example, "1A2B" gives 6699.
		/// </summary>
		public UInt64 Id => Convert.ToUInt64(Pgv.Name, 16);
	}
}
