// Stand-in for the MAT.OCS.RDA licence library (ServiceLocator, LicenceUtilities, RdaValidator,
// RdaSettings, log events and the unlock-list finder/reader/validation classes). It always refuses:
// no licence is registered, no session may be opened and no unlock list gives settings. It refuses
// by returning null or false, never by throwing.
using MELRONIX.DataPlatforms.Contracts.Licencing;
using NLog;

namespace MAT.OCS.RDA
{
    public static class ServiceLocator
    {
        public static T? GetInstance<T>() where T : class => null;
    }

    public static class LicenceUtilities
    {
        public static bool IsLicencedToOpenSession(uint consortiumId) => false;
    }

    public enum RdaSettingStatus
    {
        OLD,
        NEW,
    }

    public class RdaSettings
    {
        public uint AppId { get; init; }
        public ParametersRestrictionStatus ParameterRdaSettingStatus { get; init; }
        public RdaSettingStatus EventRdaSettingStatus { get; init; }
        public IReadOnlyList<string>? Parameters { get; init; }
    }

    public sealed class RdaValidator : IDisposable
    {
        private readonly string productName;

        public RdaValidator(FileFinders.ParameterUnlockListFileFinder fileFinder, string productName) =>
            this.productName = productName;

        /// <summary>
        /// Without a licence there is nobody to configure.
        /// </summary>
        public static void ConfigureLicence(Utilities.Interfaces.ILicence licence)
        {
        }

        public void AddParameterUnlockListPaths(string[] paths, Dictionary<string, string> options)
        {
        }

        public void AddUnlockList(string checksum, uint applicationId, uint ownerId) =>
            Event.RaiseLogEvent.Raise(this, LogLevel.Warn,
                $"{productName}: unlock list {checksum} of application {applicationId:X4} refused, no licence");

        public RdaSettings? GetRdaSettings(uint applicationId) => null;

        public void Dispose()
        {
        }
    }
}

namespace MAT.OCS.RDA.Event
{
    public class LogEvent : EventArgs
    {
        public LogEvent(LogLevel eventLogLevel, string eventInfo)
        {
            EventLogLevel = eventLogLevel;
            EventInfo = eventInfo;
        }

        public LogLevel EventLogLevel { get; }
        public string EventInfo { get; }
    }

    public static class RaiseLogEvent
    {
        public static event EventHandler<LogEvent>? LogEvent;

        internal static void Raise(object sender, LogLevel level, string info) => LogEvent?.Invoke(sender, new LogEvent(level, info));
    }
}

namespace MAT.OCS.RDA.Serialization.PulDeserialization
{
    public class ParameterUnlockListReader
    {
    }

    public class ParameterUnlockListValidationService
    {
    }
}

namespace MAT.OCS.RDA.FileFinders
{
    public sealed class ParameterUnlockListFileFinder : IDisposable
    {
        public ParameterUnlockListFileFinder(
            Serialization.PulDeserialization.ParameterUnlockListValidationService validator,
            Serialization.PulDeserialization.ParameterUnlockListReader reader)
        {
        }

        public void Dispose()
        {
        }
    }
}
