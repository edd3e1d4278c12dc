/*
 * Two CONNECT client states, SignedIn at 0 and SignedOut at 1.
 */
namespace Syrofen.Framework.Application
{
    public enum CONNECTClientStatus
    {
        SignedIn,
        SignedOut
    }
}
