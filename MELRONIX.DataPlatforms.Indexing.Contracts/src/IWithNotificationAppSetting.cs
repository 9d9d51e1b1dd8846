/*
 * Settings contract exposing a read-only list of notification URLs.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts;

using System.Collections.Generic;

public interface IWithNotificationAppSetting
{
    public IReadOnlyList<string> NotificationUrls { get; }
}
