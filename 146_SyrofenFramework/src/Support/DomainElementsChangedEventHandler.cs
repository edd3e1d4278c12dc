/*
 * Handler signatures for changes in domain element availability and for changes to domain
 * elements.
 */
namespace Syrofen.Framework.Support
{
    public delegate void DomainElementAvailabilityChangeHandler(object sender,
        DomainElementAvailabilityChangedEventArgs e);

    public delegate void DomainElementsChangeHandler(object sender,
        DomainElementsChangedEventArgs e);
}
