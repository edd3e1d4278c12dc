/*
 * Plain device record; Native holds the platform object and stays internal.
 */
namespace Bentley.Collaboration.RealTime.Models
{
    public class DeviceInfo
    {
        public string Id { get; set; }
        public string DisplayName { get; set; }
        public bool IsDefault { get; set; }
        internal object Native { get; set; }
    }
}
