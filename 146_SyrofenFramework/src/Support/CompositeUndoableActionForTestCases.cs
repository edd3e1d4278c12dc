/*
 * Subclass of CompositeUndoableAction that adds no behaviour; its two constructors pass the label,
 * and optionally the batch event channel, straight to the base.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.Support
{
   public class CompositeUndoableActionForTestCases:CompositeUndoableAction
   {
      public CompositeUndoableActionForTestCases(string label):base(label)
      {
      }

      public CompositeUndoableActionForTestCases(string label, CompositeDomainElementEventChannel batchEventChannel):base(label,batchEventChannel)
      {
      }
   }
}
