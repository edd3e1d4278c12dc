/*
 * Handler signature for notice after a scenario change.
 */
namespace Syrofen.Framework.Support
{
    public delegate void AfterScenarioChangedEventHandler(object sender,
        AfterScenarioChangedEventArgs e);

}
