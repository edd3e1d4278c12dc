/*
 * Screen-sharing signals, each tied to the lowercase name in its Name attribute. ScreenSizeShare
 * takes 0, so InitiatorRequest is 1 here while it is 0 in the other call enums; converting between
 * those enums by number would land on a different signal.
 */
namespace Bentley.Collaboration.Core.Models
{
    public enum ScreenboardItemType
    {
        [Matrix.Attributes.Name("screensizeshare")]
        ScreenSizeShare = 0,
        [Matrix.Attributes.Name("initiatorrequest")]
        InitiatorRequest = 1,
        [Matrix.Attributes.Name("responderaccept")]
        ResponderAccept = 2,
        [Matrix.Attributes.Name("responderdecline")]
        ResponderDecline = 3,
        [Matrix.Attributes.Name("respondernoreponse")]
        ResponderNoReponse = 4,
        [Matrix.Attributes.Name("responderbusy")]
        ResponderBusy = 5,
        [Matrix.Attributes.Name("terminate")]
        Terminate = 6,
        // The panel's names for the same signals.
        Request = InitiatorRequest,
        /// <summary>
        /// Invite equals 2, the accept signal, while Request equals 1.
        /// </summary>
        Invite = ResponderAccept
    }   
}
