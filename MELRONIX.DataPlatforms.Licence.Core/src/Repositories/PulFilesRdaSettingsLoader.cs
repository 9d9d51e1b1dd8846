/*
 * Caches RDA settings per session, keyed by checksum and application id, and owns one
 * IRdaValidator per session built from the non-empty search paths.
 * InitialiseRdaValidatorForSession must run before Get for a session; otherwise Get logs an error
 * and returns blank settings. Get answers from the cache or asks the session's validator, and
 * ClearRdaSettingsForSession drops both and disposes the validator. Validator log events are
 * forwarded to the logger.
 */
using System.Collections.Concurrent;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Licencing;
using MELRONIX.DataPlatforms.Licence.Core.Abstractions;
using LogLevel = NLog.LogLevel;

namespace MELRONIX.DataPlatforms.Licence.Core.Repositories;

public sealed class PulFilesRdaSettingsLoader : IRdaSettingsLoader
{
	private readonly ILogger logger;
	private readonly IRdaValidatorFactory rdaValidatorFactory;

	private readonly string[] pulFileSearchPaths;

	/// <summary>
	/// The outer key is the session key; the inner key is "checksum-applicationId", built in Get.
	/// </summary>
	private readonly ConcurrentDictionary<string , ConcurrentDictionary<string , RdaSettings>> rdaSettings;
	private readonly ConcurrentDictionary<string , IRdaValidator> rdaValidators;

	public PulFilesRdaSettingsLoader( ILogger logger , IEnumerable<string> pulFileSearchPaths ,
		IRdaValidatorFactory rdaValidatorFactory )
	{
		this.logger = logger;
		this.rdaValidatorFactory = rdaValidatorFactory;

		this.pulFileSearchPaths = pulFileSearchPaths.Where( x => x != string.Empty).ToArray();

		rdaSettings = new ConcurrentDictionary<string , ConcurrentDictionary<string , RdaSettings>>();
		rdaValidators = new ConcurrentDictionary<string , IRdaValidator>();
	}

	public void ClearRdaSettingsForSession( string sessionKey )
	{
		if( rdaSettings.TryRemove( sessionKey , out var sessionRdaSettings ) )
		{
			sessionRdaSettings.Clear();
		}

		if( rdaValidators.TryRemove( sessionKey , out var sessionValidator ) )
		{
			// Detaching before Dispose stops a released validator from calling back into this
			// loader.
			sessionValidator.LogRdaEvent -= LogRdaMessages;
			sessionValidator.Dispose();
		}
	}

	public void InitialiseRdaValidatorForSession( string sessionKey )
	{
		if( rdaSettings.TryGetValue( sessionKey , out var sessionSettings ) )
		{
			sessionSettings.Clear();
		}

		if( rdaValidators.TryGetValue( sessionKey , out var validator ) )
		{
			validator.LogRdaEvent -= LogRdaMessages;
			validator.Dispose();
		}

		// Replacing rather than reusing gives the session a fresh cache and a new validator, so
		// earlier unlock lists are not carried over.
		rdaSettings[sessionKey] = new ConcurrentDictionary<string , RdaSettings>();

		rdaValidators[sessionKey] = rdaValidatorFactory.Create( pulFileSearchPaths );
		rdaValidators[sessionKey].LogRdaEvent += LogRdaMessages;
	}

	public RdaSettings Get( string sessionKey , RdaLoaderInfo id )
	{
		var checksum = id.Checksum;
		// Only the low 16 bits are used: ApplicationId 0x00051234 becomes 0x1234, giving the key
		// "abc-4660" for checksum "abc".
		var applicationId = id.ApplicationId & 0xFFFF;
		var applicationName = id.ApplicationName;
		var ownerId = id.Rda2OwnerId;

		var dictKey = $"{checksum}-{applicationId}";

		if( rdaSettings.TryGetValue( sessionKey , out var sessionSettings ) )
		{
			if( sessionSettings.TryGetValue( dictKey , out var existingSettings ) )
			{
				return existingSettings;
			}
		}
		else
		{
			logger.Error( $"Licensing RDA settings not initialised for session {sessionKey}" );
			// These fallback settings use the unmasked ApplicationId, unlike the cache key.
			return new RdaSettings( id.ApplicationId , id.ApplicationName ,
				ParametersRestrictionStatus.Blank , EventsRestrictionStatus.Blank , Array.Empty<string>() );
		}

		// A validator result is cached, but a null result is not, so the same id asks the
		// validator again on the next call.
		if( rdaValidators.TryGetValue( sessionKey , out var validator ) )
		{
			validator.AddUnlockList( checksum , applicationId , ownerId );
			var settings = validator.GetRdaSettings( applicationId , applicationName );
			if( settings != null )
			{
				logger.Info( $"Unlock List: Id '0x{id.ApplicationId:X04}' - '{checksum} " +
					$"- UnlockParameters Count:{settings.UnlockParameters?.Count ?? 0} " +
					$"- appId :{settings.AppId:X04} " +
					$"- appName :{settings.AppName} " +
					$"- EventRdaSettingStatus: {settings.EventRdaSettingStatus}- ParameterRdaSettingStatus:{settings.ParameterRdaSettingStatus}'" );

				sessionSettings[dictKey] = settings;
				return settings;
			}
		}
		else
		{
			logger.Error( $"Licensing RDA validator not initialised for session {sessionKey}" );
			return new RdaSettings( id.ApplicationId , id.ApplicationName ,
				ParametersRestrictionStatus.Blank , EventsRestrictionStatus.Blank , Array.Empty<string>() );
		}

		// Fallback when the validator has no settings: parameters stay Blank, and events are Event
		// only for owner id 0xFFFF.
		return new RdaSettings( id.ApplicationId , id.ApplicationName ,
			ParametersRestrictionStatus.Blank ,
			IsRda1( ownerId ) ? EventsRestrictionStatus.Event : EventsRestrictionStatus.Blank , Array.Empty<string>() );
	}

	private static bool IsRda1( uint ownerId )
	{
		return ownerId == 0xFFFF;
	}

	private void LogRdaMessages( object? sender , MAT.OCS.RDA.Event.LogEvent logEvent )
	{
		// Messages with no text are dropped. Trace is logged as Debug, and levels not listed here,
		// such as Fatal, are not logged.
		if( string.IsNullOrEmpty( logEvent.EventInfo ) )
		{
			return;
		}

		if( logEvent.EventLogLevel == LogLevel.Warn )
		{
			logger.Warning( $"RDA: {logEvent.EventInfo}" );
		}
		else if( logEvent.EventLogLevel == LogLevel.Debug )
		{
			logger.Debug( $"RDA: {logEvent.EventInfo}" );
		}
		else if( logEvent.EventLogLevel == LogLevel.Error )
		{
			logger.Error( $"RDA: {logEvent.EventInfo}" );
		}
		else if( logEvent.EventLogLevel == LogLevel.Info )
		{
			logger.Info( $"RDA: {logEvent.EventInfo}" );
		}
		else if( logEvent.EventLogLevel == LogLevel.Trace )
		{
			logger.Debug( $"RDA: {logEvent.EventInfo}" );
		}
	}
}
