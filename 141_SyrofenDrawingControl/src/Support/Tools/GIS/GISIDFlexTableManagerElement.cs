/*
 * A flex table element that builds a GISIDElementTypeField over the domain-element ElementID field
 * when it meets a field row named GISIDElementType. Every other row is resolved by the base class.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Support.Tools.GIS
{
   public class GISIDFlexTableManagerElement : FlexTableManagerElement
   {
      public GISIDFlexTableManagerElement(
         IDomainDataSet domainDataSet,
         IElementListManager manager,
         FlexTableManagerCache.FlexTableElementRow flexTableElementRow,
         IElementListManagerElement parentElement,
         bool isEditable)
         : base(domainDataSet, manager, flexTableElementRow, parentElement, isEditable)
      {
      }

      protected override IField FieldFor(FlexTableManagerCache.TableFieldRow fieldRow)
      {
         // The name must match GISIDElementTypeField.Name exactly; any other spelling falls
         // through to the base lookup.
         if (fieldRow.Name == "GISIDElementType")
            return new GISIDElementTypeField(DomainDataSet, DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.DomainElement, 0));
         else
            return base.FieldFor(fieldRow);
      }        
   }
}
