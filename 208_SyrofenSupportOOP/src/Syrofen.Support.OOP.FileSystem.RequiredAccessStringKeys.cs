/*
 * String keys for the two RequiredAccess members, plus Unknown, which matches no member of that
 * enum.
 */
using System;
using Syrofen.Support.OOP.FileSystem;
using Syrofen.Support.Support;

namespace Syrofen.Support.OOP
  {
  /// <exclude />
  internal struct RequiredAccessStringKeys
    {
    public const String Read = "hso_RequiredAccess_Read";
    public const String Write = "hso_RequiredAccess_Write";
    public const String Unknown = "hso_RequiredAccess_Unknown";
    }
  }
