/*
 * Base form model for an import wizard. Subclasses supply the editor model, the import element and
 * the importer setup, while this class runs the import and builds the result text.
 * InitializeSCADAImporter must set Importer before DoImport is called. DoImport hands Importer to
 * the lazily created import element and lets the subclass react through AfterImport. It then
 * clears Importer and resets the feature context whether or not the import threw, so every import
 * needs a fresh initialization.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.SCADA.Domain.Application.Import;
using Syrofen.SCADA.Forms.EditorModel.Import;
using Syrofen.SCADA.Forms.Manager.Import;

namespace Syrofen.SCADA.Forms.Application.Import
{
	public abstract class ImportFormModelBase : SyrofenFormModel
	{
		private ImportEditorModelBase m_importEditorModel;
		private ImportElementBase m_importElement;

		/// <summary>
		/// Override this method to specify how to initialize the <see cref="SCADAImporter"/> class for your specific
		/// import operation.
		/// </summary>
		public abstract void InitializeSCADAImporter();

		protected abstract ImportEditorModelBase NewImportEditorModel();

		protected abstract ImportElementBase NewImportElement();

		/// <summary>
		/// This function will execute after import is complete.  This allows the implementing class to perform
		/// any custom actions such as updating ReferenceManager and posting events to the ModelingElementEventChannel.
		/// </summary>
		protected abstract void AfterImport(ImportElementBase importElement, ImportStatistics importStatistics);

		public ImportFormModelBase(string name, IApplicationModel applicationModel) : base(name, applicationModel) {}


		public override void Dispose()
		{
			if (m_importEditorModel != null)
			{
				m_importEditorModel.Dispose();
				m_importEditorModel = null;
			}
			base.Dispose ();
		}

		public string DoImport(out bool warning)
		{
			warning = false;

			if (Importer == null)
			{
				throw new Exception("Call InitializeSCADAImporter before calling DoImport()");
			}

			// The context is set before the try so that the finally block always resets it, even
			// when feature tracking or the import throws.
			ContextManager.Context = FeatureTrackingGUIDs.ScadaInitialSettingsImport;
			try
			{
				// The data source is feature-tracked only when the import element is an initial
				// settings import.
				if (ImportElement is InitialSettingsImportElement)
				{
					Library.SCADAFormsLibrary.FeatureTrackSCADADatasource(ApplicationModel.LicensedFeatureSet, DomainDataSet);
				}

				ImportStatistics importStatistics = ImportElement.DoImport(Importer, ApplicationModel);

				AfterImport(ImportElement, importStatistics);

				
				// TotalMinutes is rounded by the "0" format while Seconds is the remainder. For
				// example, 90 seconds gives TotalMinutes 1.5, which prints as "2", together with
				// "30" seconds.
				string resultsPart1 = TextManager.Current["SCADAImportStatistics_ElapsedTime", new string[] {importStatistics.ElapsedTime.TotalMinutes.ToString("0"), importStatistics.ElapsedTime.Seconds.ToString()}];
 

				string resultsPart2 = TextManager.Current["SCADAImportStatistics_Part1", 
					new string[] {importStatistics.TotalProcessed.ToString(), importStatistics.Imported.Count.ToString(),
									importStatistics.InvalidContext.Count.ToString(), importStatistics.InvalidData.Count.ToString(), importStatistics.BadQualityData.Count.ToString()}];  

				// The elapsed-time text is passed as the last argument here, so it appears only in
				// the second line of the message.
				string resultsPart3 = TextManager.Current["SCADAImportStatistics_Part2", 
					new string[] {importStatistics.InvalidSignal.Count.ToString(),
									importStatistics.InactiveElement.Count.ToString(), importStatistics.InvalidTargetElement.Count.ToString(),
									importStatistics.InactiveTargetElement.Count.ToString(), resultsPart1}]; 
					
				string message = resultsPart2 + Environment.NewLine + resultsPart3;
				// Warning stays false if an exception escapes, because this assignment is then
				// never reached.
				warning = importStatistics.HasNonZeroInvalidCount;

				return message;
			}
			finally
			{
				// After this, ImportProgress returns null, and DoImport throws until
				// InitializeSCADAImporter runs again.
				Importer = null;
				ContextManager.ResetContext();
			}
		}

		#region Properties

		public IProcessInProgress ImportProgress
		{
			get { return Importer; }
		}

		protected ImportEditorModelBase ImportEditorModel
		{
			get
			{
				if(m_importEditorModel == null)
				{
					m_importEditorModel = NewImportEditorModel();
				}
				return m_importEditorModel;
			}
		}

		protected ImportElementBase ImportElement
		{
			get
			{
				
				// The element is created on first access, and the same instance is then shared by
				// Importer setup, DomainDataSet and DoImport.
				if (m_importElement == null) 
				{
					m_importElement = NewImportElement();
				}
				return m_importElement;
			}
		}

		protected IDomainDataSet DomainDataSet
		{
			get { return ImportElement.DomainDataSet; }
		}

		protected SCADAImporter Importer
		{
			get; set;
		}

		#endregion
	}
}
