/*
 * Specializes the flex table manager so that the tables it loads or creates are built as
 * GISIDFlexTableManagerElement objects, which know how to supply the element-type field. Folder
 * rows still become ordinary FlexTableManagerFolder objects. Both overrides pass the manager's
 * DomainDataSet and IsEditable through to the new element.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Support.Tools.GIS
{
   public class GISIDFlexTableManager : FlexTableManager
   {
      #region constructor

      public GISIDFlexTableManager(
          IDomainDataSet domainDataSet,
          FlexTableManagerCache flexTableManagerCache,
         bool isPredefined,
         bool isEditable,
          Version versionLastModified)
          : base(domainDataSet, flexTableManagerCache, isPredefined, isEditable, versionLastModified)
      {
      }

      #endregion

      #region Override Methods

      protected override ElementListManagerElementBase NewElementListManagerElement(FlexTableManagerCache.FlexTableElementRow row)
      {
         ElementListManagerElementBase newElement;
         if (row.ElementType == (int)FlexTableElementType.Folder)
         {
            newElement = new FlexTableManagerFolder(this, row, DomainDataSet, IsEditable);
         }
         else
         {
            // A non-folder row is built with no parent element and then given its table type from
            // its first definition row, so every table row needs at least one definition row.
            newElement = new GISIDFlexTableManagerElement(DomainDataSet, this, row, null, IsEditable);

            ((GISIDFlexTableManagerElement)newElement).SetTableType(row.GetFlexTableDefinitionRows()[0].DomainElementTypeID);
         }

         return newElement;
      }

      protected override IElementListManagerElement NewElement()
      {
         // A new table first gets an element row with an empty name, then one definition row with
         // fixed default values. Both rows go into the shared cache before the element is built to
         // wrap them.
         FlexTableManagerCache.FlexTableElementRow flexTableElementRow = FlexTableManagerCache.FlexTableElement.AddFlexTableElementRow(string.Empty, (int)FlexTableElementType.FlexTable, 0, true);
         FlexTableManagerCache.FlexTableDefinition.AddFlexTableDefinitionRow(flexTableElementRow, 400, 300, -1, -1, 0, 0, "");

         return new GISIDFlexTableManagerElement(DomainDataSet, this, flexTableElementRow, null, IsEditable);
      }

      #endregion
   }
}
