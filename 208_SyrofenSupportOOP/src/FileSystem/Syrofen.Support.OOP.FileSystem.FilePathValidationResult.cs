namespace Syrofen.Support.OOP.FileSystem
  {
  using Syrofen;
  using Syrofen.Support;
  using Syrofen.Support.Support;
  using Syrofen.Support.OOP;
  using Syrofen.Support.OOP.Support;
  using Syrofen.Support.OOP.FileSystem;

  /// <summary>
  /// The numeric values are explicit, so existing members must keep their numbers; Valid is 0, the
  /// default value of the type.
  /// </summary>
  public enum FilePathValidationResult
    {
    /// <summary>
    /// Valid
    /// </summary>
    Valid  = 0,
    /// <summary>
    /// Empty
    /// </summary>
    Empty  = 1,
    /// <summary>
    /// InvalidDirectory
    /// </summary>
    InvalidDirectory  = 2,
    /// <summary>
    /// InvalidFileName
    /// </summary>
    InvalidFileName  = 3,
    /// <summary>
    /// InvalidPath
    /// </summary>
    InvalidPath  = 4,
    /// <summary>
    /// NotAuthorizedForRead
    /// </summary>
    NotAuthorizedForRead  = 5,
    /// <summary>
    /// NotAuthorizedForWrite
    /// </summary>
    NotAuthorizedForWrite  = 6
    }

  }
