/*
 * Three logger setup states: not attempted, failed, or succeeded.
 */
namespace Syrofen.Support.OOP.Logging
  {
  internal enum LoggerInitializationStatus
    {
    Uninitialized,
    FailedToInitialize,
    Initialized
    }
  }
