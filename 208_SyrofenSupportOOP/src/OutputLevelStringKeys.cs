/*
 * Holds one string key for each of the six OutputLevel members, each with the same name, listed
 * alphabetically rather than by numeric level.
 */
using System;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.Support;

namespace Syrofen.Support.OOP
  {
  /// <exclude />
  internal struct OutputLevelStringKeys
    {
    public const String All = "hso_OutputLevel_All";
    public const String Debug = "hso_OutputLevel_Debug";
    public const String Errors = "hso_OutputLevel_Errors";
    public const String Info = "hso_OutputLevel_Info";
    public const String None = "hso_OutputLevel_None";
    public const String Warnings = "hso_OutputLevel_Warnings";
    }
  }
