/*
 * Builds the flex-table manager for the critical summary conduit table. It creates table rows in
 * the shared FlexTableManagerCache and wraps each one in a
 * CriticalSummaryConduitFlexTableManagerElement that carries the same
 * CriticalSummaryElementManager. A brand-new table goes through NewElement, which adds its cache
 * rows, and then InitializeNewElement, which gives it the default column layout. Tables rebuilt
 * from rows already in the cache go through NewElementListManagerElement instead. Column fields
 * are fetched by name from the critical summary manager, so that manager has to be set before
 * elements are built or laid out.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis
{
   #region using

   using System;
   using Syrofen.Domain;
   using Syrofen.Drawing.Domain;
   using Syrofen.Framework.Manager;
   using Syrofen.Support.Library;
   using Syrofen.Support.Support;
   using Syrofen.StormSewerProduct.Support.Tools.Analysis;
   #endregion

   public class CriticalSummaryConduitFlexTableManager: FlexTableManager
   {
      /// <summary>
      /// Passes fixed flags and an all-zero version to the base manager, then stores the critical
      /// summary manager that every element of this manager shares.
      /// </summary>
      public CriticalSummaryConduitFlexTableManager(IDomainDataSet domainDataSet, FlexTableManagerCache flexTableManagerCache, CriticalSummaryElementManager criticalSummaryManager)
         : base(domainDataSet, flexTableManagerCache, false, true, new Version(0, 0, 0, 0))
      {
         CriticalSummaryManager = criticalSummaryManager;
         // The manager is assigned first so that the guard in LoadManager lets this load go
         // through.
         LoadManager();
      }

      protected override void LoadManager()
      {
         // Without a critical summary manager the load is skipped entirely, because elements built
         // during the load need that manager for their columns.
         if (CriticalSummaryManager == null)
         {
            return;
         }

         base.LoadManager();
      }
      protected override IElementListManagerElement NewElement()
      {
         
         // The element row is added before the definition row because the definition row is
         // created from, and refers to, that element row.
         FlexTableManagerCache.FlexTableElementRow FlexTableElementRow = FlexTableManagerCache.FlexTableElement.AddFlexTableElementRow(String.Empty, 2, 0, true);
         FlexTableManagerCache.FlexTableDefinition.AddFlexTableDefinitionRow(FlexTableElementRow, 400, 300, -1, -1, 0, 0, String.Empty);
         return new CriticalSummaryConduitFlexTableManagerElement(DomainDataSet, this, FlexTableElementRow, null, CriticalSummaryManager);
      }

      protected override void InitializeNewElement(int position)
      {
         // Looks up the element NewElement just produced at the given position, so this must run
         // after that element is in the list.
         IElementListManagerElement newElement = ElementAt(position);
         if (newElement is FlexTableManagerElement)
         {
            var criticalSummaryConduitElement = newElement as CriticalSummaryConduitFlexTableManagerElement;
            // Columns appear in the order they are added here; the status color indicator is 5
            // wide and every other column is 15.
            FlexTableColumnDefinitionCollection fields = new FlexTableColumnDefinitionCollection();

            //Status Color
            var field = CriticalSummaryManager.Field("StatusColor");         
            fields.Add(new FlexTableColumnDefinition(field, 5, field.Label));
            
            //Status
            field = CriticalSummaryManager.Field("Status");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            
            field = CriticalSummaryManager.Field("ConduitLabel");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("ConduitElementType");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("UpstreamNodeLabel");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            // scenario label
            field = CriticalSummaryManager.Field("ScenarioLabel");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("CriticalEvent");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("ConduitInvert");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("ConduitRise");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));
               
            field = CriticalSummaryManager.Field("ConduitSoffit");
            // Unlike the other columns, the soffit column takes its heading from the localized
            // text resource rather than from the field's own label.
            fields.Add(new FlexTableColumnDefinition(field, 15, TextManager.Current["CriticalSummary_ConduitSoffit"]));

            field = CriticalSummaryManager.Field("FirstSurchargedStormEvent");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("FirstFloodedStormEvent");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("FlowOverCapacity");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("DischargeVolume");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("MaximumVelocity");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("Flow");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("ConduitFreeboardStart");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("ElevationGroundStart");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("InvertStop");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("SoffitStop");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("ConduitFreeboardStop");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("ElevationGroundStop");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("HydraulicGradeIn");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            field = CriticalSummaryManager.Field("HydraulicGradeOut");
            fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));

            // Stores the whole layout on the element at once, after every column has been added.
            criticalSummaryConduitElement.SetSelectedFields(fields);
         }
      }

      protected override ElementListManagerElementBase NewElementListManagerElement(FlexTableManagerCache.FlexTableElementRow row)
      {
         ElementListManagerElementBase element = new CriticalSummaryConduitFlexTableManagerElement(DomainDataSet, this, row, null, CriticalSummaryManager);
         (element as FlexTableManagerElement).SetTableType(row.GetFlexTableDefinitionRows()[0].DomainElementTypeID);

         return element;
      }

      /// <summary>
      /// Set once in the constructor and handed to every element this manager creates.
      /// </summary>
      private CriticalSummaryElementManager CriticalSummaryManager { get; set; }
   }
}
