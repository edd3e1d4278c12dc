/*
 * Numbers basic value kinds from 1, so a default 0 names none of them; SelectionSet and Delegate
 * sit beside the .NET primitives.
 */
using System;

namespace Syrofen.Support.Support
   {
   public enum SystemType
      {
      Bool                  =  1,
      Byte                  =  2,
      Char                  =  3,
      DateTime              =  4,
      Decimal               =  5,
      Delegate              =  6,
      Double                =  7,
      Int                   =  8,
      Long                  =  9,
      Object                =  10,
      SelectionSet          =  11,
      String                =  12,
      Guid                  =  13
      }
   }
