/*
 * Exception whose message is the localised text for an engineering library database that could not
 * be opened.
 */
using System;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;

namespace Syrofen.SQLiteConverter.Core
{
  public class EngineeringLibraryMDBException : ApplicationException
  {
    public EngineeringLibraryMDBException()
      : base(TextManager.Current["hsc.error.EngLibMDBCouldNotBeOpen"])
    {}
  }
}
