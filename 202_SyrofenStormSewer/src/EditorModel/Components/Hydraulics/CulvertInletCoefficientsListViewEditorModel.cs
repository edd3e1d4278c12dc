/*
 * Sets up the list-view editor for culvert inlet coefficient support elements. The fields it adds
 * are ID, label, notes, an inlet description with reference commands, a barrel shape shown as a
 * choice list, and a set of coefficient and chart fields. The grid has two columns, label and
 * barrel shape. New elements get labels based on a localized coefficient prefix.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Library;
using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.Components;
using Syrofen.Drawing.Control.EditorModel.Domain;

namespace Syrofen.StormSewer.EditorModel.Components.Hydraulics 
{
	public class CulvertInletCoefficientsListViewEditorModel : GraphicalSupportElementEditorModelBase
	{
		#region Constructors
		
		public CulvertInletCoefficientsListViewEditorModel(IModelingElementManager manager, NumericPresentationManager npm, Syrofen.Framework.Support.SupportElementEventChannel channel, Syrofen.Framework.Support.UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
			:base("CulvertInletCoefficients",180, manager, npm, channel, undomanager, aapplicationmodel, project) {

		}
		
		#endregion
		
		#region FilteredFieldDefinitions
		
		/// <summary>
		/// The report starts from the base list and drops the BarrelShape2 choice definition, so
		/// that copy of barrel shape does not appear in reports.
		/// </summary>
		public override IList ReportFieldDefinitions() 
		{
			IList reportFieldDefinitions = base.ReportFieldDefinitions();
			reportFieldDefinitions.Remove(FieldDefinitionNamed("BarrelShape2"));
			return reportFieldDefinitions;
		}
		
		#endregion

		#region FieldDefinitions
		
		protected override void InitializeFieldDefinitions()
		{
			IField directField = null;
			
			// 	ID Field
			directField = ModelingElementField("ElementID");
			FieldDefinitions.Add(NewIDFieldDefinition(this));

			//	Label field
			directField = ModelingElementField("Label");
			FieldDefinitions.Add(NewLabelFieldDefinition(this));

			//	Notes field
			directField = ModelingElementField("Notes");
			FieldDefinitions.Add(NewNotesFieldDefinition(this));

			//	Inlet Description
			directField = SupportElementField("CulvertInletCoefficients_InletDescription");
			// The reference commands receive a delegate that reads ElementId when they run, so
			// they act on whichever element is current at that point.
			FieldDefinitions.Add(GenericFieldDefinitionFactory.NewDomainFieldDefinition(this, NumericPresentationManager, Project, directField as IDomainField, GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(directField, base.ApplicationModel, delegate {
				return base.ElementId;
            }, this)));

			//	Barrel Shape
			directField = SupportElementField("BarrelShape");
			// The choice definition is registered as the field name plus "2". This lets it sit
			// alongside the generic definition added under the plain name just below. The grid
			// column and the report filter both look for this "2" name.
			FieldDefinitions.Add(new EnumeratedChoiceDomainFieldDefinition(this, directField, directField.Name + "2", ((IEditField)directField).DefaultValue, typeof(BarrelShape), "barrelshape"));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetBarrelShapes);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

			FieldDefinitions.Add(GenericFieldDefinitionFactory.NewDomainFieldDefinition(this, NumericPresentationManager, Project, directField));

			AddSupportField("CulvertInletChart");
			AddSupportField("CulvertNomographType");
			AddSupportField("InletEquationForm");
			AddSupportField("CulvertInletCoefficients_CulvertK");
			AddSupportField("CulvertInletCoefficients_CulvertC");
			AddSupportField("CulvertInletCoefficients_CulvertM");
			AddSupportField("CulvertInletCoefficients_CulvertY");
			AddSupportField("CulvertInletCoefficients_CulvertKe");
			AddSupportField("CulvertInletCoefficients_CulvertKr");
			AddSupportField("CulvertInletCoefficients_CulvertSlopeCorrection");
			AddSupportField("CulvertInletCoefficients_SwmmCulvertCode");
		}

		/// <summary>
		/// Adds a generic domain definition for the named support-element field, with no category
		/// or extra commands.
		/// </summary>
		private void AddSupportField(string fieldLabel) {
			IField directField = SupportElementField(fieldLabel);
			FieldDefinitions.Add(GenericFieldDefinitionFactory.NewDomainFieldDefinition(this, NumericPresentationManager, Project, directField));
		}

		#endregion
		
		#region Column Definitions
		
		protected override void InitializeColumnDefinitions() {
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
			// Column widths are 15 for both columns. The barrel shape column uses the choice
			// definition, not the generic one.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("BarrelShape2"), 15));
		}

		#endregion
		
		#region Label/Name Clash
		
		protected override string NextElementLabel() {
			// The label is created by UntitledNameLibrary from the localized "coefficientLabel"
			// text and this editor's manager.
			return UntitledNameLibrary.NewElementLabel(TextManager.Current["coefficientLabel"], Manager);
		}

		#endregion

		#region Barrel Shape Choice List Management

		/// <summary>
		/// Starts from the factory choice list for the enumerated attribute and rebuilds every
		/// entry, using the original key's text for both constructor arguments. Because of that,
		/// the chosen entry's Key and Value are the same text.
		/// </summary>
		private IList GetBarrelShapes (IFieldDefinition fd, int id) {
			IList barrelShapesList = ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)((DomainFieldDefinition)fd).GetAttribute());
			
			IList convertedList = new ArrayList();

			foreach(DictionaryEntryEx entry in barrelShapesList) {
				convertedList.Add(new DictionaryEntryEx(entry.Key.ToString(), entry.Key.ToString(), DictionaryEntryExStringType.DisplayString));
			}
			
			return convertedList;
		}

		#endregion
	}
}
