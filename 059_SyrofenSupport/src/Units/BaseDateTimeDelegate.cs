/*
 * Declares a parameterless delegate that returns a DateTime value.
 */
using System;

namespace Syrofen.Support.Units
{
   public delegate DateTime BaseDateTimeDelegate();
}
