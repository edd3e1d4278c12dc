namespace Bentley.Collaboration.Core.Models
{
    /// <summary>
    /// Wire names are lowercase; they must match what peers send for parsing to succeed.
    /// </summary>
    public enum IceLinkFileItemType
    {
        /// <summary>
        /// These numbers differ from IceLinkItemType for the same names, so do not cast between the
        /// two enums.
        /// </summary>
        [Matrix.Attributes.Name("initiatorrequest")]
        InitiatorRequest = 0,
        [Matrix.Attributes.Name("responderaccept")]
        ResponderAccept = 1,
        [Matrix.Attributes.Name("responderdecline")]
        ResponderDecline = 2,
        [Matrix.Attributes.Name("offer")]
        Offer = 3,
        [Matrix.Attributes.Name("answer")]
        Answer = 4,
        [Matrix.Attributes.Name("candidate")]
        Candidate = 5,
        [Matrix.Attributes.Name("terminate")]
        Terminate = 6,
        // The panel's names: a file offer carries "name:size:sid[:directory]", a request asks to
        // start the transfer.
        File = Offer,
        Request = InitiatorRequest
    }
}
