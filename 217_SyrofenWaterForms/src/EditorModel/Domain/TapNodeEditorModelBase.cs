/*
 * Abstract editor model for tap-node domain elements that adds one choice field linking the
 * element to another element through HMITopologyReferenceNodeLinkID in HMIDataSetTopology.
 * InitializeFieldDefinitions registers that field with GetAssociationCandidateList as its choices
 * source and SelectAssociatedElement as an extra edit command. The candidate list holds only the
 * current association, so the choice shows the linked element or a "none" entry. EditZones opens
 * the zone editor as a dialog.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Water.Forms.Forms.Components;
using Syrofen.Drawing.Domain;
using Syrofen.Water.Forms.EditorModel.Domain;

namespace Syrofen.Water.Forms.EditorModel.Domain
{
	[TypeConverter(typeof (ElementEditorModelTypeConverter))]
	[DefaultProperty("Label")]
	public abstract class TapNodeEditorModelBase : WaterElementEditorModelBase
	{
		/// <summary>
		/// Passes every service straight to the base along with the fixed "TapNode" name and 26.
		/// </summary>
		public TapNodeEditorModelBase(IModelingElementManager amanager, NumericPresentationManager anpm,
									  DomainElementEventChannel aeventChannelDomain, UndoManager aundoManager,
									  IDomainProject aprojectDomain,
									  IApplicationModel aapplicationmodel, IGraphicalParentFormUIModel parentFormUIModel)
			:
				base("TapNode", 26, amanager, anpm, aeventChannelDomain, aundoManager, aprojectDomain, aapplicationmodel,
					 parentFormUIModel)
		{
		}


		protected override void InitializeFieldDefinitions()
		{
			// Base fields are added first, so the association field is appended after them.
			base.InitializeFieldDefinitions();

			IEditField associationFieldHMI =
				EditableDomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");

			associationFieldHMI.Label = "Demand_AssociatedElement";

			// The casts below reach this definition as FieldDefinitions[Count - 1], so nothing may
			// be added between this Add and them. Its DBNull default matches the value of the
			// "none" candidate.
			FieldDefinitions.Add(new ChoiceDomainFieldDefinition
				(this, associationFieldHMI, associationFieldHMI.Name, DBNull.Value));
			((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(
				TextManager.Current["SelectAssociatedElement"], new SimpleCommand(SelectAssociatedElement)));

			((ChoiceDomainFieldDefinition) FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

			((ChoiceDomainFieldDefinition) FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";

			((ChoiceDomainFieldDefinition) FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate =
				GetAssociationCandidateList;
		}


		/// <summary>
		/// Bound to the association field's extra edit command. It does nothing here and is
		/// virtual, so subclasses can supply the selection.
		/// </summary>
		protected virtual void SelectAssociatedElement()
		{
		}

		private IList GetAssociationCandidateList(IFieldDefinition fd, int id)
		{
			// Capacity 1 because the list never holds more than one entry.
			IList candidateList = new ArrayList(1);

			IField associationField = DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");

			// DBNull and null both count as no association.
			if ((associationField.GetValue(id) == DBNull.Value) || (associationField.GetValue(id) == null))
			{
				candidateList.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], DBNull.Value,
														DictionaryEntryExStringType.Key));
				return candidateList;
			}
			// The element type is read from the linked element's id, and the label field and manager
			// wrapper below are built for that type.
			int fromNodeTypeID = Manager.DomainDataSet.DomainElementTypeID((int) associationField.GetValue(id));

			IField fromElementLabelField = Manager.DomainDataSet.FieldManager.ModelingElementField("Label",
																								   ModelingElementType.
																									   DomainElement,
																								   fromNodeTypeID);

			ModelingElementManagerWrapper emw = new ModelingElementManagerWrapper(
				Manager.DomainDataSet.DomainElementManager(fromNodeTypeID),
				true, null, Project.Options.ElementIdentifierFormat);

			// Key holds the display text and Value holds the id, matching ChoiceDisplayMember
			// "Key" and ChoiceValueMember "Value". For a linked id of 42, the value is 42 and the
			// key is emw's display label built from id 42 and that element's Label.
			candidateList.Add(
				new DictionaryEntryEx(
					emw.DisplayLabel((int) associationField.GetValue(id),
									 (string) fromElementLabelField.GetValue((int) associationField.GetValue(id))),
					(int) associationField.GetValue(id),
					DictionaryEntryExStringType.Key));
			return candidateList;
		}

		private void EditZones()
		{
			SyrofenFormModel fm = new ZoneEditorFormModel(Project.ProjectManager.ApplicationModel);

			ZoneEditorForm peem = new ZoneEditorForm(fm);

			// Shows the zone editor over the application's owner window.
			FormLibrary.ShowDialog(peem, ApplicationModel.UserInterface.OwnerWindow, true);
		}
	}
}
