/*
 * Handler signature for notice that a format changed.
 */
using System;

namespace Syrofen.Framework.Support
{
    public delegate void FormatChangeHandler(Object aobject, FormatChangeEventArgs afea);
}
