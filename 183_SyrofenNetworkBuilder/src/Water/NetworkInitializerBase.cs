/*
 * Declares two enums, SurgeTankType and TransientBehavior, whose members take implicit values
 * counted from zero.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Network;

namespace Syrofen.NetworkBuilder.Water
{
  public enum SurgeTankType
  {
    Simple, // = 0
    /// <summary>
    /// Differential takes the implicit value 1.
    /// </summary>
    Differential
  };

  public enum TransientBehavior
  {
    Head, // = 0
    Flow, // = 1
    Predefined // = 2
  }
}
