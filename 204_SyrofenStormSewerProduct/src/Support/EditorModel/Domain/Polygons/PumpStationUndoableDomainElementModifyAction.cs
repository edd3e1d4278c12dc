/*
 * Undo action for pump station edits. When a collection value is serialized and it is the pump
 * station table model, the action passes on that model's underlying collection field list manager
 * instead, so the base serializer receives the stored collection. Every other value and data type
 * goes to the base unchanged.
 */
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.EditorModel.Collections;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polygons
{
   public class PumpStationUndoableDomainElementModifyAction : UndoableDomainElementModifyAction
   {
      public PumpStationUndoableDomainElementModifyAction( IDomainElementEditorModel aeditormodel, int aeditid, IModelingElementManager manager, DomainElementEventChannel channel, IDomainProject project )
         : base( aeditormodel, aeditid, manager, channel, project ) { }

      protected override void SerializeValue( BinaryWriter awriter, FieldDataType adatatype, object avalue )
      {
         if ( adatatype == FieldDataType.Collection )
         {
            // Only the table model is unwrapped; other collection values are already in a form the
            // base can write.
            if ( avalue is PumpStationElementManagerTableModel )
            {
               base.SerializeValue( awriter, adatatype, ( (PumpStationElementManagerTableModel)avalue ).CollectionFieldListManager );
            }
            else
            {
               base.SerializeValue( awriter, adatatype, avalue );
            }
         }
         else
         {
            base.SerializeValue( awriter, adatatype, avalue );
         }
      }
   }
}
