/*
 * Imports SCADA values as initial settings into the active scenario's alternatives, using the
 * defaults set at construction.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.SCADA.Domain.Application;
using Syrofen.SCADA.Domain.Application.Import;
using Syrofen.SCADA.Forms.Library;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;

namespace Syrofen.SCADA.Forms.Manager.Import
{
   public class InitialSettingsImportElement : ImportElementBase
    {
      #region Constructors

      public InitialSettingsImportElement(IDomainProject domainProject, IApplicationDescription applicationDescription)
         : base(domainProject, applicationDescription)
      {
         InitializeDefaults();
      }
      #endregion



      #region Methods

      public override SCADAImporter NewInitializedSCADAImporter()
      {
          // Reading ScadaAdapter here resolves and caches the adapter if no earlier access has
          // done so.
          return new InitialSettingsSCADAImporter(DomainDataSet, ScadaAdapter, null);
      }

      public override ImportStatistics DoImport(SCADAImporter scadaImporter, IApplicationModel applicationModel)
      {
         //get the properties to import 
         int scenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
         IScenario activeScenario = DomainDataSet.ScenarioManager.Element(scenarioId) as IScenario;
         int primaryAltId = activeScenario.AlternativeID(21);
         IAlternative primaryAlt = DomainDataSet.AlternativeManager(21).Element(primaryAltId) as IAlternative;

         // The active scenario's alternative of type 21 is the primary target. Type 24 is added as
         // the secondary only for water products; otherwise the target gets null.
         IAlternative secondaryAlt = null;
         if(SCADAFormsLibrary.GetIsWaterProduct(this.ApplicationDescription))
         {
            int secondaryAltId = activeScenario.AlternativeID(24);
            secondaryAlt = DomainDataSet.AlternativeManager(24).Element(secondaryAltId) as IAlternative;
         }

         AlternativeInitialSettingsTarget target = new AlternativeInitialSettingsTarget(primaryAlt, secondaryAlt);
         SCADAImportType importType = SCADAImportType.Historical;
         // Historical is the default and RealtimeImport switches to realtime, while
         // HistoricalDateTime is passed in both cases.
         if (RealtimeImport)
         {
            importType = SCADAImportType.Realtime;
         }

         // The selection-set flag and label pass straight through, so the label is whatever
         // UpdateSelectionSetLabelLabel or a caller last set.
         ImportStatistics importStatistics = scadaImporter.DoSCADAImport(importType, HistoricalDateTime, null, IgnoreInactiveElements, target, scenarioId,CreateSelectionSet, SelectionSetLabel);
         
         return importStatistics;

      }

      #endregion
   }
}
