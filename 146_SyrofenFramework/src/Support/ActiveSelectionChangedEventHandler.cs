/*
 * Handler signature for notice that the active selection changed.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.Framework.Support
{
    public delegate void ActiveSelectionChangedEventHandler(Object sender, ActiveSelectionChangedEventArgs e);
}
