/*
 * Call display states; None comes first with value 0, so an unset status reads as None.
 */
namespace Bentley.Collaboration.UI.Controls
{
    public enum CallDisplayStatus
    {
        None,
        Ringing,
        Incoming,
        Connecting,
        Connected,
        Ended,
        Declined
    }
}
