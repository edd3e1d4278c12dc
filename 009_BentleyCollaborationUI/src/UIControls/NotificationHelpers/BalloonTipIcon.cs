/*
 * Explicit values 0 to 3 keep each icon's number fixed even if members are reordered.
 */
namespace Bentley.Collaboration.UI.UIControls.NotificationHelpers
{
    public enum BalloonTipIcon
    {
        None = 0,
        Info = 1,
        Warning = 2,
        Error = 3
    }
}
