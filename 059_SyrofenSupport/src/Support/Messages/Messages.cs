using Syrofen.Support.User;

namespace Syrofen.Support.Support.Messages
{
    /// <summary>
    /// Message codes that 204's catchment update for inlets names by key; each is the code of the
    /// MessageKeys member of the same name, so the notification's key reads back as that member.
    /// </summary>
    public static class Messages
    {
        public const int CannotFindInletLocationKey = (int)MessageKeys.CannotFindInletLocation;
        public const int CatchmentCannotBeFoundForSomeInletKey = (int)MessageKeys.CatchmentCannotBeFoundForSomeInlet;
        public const int MultiH_and_HWithTheSameInletKey = (int)MessageKeys.MultiH_and_HWithTheSameInlet;
    }
}
