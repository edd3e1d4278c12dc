#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using System.Collections.Generic;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.StormSewer.Support.EditorModel.Collections
{
   /// <summary>
   /// Event channel for collection rows, made of an ElementsChanged event and four notify calls for
   /// rows added, modified, removed and restored. Each call names an element type id, an element
   /// id, the affected row positions as an HmIDCollection, and the project. Only the modify call
   /// also takes a list of changed attribute names.
   /// </summary>
   public interface ICollectionEventChannel
   {
      event DomainElementsChangeHandler ElementsChanged;

      void NotifyRowsAdded(int elementTypeID, int elementID, HmIDCollection positions, IDomainProject project);

      void NotifyRowsModified(int elementTypeID, int elementID, HmIDCollection positions, IList<string> attributes, IDomainProject project);

      void NotifyRowsRemoved(int elementTypeID, int elementID, HmIDCollection positions, IDomainProject project);

      void NotifyRowsRestored(int elementTypeID, int elementID, HmIDCollection positions, IDomainProject project);
   }
}
