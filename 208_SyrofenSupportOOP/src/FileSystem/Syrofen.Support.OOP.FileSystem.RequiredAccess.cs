/*
 * Names the kind of file access needed: Read is zero, Write is one.
 */
namespace Syrofen.Support.OOP.FileSystem
  {
  using Syrofen;
  using Syrofen.Support;
  using Syrofen.Support.Support;
  using Syrofen.Support.OOP;
  using Syrofen.Support.OOP.Support;

  public enum RequiredAccess
    {
    Read  = 0,
    Write  = 1
    }

  }
