 /*
  * Holds the shared settings and the lazy SCADA adapter lookup for an import element, while
  * derived classes supply the importer and run the import. A derived constructor calls
  * InitializeDefaults, which sets the flags, then a default historical time for the active
  * scenario, then the selection-set label built from that time. The ScadaAdapter property resolves
  * the adapter from the data set's numerical engine on first read and keeps it for later reads.
  */
 using System;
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
   public abstract class ImportElementBase
   {
      #region Fields

      private IScadaAdapter m_scadaAdapter;


      #endregion
      #region Constructors

      public ImportElementBase(IDomainProject domainProject, IApplicationDescription applicationDescription)
      {
         DomainProject = domainProject;
         ApplicationDescription = applicationDescription;
      }
      #endregion

      #region Properties

      public bool HistoricalImport { get; set; }
      public DateTime HistoricalDateTime { get; set; }
      public bool RealtimeImport { get; set; }
      public bool IgnoreInactiveElements { get; set; }
      public bool CreateSelectionSet { get; set; }
      public string SelectionSetLabel { get; set; }
      /// <summary>
      /// Read through DomainProject on every access rather than stored, so it follows whatever data
      /// set the project currently holds.
      /// </summary>
      public IDomainDataSet DomainDataSet
      {
         get
         {
            return DomainProject.DomainDataSet;
         }
      }

      public IDomainProject DomainProject { get; private set; }
      /// <summary>
      /// Resolved once on first access and cached in m_scadaAdapter, so later reads return the same
      /// adapter.
      /// </summary>
      protected IScadaAdapter ScadaAdapter 
      {
         get
         {
            if (m_scadaAdapter == null)
            {
               InitializeScadaAdapter();
            }

            return m_scadaAdapter;
         
         }
      }
      protected IApplicationDescription ApplicationDescription { get; set; }
      #endregion
      #region Methods


      public void UpdateSelectionSetLabelLabel(DateTime dateTime)
      {
         // Joins the current culture's short date pattern and long time pattern with a space, so
         // the stamp includes seconds and follows the user's locale.
         string dateTimeStamp = dateTime.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + @" " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
         SelectionSetLabel = Syrofen.Support.Support.TextManager.Current["SelectionSetLabel", dateTimeStamp];
      }


      /// <summary>
      /// HistoricalDateTime must be assigned before the label update, because the label is built
      /// from it.
      /// </summary>
      protected virtual void InitializeDefaults()
      {
         //set properties to defualt values
         HistoricalImport = true;
         RealtimeImport = false;
         IgnoreInactiveElements = false;
         CreateSelectionSet = false;
         
         HistoricalDateTime = SCADAFormsLibrary.GetDefaultHistoricalDateTime(DomainDataSet, ApplicationDescription, DomainDataSet.ScenarioManager.ActiveScenarioID);
         UpdateSelectionSetLabelLabel(HistoricalDateTime);
      }

      private void InitializeScadaAdapter()
      {
         string engineTypeName = DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();
         INumericalEngine currentEngine = DomainDataSet.NumericalEngine(engineTypeName);

         Syrofen.Calculations.Scada.Domain.IScadaDataConnection scadaDataConnection = currentEngine.ResultDataConnection as Syrofen.Calculations.Scada.Domain.IScadaDataConnection;
         // When the main engine's result connection is not a SCADA connection and the engine is
         // composite, the connection of the engine active for the current scenario is used
         // instead.
         if (scadaDataConnection == null && currentEngine is ICompositeNumericalEngine)
         {
            IResultDataConnection rdc = ((ICompositeNumericalEngine)currentEngine).GetActiveNumericalEngine(DomainDataSet.ScenarioManager.ActiveScenarioID).ResultDataConnection;
            scadaDataConnection = rdc as Syrofen.Calculations.Scada.Domain.IScadaDataConnection;
         }
         
         m_scadaAdapter = scadaDataConnection.GetScadaDataReader().ScadaAdapter;
      }

      #endregion

      #region abstract methods

      public abstract SCADAImporter NewInitializedSCADAImporter();
      public abstract ImportStatistics DoImport(SCADAImporter scadaImporter, IApplicationModel applicationModel);

      #endregion
   }
}
