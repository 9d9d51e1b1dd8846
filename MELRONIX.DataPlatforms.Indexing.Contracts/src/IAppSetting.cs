/*
 * Settings contract exposing a single, settable notification URL.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts;

public interface IAppSetting
{
    string NotificationUrl { get; set; }
}
