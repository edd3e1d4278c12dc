namespace Syrofen.Support.User
{
    /// <summary>
    /// Element types that user notifications name when they are about the input as a whole rather than
    /// an element of one type (204's catchment update for inlets).
    /// </summary>
    public static class UserNotification
    {
        /// <summary>No element type: the notification tells of input the action could not use.</summary>
        public const int BadInput = -1;
    }
}
