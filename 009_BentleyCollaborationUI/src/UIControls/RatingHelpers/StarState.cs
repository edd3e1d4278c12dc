/*
 * Star on or off; Off is 0, so a default StarState reads as Off.
 */
namespace Bentley.Collaboration.UI.UIControls.RatingHelpers
{
    public enum StarState
    {
        Off = 0,
        On = 1
    }
}
