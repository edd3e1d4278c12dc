/*
 * Supplies an exporter with IDs drawn from one domain data set, all scoped to the active scenario:
 * its alternatives, its calculation options for a chosen engine, and the domain elements active in
 * its topology. Each element ID collection is a delayed collection that this class keeps, and
 * Close disposes them all, so Close must run only after the exporter has finished reading them.
 * Element labels are read through a label field fetched once at construction.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Water.DataExchange.Controls
{
   [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
   public class ControlsExporterDataSource : DomainToDomainDataSourceBase
   {
      /// <summary>
      /// Modeling element label field, looked up once in the constructor and shared by
      /// GetElementLabel and LabelField.
      /// </summary>
      private IField m_labelFld;
      /// <summary>
      /// True when the pipe element type defines the AddedForINPConversion field; only then does
      /// DomainElementIDs filter on that field.
      /// </summary>
      private bool m_isMDBImportedFromINP;
      /// <summary>
      /// Every collection handed out by DomainElementIDs, held here until Close disposes it.
      /// </summary>
      private IList m_delayedCollectionsToDispose = new ArrayList();

      public ControlsExporterDataSource(IDomainDataSet domainDataSet) : base(domainDataSet)
      {
         m_isMDBImportedFromINP = DomainDataSet.DomainDataSetType().DomainElementType(
            (int) DomainElementType.IdahoPipeElementManager).FieldTypeExists("AddedForINPConversion");
         m_labelFld =
            DomainDataSet.FieldManager.ModelingElementField("Label", 0, 0);
      }

      /// <summary>
      /// Both this and BaseAlternativeIDs return one ID: the alternative of the given type that the
      /// active scenario uses.
      /// </summary>
      public override HmIDCollection AlternativeIDs(string alternativeType)
      {
         HmIDCollection alternativeIDs = new HmIDCollection();
         alternativeIDs.Add(GetAlternativeID(DomainDataSet.ScenarioManager.ActiveScenarioID, alternativeType));
         return alternativeIDs;
      }
      
      public override HmIDCollection BaseAlternativeIDs(string alternativeType)
      {
         HmIDCollection baseAlternativeIDs = new HmIDCollection();
         baseAlternativeIDs.Add(GetAlternativeID(DomainDataSet.ScenarioManager.ActiveScenarioID, alternativeType));
         return baseAlternativeIDs;
      }


      /// <summary>
      /// Searches the engine types for one whose Id equals subTypeID and returns the active
      /// scenario's calculation options for that engine; with no match the collection comes back
      /// empty.
      /// </summary>
      public override HmIDCollection ModelingElementIDs(ModelingElementType type, int subTypeID)
      {
         HmIDCollection modelingElementIDs = new HmIDCollection();
         NumericalEngineTypeCollection engineTypes = DomainDataSet.DomainDataSetType().NumericalEngineTypes();

         for (int i = 0; i < engineTypes.Count; i++)
         {
            INumericalEngineType numericalEngineType = engineTypes[i];

            if (numericalEngineType.Id == subTypeID)
            {
               modelingElementIDs.Add(GetCalculationOptionsID(DomainDataSet.ScenarioManager.ActiveScenarioID, numericalEngineType.Name));
               break;
            }
         }

         return modelingElementIDs;
      }

      public override HmIDCollection BaseScenarioIDs()
      {
         HmIDCollection baseScenarioIDs = new HmIDCollection();
         baseScenarioIDs.Add(DomainDataSet.ScenarioManager.ActiveScenarioID);
         return baseScenarioIDs;
      }


      public string GetElementLabel(int elementID)
      {
         return (string) LabelField.GetValue(elementID);
      }

      public override HmIDCollection DomainElementIDs(DomainElementType domainElementType)
      {
         // Resolves the topology alternative of the active scenario, so only elements whose
         // HMIActiveTopologyIsActive value in that alternative is true are selected.
         int topologyAltID = GetAlternativeID(DomainDataSet.ScenarioManager.ActiveScenarioID, "HmiActiveTopology");
         IField hmiActiveTopologyField = DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", 
            3, (int) domainElementType, topologyAltID);

         FilterContextCollection filterCtxCol = new FilterContextCollection();
         filterCtxCol.Add(hmiActiveTopologyField, ComparisonOperator.EqualTo, true);

         // Skip any pipes that were added to complete the network for EPANET INPs. HAMMER imports don't have the field at all.
         if (domainElementType == DomainElementType.IdahoPipeElementManager && m_isMDBImportedFromINP)
         {
            filterCtxCol.Add(
               DomainDataSet.FieldManager.DomainElementField("AddedForINPConversion",
               (int) DomainElementType.IdahoPipeElementManager), 
               ComparisonOperator.EqualTo, false);
         }

         IHmIDDelayedCollection elementIDs =
            DomainDataSet.DomainElementManager((int) domainElementType).SelectElementIDs(new SortContextCollection(),
            filterCtxCol);


         // The collection goes to the caller but stays owned here, so Close can dispose it later.
         m_delayedCollectionsToDispose.Add(elementIDs);

         // The cast requires the delayed collection to also be an HmIDCollection; any other result
         // throws InvalidCastException.
         return (HmIDCollection) elementIDs; 
      }

      /// <summary>
      /// Disposes every collection handed out by DomainElementIDs before the base closes, then
      /// clears the list so a second Close disposes nothing twice.
      /// </summary>
      public override void Close()
      {
         foreach (IDisposable toDispose in m_delayedCollectionsToDispose)
         {
            toDispose.Dispose();
         }

         m_delayedCollectionsToDispose.Clear();

         base.Close();
      }



      public IField LabelField 
      {
         get
         {
            return m_labelFld;
         }
      }

      /// <summary>
      /// The exporter reads its map from the target; the source names the same one.
      /// </summary>
      protected override string MapDriverResourceName
      {
         get { return "Syrofen.Water.DataExchange.Controls.Resources.ControlsExporter.MapDriver.xml"; }
      }

      /// <summary>
      /// Throws NotSupportedException, so this source cannot create a new data source.
      /// </summary>
      protected override IDataSource NewDataSource()
      {
         throw new NotSupportedException();
      }
   }
}
