/*
 * Builds the editable table of estimated-storage entries: a use flag, a chosen hydrograph, a
 * frequency and a target. The constructor resolves the current domain project from the application
 * model, then builds field and column definitions itself, in that order. Both builders do nothing
 * when no domain project is available. The hydrograph column is a choice field: its list comes
 * from GetHydrographList, which uses the nested wrapper to label each hydrograph with its label
 * and tag. An extra edit command on that column opens the hydrograph editor through the project's
 * action factory.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.Support.NumericalMethods;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Components.Calculators
{
	/// <summary>
	/// Table editor model for estimated-storage entries; it depends on an open domain project for
	/// its choice lists.
	/// </summary>
	public class EstimatedStorageCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
	{
		/// <summary>
		/// Current domain project, captured once at construction; null when the current project is
		/// not an IDomainProject.
		/// </summary>
		private IDomainProject m_project;

		public EstimatedStorageCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs e)
			:base(aicflm, stringName, anpm, e)
		{
			// The hard cast throws if the application model is not an IProjectApplicationModel,
			// while the `as` cast leaves m_project null for a non-domain project, which the
			// initializers then treat as "build nothing".
			m_project = ((IProjectApplicationModel)CollectionArguments.ApplicationModel).ProjectManager.CurrentProject as IDomainProject;

			// Fields must be built first, because the column builder finds each definition by
			// name.
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();
		}//public EstimatedStorageCollectionTableEditorModel(..)

		// field definitions
		protected override void InitializeFieldDefinitions()
		{
			// Without a project there is no hydrograph manager for the choice field, so the table
			// is left with no definitions.
			if(Project == null)
			{
				return;
			}

			IField field = null;

			// Use
			field = CollectionFieldListManager.Field(CommonFieldNames.EstimatedStorageCollection_Use);
			// Field defaults in this table come from the field's own IEditField.DefaultValue
			// rather than a fixed value.
			FieldDefinitions.Add(new DomainFieldDefinition(
				this,
				field,
				field.Name,
				(field as IEditField).DefaultValue));

			// Hydrograph
			field = CollectionFieldListManager.Field(CommonFieldNames.EstimatedStorageCollection_Hydrograph);
			// Hydrograph choices are drawn from the hydrograph support element manager and
			// labelled according to the project's identifier format.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(
				field.Name,
				this,
				field,
				Project.DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager),
				Project.Options.ElementIdentifierFormat));
			
			(FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).SupportsNoPositionChoicesDelegate = true;
			(FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = new ChoicesDelegate(GetHydrographList);
			(FieldDefinitions[FieldDefinitions.Count -1] as IFieldDefinition).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(new CommandDelegate(EditHydrograph))));
			
			// Frequency
			field = CollectionFieldListManager.Field(CommonFieldNames.EstimatedStorageCollection_Frequency);
			// Frequency and target are unit-converted numbers formatted by the formatter named on
			// their field type.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field, 
				field.Name, 
				(field as IEditField).DefaultValue,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

			// Target
			field = CollectionFieldListManager.Field(CommonFieldNames.EstimatedStorageCollection_Target);
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field, 
				field.Name, 
				(field as IEditField).DefaultValue,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
		}

		/// column definitions
		protected override void InitializeColumnDefinitions()
		{
			// Mirrors the guard in the field builder, because FieldDefinitionNamed would have
			// nothing to find.
			if(Project == null)
			{
				return;
			}

			// Widths 8, 25, 15 and 15 total 63; the hydrograph column is widest because its labels
			// combine label and tag.
			ColumnDefinitions.Add(new ColumnDefinition(
				FieldDefinitionNamed(CommonFieldNames.EstimatedStorageCollection_Use), 
				8));
			ColumnDefinitions.Add(new ColumnDefinition(
				FieldDefinitionNamed(CommonFieldNames.EstimatedStorageCollection_Hydrograph), 
				25));
			ColumnDefinitions.Add(new ColumnDefinition(
				FieldDefinitionNamed(CommonFieldNames.EstimatedStorageCollection_Frequency), 
				15));
			ColumnDefinitions.Add(new ColumnDefinition(
				FieldDefinitionNamed(CommonFieldNames.EstimatedStorageCollection_Target), 
				15));
		}

		private IDomainProject Project
		{
			get
			{
				return m_project;
			}
		}

		/// <summary>
		/// A new wrapper is built on every request with sorting turned on, so the list reflects the
		/// hydrographs present at that moment.
		/// </summary>
		private IList GetHydrographList(IFieldDefinition fd, int id)
		{
			EstimatedStorageModelingElementManagerWrapper emaeb
				= new EstimatedStorageModelingElementManagerWrapper(Project.DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager), true, Project.Options.ElementIdentifierFormat);
			return emaeb.AvailableChoices(fd, id);
		}

		/// <summary>
		/// Invoked by the extra "edit" command on the hydrograph column; it runs the
		/// open-hydrograph-editor action from the product's action factory.
		/// </summary>
		private void EditHydrograph()
		{
			Project.ProjectManager.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenHydrographEditorAction().Execute();
		}

		/// <summary>
		/// Manager wrapper whose choice labels include each hydrograph's tag alongside its label.
		/// </summary>
		private class EstimatedStorageModelingElementManagerWrapper : ModelingElementManagerWrapper
		{
			public EstimatedStorageModelingElementManagerWrapper(IModelingElementManager amanager, bool aboolSortLabels, ElementIdentifierFormat identifierFormat)
				: base(amanager, aboolSortLabels, identifierFormat)
			{
				// nothing more
			}

			public override IList AvailableChoices(IFieldDefinition afielddef, int aid)
			{
				// Labels come from the common label field, and tags come from the support element
				// field named "Hydrographs_Tag" on the same manager.
				IField labelField = Manager.ModelingElementField(CommonFieldNames.Label);
				IField tagField = ((ISupportElementManager)Manager).SupportElementField("Hydrographs_Tag");
				// Both value sets are keyed by element id, so the tag for an entry is looked up
				// with the same id as its label.
				IHmIDToObjectDictionary idToLabelDictionary = (IHmIDToObjectDictionary)labelField.GetValues();
				IHmIDToObjectDictionary idToTagDictionary = (IHmIDToObjectDictionary)tagField.GetValues();
				// Capacity is set to the label count, since one choice is added per labelled
				// element.
				ArrayList arraylistAvailableChoices = new ArrayList(idToLabelDictionary.Count);

				// assemble the available choices
				IHmIDToObjectDictionaryEnumerator enumerator = idToLabelDictionary.GetEnumerator();
				while(enumerator.MoveNext())
				{
					// Each choice shows the formatted label and keeps the element id as its value,
					// with DictionaryEntryExStringType.Key marking the display string as the key.
					arraylistAvailableChoices.Add(new DictionaryEntryEx(
						DisplayLabel(enumerator.Int32Key, (string)enumerator.Value, (string)idToTagDictionary[enumerator.Int32Key]),
						enumerator.Int32Key,
						DictionaryEntryExStringType.Key));
				}

				// sort, if desired
				if(ShouldSortLabels)
				{
					// Sorting compares the display strings, so the order follows the chosen
					// identifier format.
					arraylistAvailableChoices.Sort(new StringKeyDictionaryEntryExComparer());
				}

				// add the default value
				if(DefaultEntry != null)
				{
					// insert the default as the first entry
					arraylistAvailableChoices.Insert(0, DefaultEntry);
				}

				// The default entry, when present, is inserted after sorting so it stays first in
				// the returned list.
				return arraylistAvailableChoices;
			}//public override IList AvailableChoices(..)

			/// <summary>
			/// Example: id 42 with IdOnly gives "42"; LabelOnly gives the "HydrographLabelTag" text
			/// built from the label and tag; any other format passes the id and that label-tag text
			/// to the combined key/value text.
			/// </summary>
			public string DisplayLabel(int id, string label, string tag)
			{
				switch(IdentifierFormat)
				{
					case ElementIdentifierFormat.IdOnly:
						// The invariant culture keeps ids free of culture-specific digit grouping.
						return id.ToString(CultureInfo.InvariantCulture);
					case ElementIdentifierFormat.LabelOnly:
						return TextManager.Current["HydrographLabelTag", label, tag];
					default:
						return TextManager.Current["hfa.ModelingElementManagerWrapperAvailableChoicesKeyValue", id.ToString(CultureInfo.InvariantCulture), TextManager.Current["HydrographLabelTag", label, tag]];
				}
			}
		}
	}//public class EstimatedStorageCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
}//namespace Syrofen.StormSewerProduct.EditorModel.Collections.Components.Calculators
