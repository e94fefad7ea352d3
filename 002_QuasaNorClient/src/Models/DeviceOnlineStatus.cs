/*
 * A device's online state: Pending, Online or Offline.
 */
namespace QuasaNor.Client.Models
{
    public enum DeviceOnlineStatus
    {
        Pending,
        Online,
        Offline
    }
}
