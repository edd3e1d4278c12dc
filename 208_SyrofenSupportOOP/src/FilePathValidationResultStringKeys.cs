/*
 * Holds one string key per FilePathValidationResult member, each with the same name and with the
 * hso_ prefix used by keys passed to TextManager.Current.
 */
using System;
using Syrofen.Support.OOP.FileSystem;
using Syrofen.Support.Support;

namespace Syrofen.Support.OOP
  {
  /// <exclude />
  internal struct FilePathValidationResultStringKeys
    {
    public const String Empty = "hso_FilePathValidationResult_Empty";
    public const String InvalidDirectory = "hso_FilePathValidationResult_InvalidDirectory";
    public const String InvalidFileName = "hso_FilePathValidationResult_InvalidFileName";
    public const String InvalidPath = "hso_FilePathValidationResult_InvalidPath";
    public const String NotAuthorizedForRead = "hso_FilePathValidationResult_NotAuthorizedForRead";
    public const String NotAuthorizedForWrite = "hso_FilePathValidationResult_NotAuthorizedForWrite";
    public const String Valid = "hso_FilePathValidationResult_Valid";
    /// <summary>
    /// Unknown matches no member of FilePathValidationResult, whose last member is
    /// NotAuthorizedForWrite.
    /// </summary>
    public const String Unknown = "hso_FilePathValidationResult_Unknown";
    }

  }
