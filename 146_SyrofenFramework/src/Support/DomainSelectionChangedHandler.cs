/*
 * Handler signature for changes to the domain selection.
 */
using System;

namespace Syrofen.Framework.Support
{
    public delegate void DomainSelectionChangedHandler(Object sender, DomainSelectionChangedEventArgs e);
}
