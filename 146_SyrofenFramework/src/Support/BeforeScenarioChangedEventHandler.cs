/*
 * Handler signature for notice before a scenario change.
 */
namespace Syrofen.Framework.Support
{
    public delegate void BeforeScenarioChangedEventHandler(object sender,
        BeforeScenarioChangedEventArgs e);
}
