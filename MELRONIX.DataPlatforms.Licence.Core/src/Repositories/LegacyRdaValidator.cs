/*
 * Wraps the RDA library's RdaValidator for one set of parameter unlock list search paths, and maps
 * its settings to the contracts RdaSettings type. The constructor wires a file finder into the
 * validator and subscribes to the library's static log event, which is raised again through
 * LogRdaEvent. Dispose removes that subscription and releases the validator and the file finder.
 */
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Contracts.Licencing;
using MELRONIX.DataPlatforms.Licence.Core.Abstractions;
using MELRONIX.DataPlatforms.Licence.Core.Properties;
using MAT.OCS.RDA;
using MAT.OCS.RDA.Event;
using MAT.OCS.RDA.FileFinders;
using MAT.OCS.RDA.Serialization.PulDeserialization;
using RdaSettings = MELRONIX.DataPlatforms.Contracts.Licencing.RdaSettings;

namespace MELRONIX.DataPlatforms.Licence.Core.Repositories;

[ExcludeFromCodeCoverage( Justification = "This is a wrapper around MAT.OCS.RDA.RdaValidator which is already tested in relevant library" )]
public class LegacyRdaValidator : IRdaValidator, IDisposable
{
	private readonly RdaValidator rdaValidator;
	private bool disposed;
	private readonly ParameterUnlockListFileFinder fileFinder;

	public event EventHandler<LogEvent>? LogRdaEvent;

	public LegacyRdaValidator( string[] pulFilesSearchPaths )
	{
		var readerVersion = new ParameterUnlockListReader();
		var validator = new ParameterUnlockListValidationService();
		fileFinder = new ParameterUnlockListFileFinder( validator , readerVersion );

		rdaValidator = new RdaValidator( fileFinder , productName: LicenceResources.ProductName );

		// An empty array registers no search paths.
		if( pulFilesSearchPaths.Length != 0 )
		{
			rdaValidator.AddParameterUnlockListPaths( pulFilesSearchPaths , new Dictionary<string , string>() );
		}

		// The static event holds a reference to this instance until Dispose removes the handler.
		RaiseLogEvent.LogEvent += LogRdaMessages;
	}

	public void AddUnlockList( string checksum , uint applicationId , uint ownerId )
	{

		rdaValidator.AddUnlockList( checksum , applicationId , ownerId );
	}

	public RdaSettings? GetRdaSettings( uint applicationId , string applicationName )
	{
		return Map( rdaValidator.GetRdaSettings( applicationId ) , applicationName );
	}

	/// <summary>
	/// A null library result stays null. An event status of NEW maps to Event and any other status
	/// to Blank. Null Parameters become an empty array.
	/// </summary>
	private static RdaSettings? Map( MAT.OCS.RDA.RdaSettings? rdaSettings , string applicationName )
	{
		if( rdaSettings is null )
		{
			return null;
		}

		return new RdaSettings(
			rdaSettings.AppId ,
			applicationName ,
			rdaSettings.ParameterRdaSettingStatus ,
			rdaSettings.EventRdaSettingStatus == MAT.OCS.RDA.RdaSettingStatus.NEW
				? EventsRestrictionStatus.Event
				: EventsRestrictionStatus.Blank ,
			rdaSettings.Parameters == null
				? new string[0]
				: rdaSettings.Parameters.ToArray() );
	}

	private void LogRdaMessages( object? sender , LogEvent logEvent )
	{
		LogRdaEvent?.Invoke( sender , logEvent );
	}

	public void Dispose()
	{
		Dispose( true );
		GC.SuppressFinalize( this );
	}

	protected virtual void Dispose( bool disposing )
	{
		// Repeated Dispose calls return here, so the handler is removed and the validator and file
		// finder are disposed only once.
		if( disposed )
		{
			return;
		}

		if( disposing )
		{
			RaiseLogEvent.LogEvent -= LogRdaMessages;
			rdaValidator.Dispose();
			fileFinder.Dispose();
		}

		disposed = true;
	}
}
