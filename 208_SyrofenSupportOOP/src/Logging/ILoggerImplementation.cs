/*
 * Contract for a logging back end that takes messages and exceptions, each with a caller-supplied
 * time stamp, and can be closed.
 */
using System;

namespace Syrofen.Support.OOP.Logging
  {
  public interface ILoggerImplementation
    {
    void WriteMessage(DateTime timeStamp, OutputLevel outputLevel, string message);
    void WriteMessage(DateTime timeStamp, OutputLevel outputLevel, string message, WriteMessagePreference writeMessagePreference);
    void WriteException(DateTime timeStamp, Exception e, bool includeCallStack);
    void Close();
    }
  }
