using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Domain.Application.Import;
using Syrofen.SCADA.Forms.EditorModel.Import;
using Syrofen.SCADA.Forms.Manager.Import;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Forms.Application.Import
{
	public class InitialSettingsImportFormModel : ImportFormModelBase
	{
		public InitialSettingsImportFormModel(string name, IApplicationModel applicationModel) : base(name, applicationModel) {}

		/// <summary>
		/// Override this method to specify how to initialize the <see cref="SCADAImporter"/> class for your specific
		/// import operation.
		/// </summary>
		public override void InitializeSCADAImporter()
		{
			// Builds the importer from the shared import element. The base DoImport clears it
			// afterwards, so call this again before each import.
			Importer = this.ImportElement.NewInitializedSCADAImporter();
		}

		protected override ImportEditorModelBase NewImportEditorModel()
		{
			// The editor model edits the same element instance that DoImport runs.
			return new InitialSettingsImportEditorModel("InitialSettingsImportEditorModel", this.InitialSettingsImportElement);
		}

		protected override ImportElementBase NewImportElement()
		{
			// An explicit cast, so a project that is not an IDomainProject throws here.
			return new InitialSettingsImportElement((IDomainProject)this.AssociatedProject, this.ApplicationDescription);
		}

		/// <summary>
		/// This function will execute after import is complete.  This allows the implementing class to perform
		/// any custom actions such as updating ReferenceManager and posting events to the ModelingElementEventChannel.
		/// </summary>
		protected override void AfterImport(ImportElementBase importElement, ImportStatistics importStatistics)
		{
			IDictionary<int, HmIDCollection> modifiedElements = importStatistics.GetModifiedElements();

			IEnumerator<KeyValuePair<int, HmIDCollection>> enumerator = modifiedElements.GetEnumerator();
			// One modified notification per dictionary entry. The removed-ID argument is always an
			// empty collection.
			while (enumerator.MoveNext())
			{
				DomainApplicationModel.DomainElementEventChannel.NotifyElementsModified(enumerator.Current.Key, enumerator.Current.Value, new HmIDCollection(), DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
			}

			// The new selection set goes out on the modeling channel, and only when the import
			// created one.
			if (importStatistics.SelectionSetCreated)
			{
				DomainApplicationModel.ModelingElementEventChannel.NotifyElementsAdded((int)ModelingElementType.SelectionSet, new HmIDCollection(new int[] {importStatistics.SelectionSetId}), DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
			}
		}

		#region Properties

		/// <summary>
		/// Gets the <see cref="InitialSettingsImportEditorModel"/> instance that is encapsulated within this class.
		/// </summary>
		public InitialSettingsImportEditorModel InitialSettingsImportEditorModel
		{
			// Null if NewImportEditorModel is overridden to return another type.
			get { return this.ImportEditorModel as InitialSettingsImportEditorModel; }
		}

		/// <summary>
		/// Gets the <see cref="InitialSettingsImportElement"/> instance that is encapsulated within this class.
		/// </summary>
		public InitialSettingsImportElement InitialSettingsImportElement
		{
			get { return this.ImportElement as InitialSettingsImportElement; }
		}

		/// <summary>
		/// Gets the help Id of the help topic for this import wizard.
		/// </summary>
		public override string HelpId
		{
			get
			{
                // Water products and all other products use different help topics.
                if (Library.SCADAFormsLibrary.GetIsWaterProduct(this.ApplicationDescription))
                    return "80022";
                return "80021";
			}
		}

		#endregion
	}
}
