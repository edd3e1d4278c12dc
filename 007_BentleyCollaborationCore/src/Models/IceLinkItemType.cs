/*
 * Call signals, each pinned to a number and tied to the lowercase name in its Name attribute; the
 * aliases reuse those numbers, so they compare equal to the signals they name.
 */
namespace Bentley.Collaboration.Core.Models
{
    public enum IceLinkItemType
    {
        [Matrix.Attributes.Name("initiatorrequest")]
        InitiatorRequest = 0,
        [Matrix.Attributes.Name("responderaccept")]
        ResponderAccept = 1,
        [Matrix.Attributes.Name("responderdecline")]
        ResponderDecline = 2,
        [Matrix.Attributes.Name("respondernoreponse")]
        ResponderNoReponse = 3,
        [Matrix.Attributes.Name("responderbusy")]
        ResponderBusy = 4,
        [Matrix.Attributes.Name("offer")]
        Offer = 5,
        [Matrix.Attributes.Name("answer")]
        Answer = 6,
        [Matrix.Attributes.Name("candidate")]
        Candidate = 7,
        [Matrix.Attributes.Name("terminate")]
        Terminate = 8,
        // The panel's names for the same signals.
        Request = InitiatorRequest,
        /// <summary>
        /// An alias shares its value with its target, so ToString on that value may print either
        /// name, and the alias carries no Name attribute of its own.
        /// </summary>
        Accept = ResponderAccept,
        Reject = ResponderDecline,
        End = Terminate,
        /// <summary>The caller withdraws a request before it is answered.</summary>
        [Matrix.Attributes.Name("cancel")]
        Cancel = 9
    }
}
