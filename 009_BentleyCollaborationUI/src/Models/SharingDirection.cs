/*
 * Sharing direction as None, Sending, Receiving or Both; None is 0 and the default.
 */
namespace Bentley.Collaboration.UI.Models
{
    public enum SharingDirection
    {
        None,
        Sending,
        Receiving,
        Both
    }
}
