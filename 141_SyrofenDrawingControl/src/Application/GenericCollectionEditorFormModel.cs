/*
 * Hosts a generic editor for one collection field of a domain element and adds reporting and
 * graphing on top of it. Each constructor passes its arguments to the base class and stores the
 * help id locally; HelpId returns it and SetHelpId replaces it. OpenReport builds a one-section
 * report from the collection's data, applying the given sort and filter first, and shows it
 * through a report model. OpenGraph can sort the data for graphing first, then opens a graph
 * viewer whose model comes from the application's report form model factory.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.User;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Drawing.Control.EditorModel.Domain;

namespace Syrofen.Drawing.Control.Application
{
	public class GenericCollectionEditorFormModel : GenericCollectionEditorFormModelBase
	{
		public GenericCollectionEditorFormModel(string name, IElementEditorModel elementmodel, CollectionDomainFieldDefinition collectionfielddefinition, string helpid, CollectionDomainFieldDefinition acfdReporting)
			: base(name, elementmodel, collectionfielddefinition, helpid, acfdReporting)
		{
			m_stringHelpId = helpid;
		}

		public GenericCollectionEditorFormModel(string name, IElementEditorModel elementmodel, CollectionDomainFieldDefinition collectionfielddefinition, string helpid, int elementID, int elementTypeID, CollectionDomainFieldDefinition acfdreporting) : 					base(name,elementmodel, collectionfielddefinition, helpid, elementID,elementTypeID, acfdreporting)
		{
			m_stringHelpId = helpid;

		}

		/// <summary>
		/// Chains with an empty string, so HelpId returns an empty string rather than null until
		/// SetHelpId is called.
		/// </summary>
		public GenericCollectionEditorFormModel(string name, IElementEditorModel elementmodel, CollectionDomainFieldDefinition collectionfielddefinition, CollectionDomainFieldDefinition acfdreporting) : 					this(name,elementmodel, collectionfielddefinition,"", acfdreporting)
		{

		}


		public GenericCollectionEditorFormModel(string name, IElementEditorModel elementmodel, string helpid) : base(name,elementmodel, helpid)
		{
			m_stringHelpId = helpid;
		}


		public GenericCollectionEditorFormModel(string name, IElementEditorModel elementmodel): this (name, elementmodel, "")
		{

		}

		public GenericCollectionEditorFormModel(string name, IElementEditorModel elementmodel, int elementID, int elementTypeID): this (name,elementmodel ,"")
		{

		}
		private GenericGraphViewerFormModel m_graphviewermodel = null;
		string m_stringHelpId;

		public void SetHelpId(string helpId)
		{
			m_stringHelpId = helpId;
		}

		public override void OpenReport(object aobjectParent, TableEditorSortContext[] sortContexts, TableEditorFilterContext[] filterContexts)
		{
			IReportGenerator reportgenerator;

			// The generator is named after the collection field and takes this form's Label,
			// together with the editor's current position.
			reportgenerator = new XtraReportGenerator(this.CollectionFieldDefinition.Name, Label, 0, CollectionFieldDefinition.EditorModel.Position);
			ITableReportSection table = null;

			switch (CollectionFieldDefinition.CollectionType)
			{
				// Every collection type except Enumerated takes this path and reads the field's
				// value as a table editor model.
				default:
					Syrofen.Framework.Adapting.ITableEditorModel model = (Syrofen.Framework.Adapting.ITableEditorModel)CollectionFieldDefinition.Value;
					// Sort and filter are applied to the model before the section is built, so the
					// report follows them; a model that cannot be selected is reported in its
					// existing order.
					if (model is ISelectableTableEditorModel)
					{
						ISelectableTableEditorModel selectablecollectioneditormodel = (ISelectableTableEditorModel)model;
						selectablecollectioneditormodel.SortContext = sortContexts;
						selectablecollectioneditormodel.FilterContext = filterContexts;
						selectablecollectioneditormodel.ApplySortFilter();
					}
					table = new XtraReportCollectionSection(CollectionFieldDefinition.Name, CollectionFieldDefinition.Label, reportgenerator, model);

					break;
				case CollectionType.Enumerated:
					// Enumerated collections are reported from the field definition itself, not
					// from a table model.
					table = new XtraReportEnumeratedCollectionSection(CollectionFieldDefinition.Name, CollectionFieldDefinition.Label, reportgenerator, CollectionFieldDefinition);
					break;
			}

			// Column widths are counted in characters only when a string-measuring delegate is
			// available.
			table.UseColumnWidthInCharacters = MeasureStringDelegate != null;
			table.UsePosition = true;
			reportgenerator.ReportSections.Add(table);

			ReportGeneratorCollection reportCollection = new ReportGeneratorCollection ();
			reportCollection.Add (reportgenerator);

			using (XtraGenericReportModel reportmodel = new XtraGenericReportModel(this.DomainApplicationModel.ProjectManager.CurrentProject, reportCollection))
			{
				EyeCandyProgressForm progressForm = new EyeCandyProgressForm (reportmodel, DomainApplicationModel.UserInterface.OwnerWindow); 

				try 
				{

					// The delegate is copied to the report model only when the model has none and
					// this form's delegate has the MeasureStringDelegate type.
					if (reportmodel.MeasureStringDelegate == null && MeasureStringDelegate != null && MeasureStringDelegate is MeasureStringDelegate)
						reportmodel.MeasureStringDelegate = (MeasureStringDelegate)MeasureStringDelegate;

					// The report opens only if RunReport returns true.
					if (reportmodel.RunReport())
						reportmodel.OpenReport();
				}
				finally
				{
					// The finally block closes every form the form manager tracks, whether the
					// report ran, returned false or threw.
					Syrofen.Framework.Windows.Forms.Forms.FormManager.Current.CloseAll();
				}
			}
		}

		public override void OpenReport (object aobjectParent)
		{
			OpenReport (aobjectParent, new TableEditorSortContext[0], new TableEditorFilterContext[0]);
		}

		public override void OpenGraph(object aobjectParent, CollectionDomainFieldDefinition acfd)
		{
			OpenGraph(aobjectParent, acfd, true);
		}

		public override void OpenGraph(object aobjectOwner, CollectionDomainFieldDefinition acfd, bool aboolSort)
		{
			// Sorting happens only when it is requested, the element editor is graphical, and the
			// collection value at the field editor's current position supports sorting.
			if (aboolSort == true)
			{
				if (this.ElementEditorModel is GraphicalDomainElementEditorModelBase && ((SelectableCollectionElementTableEditorModelBase)acfd.GetValueAt(acfd.EditorModel.Position)).SupportsSorting)
				{
					((GraphicalDomainElementEditorModelBase)this.ElementEditorModel).SortForGraphing(acfd.Name, acfd);
				}
			}
			// The viewer is built from this form's own collection field; acfd only decides what
			// gets sorted.
			GenericGraphViewerForm genericGraph = new GenericGraphViewerForm((GenericGraphViewerFormModel)NewGenericGraphViewerFormModel(this.CollectionFieldDefinition));
			FormLibrary.Show(genericGraph, this.ApplicationModel.UserInterface.OwnerWindow);
		}

		public override SyrofenFormModel NewCollectionDetailedReportFormModelElementInfo()
		{
			
			// Both titles are filled in from localized templates using the element's type name,
			// label and id. The id is formatted with the invariant culture, so it reads the same
			// in every locale.
			return (DomainApplicationModel as DomainApplicationModel).ReportFormModelFactory.NewCollectionDetailedReportFormModel(CollectionFieldDefinition, ElementEditorModel.Position, TextManager.Current["CollectionPrintPreviewTitle", TextManager.Current["PrintPreview"], DomainElementTypeName, DomainElementLabel, DomainElementId.ToString(System.Globalization.CultureInfo.InvariantCulture)],TextManager.Current["CollectionReportTitle", CollectionFieldDefinition.FormLabel, this.DomainElementLabel,this.DomainElementId.ToString(System.Globalization.CultureInfo.InvariantCulture)]);
		}

		public override SyrofenFormModel NewCollectionDetailedReportFormModel()
		{
			return (DomainApplicationModel as DomainApplicationModel).ReportFormModelFactory.NewCollectionDetailedReportFormModel(CollectionFieldDefinition, ElementEditorModel.Position);
		}

		public override SyrofenFormModel NewGenericGraphViewerFormModel(CollectionDomainFieldDefinition afielddefinition)
		{
			return NewGenericGraphViewerFormModel(afielddefinition.Label,afielddefinition);
		}

		public override GenericGraphViewerFormModel NewGenericGraphViewerFormModel(string label, CollectionDomainFieldDefinition afielddefinition)
		{
			GenericGraphViewerFormModel model = null;
			
			// Returns null when no field definition is given; otherwise the factory builds the
			// model from the collection table at the field editor's current position.
			if (model == null && afielddefinition != null)	
				model = (GenericGraphViewerFormModel)(DomainApplicationModel as DomainApplicationModel).ReportFormModelFactory.NewCollectionGravphViewerFormModel(label, (CollectionElementTableEditorModelBase)afielddefinition.GetValueAt(afielddefinition.EditorModel.Position));
			
			return model;
		}
		

		public override SyrofenFormModel GenericGraphViewerFormModel
		{
			get
			{
				// The model is built once and cached; while CollectionFieldDefinition is null the
				// property returns null and tries again on the next access.
				if (m_graphviewermodel == null && this.CollectionFieldDefinition != null)
					m_graphviewermodel = new GenericGraphViewerFormModel("GenericGraphViewerFormModel", CollectionFieldDefinition.Label, (CollectionElementTableEditorModelBase)CollectionFieldDefinition.GetValueAt(CollectionFieldDefinition.EditorModel.Position));
				return m_graphviewermodel;
			}
		}

		public override string HelpId
		{
			get
			{
				return m_stringHelpId;
			}
		}

		public override string Label
		{
			get
			{
				// An empty type name or a type name of "#" gives the dash form: a field label
				// Readings and an element label J-1 give "Readings - J-1". Any other type name
				// adds a localized suffix built from the element label and the type name.
				if (String.IsNullOrEmpty(DomainElementTypeName) || DomainElementTypeName.Equals("#"))
					return String.Format("{0} - {1}", CollectionFieldDefinition.Label, DomainElementLabel);
				else
					return CollectionFieldDefinition.Label + TextManager.Current["hfwfst.GenericCollectionEditorFormDomainElementTypeNameLabelID", DomainElementLabel, DomainElementTypeName];
			}
		}
	}
}
