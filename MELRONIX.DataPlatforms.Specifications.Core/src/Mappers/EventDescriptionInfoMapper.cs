/*
 * Builds specification event descriptions from processor ECU events, using a conversion lookup, an
 * application name and a version that are fixed at construction. Each event's three holder
 * identifiers are looked up in the dictionary, and any holder that is not found falls back to a
 * built-in rational conversion. The event's hexadecimal identifier is parsed into a 16-bit local
 * id.
 */
using System;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
	using System.Collections.Generic;

	public class EventDescriptionInfoMapper : IEventDescriptionInfoMapper
	{
		private readonly string appName;
		private readonly ushort versionId;
		/// <summary>
		/// Conversions keyed by holder identifier. The constructor stores the caller's dictionary
		/// reference, so entries the caller adds later are visible to Map.
		/// </summary>
		private readonly Dictionary<string, IBaseConversionInfo> conversions;

		public EventDescriptionInfoMapper(
			Dictionary<string, IBaseConversionInfo> conversions,
			string appName,
			ushort versionId)
		{
			this.conversions = conversions;
			this.appName = appName;
			this.versionId = versionId;
		}

		public EventDescriptionInfo Map(EcuEvent source)
		{
			// A fresh fallback is created on each call and shared by every holder of this event
			// that has no dictionary entry.
			RationalConversionInfo defaultConversion =
				new RationalConversionInfo("EVENTS_CONV_NULL", "Units", "%5.2f", 0, 1, 0, 0, 0, 1);
			// On a miss TryGetValue leaves the out value null, which the ?? below replaces with
			// the fallback. A null identifier makes TryGetValue throw ArgumentNullException.
			conversions.TryGetValue(source.ConvHolderW1.Identifier, out var conversion1);
			conversions.TryGetValue(source.ConvHolderW2.Identifier, out var conversion2);
			conversions.TryGetValue(source.ConvHolderW3.Identifier, out var conversion3);
			EventHolderInfo holder1 =
				new EventHolderInfo(source.ConvHolderW1.Identifier, conversion1 ??
					defaultConversion);
			EventHolderInfo holder2 =
				new EventHolderInfo(source.ConvHolderW2.Identifier, conversion2 ??
					defaultConversion);
			EventHolderInfo holder3 =
				new EventHolderInfo(source.ConvHolderW3.Identifier, conversion3 ??
					defaultConversion);

			// The identifier is parsed as base 16, e.g. "1A" gives 26. Non-hex text throws
			// FormatException, and values above FFFF throw OverflowException.
			ushort localEventId = Convert.ToUInt16(source.IdObject.Identifier, 16);
			return new EventDescriptionInfo(
				holder1,
				holder2,
				holder3,
				source.Description,
				MapPriority(source.EventPriority),
				localEventId,
				appName,
				source.IdObject.AppId,
				versionId);
		}

		/// <summary>
		/// Each processor priority maps to the contract member of the same name.
		/// </summary>
		private static EventPriority MapPriority(
			StarProcessor.Core.Enumerations.EventPriority eventPriority) =>
			eventPriority switch
			{
				StarProcessor.Core.Enumerations.EventPriority.High => EventPriority.High,
				StarProcessor.Core.Enumerations.EventPriority.Medium => EventPriority.Medium,
				StarProcessor.Core.Enumerations.EventPriority.Low => EventPriority.Low,
				StarProcessor.Core.Enumerations.EventPriority.Debug => EventPriority.Debug,
				_ => throw new ArgumentOutOfRangeException(nameof(eventPriority), eventPriority, null)
			};
	}
}
