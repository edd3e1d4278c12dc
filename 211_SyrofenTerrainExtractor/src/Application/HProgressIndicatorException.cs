/*
 * Signals failures opening, updating or closing the progress window.
 */
using System;

namespace Syrofen.TerrainExtractor.Application
{
  public class HProgressIndicatorException : ApplicationException
  {
    public HProgressIndicatorException(string message) : base(message)
    {
    }
  }
}
