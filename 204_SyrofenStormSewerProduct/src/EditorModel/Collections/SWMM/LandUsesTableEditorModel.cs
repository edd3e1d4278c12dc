/*
 * Provides the grid editor model for a catchment's land use rows. Each row pairs a land use choice
 * with the percentage of area it covers. The land use choices are rebuilt by HandleLandUseList
 * each time the choice delegate asks for them. An extra cell command opens the land use editor and
 * then asks bound views to refresh. Unlike the buildup and washoff tables, this one allows new
 * rows.
 */
#region References

using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.EditorModel.Collections;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.Domain.ModelingObjects.Dynamic;

#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Collections.SWMM
{
	public class LandUsesTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
	{
		#region Constructors (1)

		public LandUsesTableEditorModel(
				ICollectionFieldListManager aicflm,
				string stringName,
				NumericPresentationManager anpm,
				CollectionEventArgs arguments)
				: base( aicflm,
						stringName,
						anpm,
						arguments )
		{ }

		#endregion Constructors

		#region Properties

		public override bool SupportsSorting
		{
			get { return true; }
		}

		public override bool AllowNew
		{
			// New rows can be added in this grid.
			get
			{
				return true;
			}
		}

		private IDomainDataSet DomainDataSet
		{
			get { return ((IDomainProject)((IDomainApplicationModel)base.CollectionArguments.ApplicationModel).ProjectManager.CurrentProject).DomainDataSet; }
		}
		#endregion Properties

		#region Methods

		protected override void InitializeFieldDefinitions()
		{
			IEditField ieditfield = (IEditField)this.CollectionFieldListManager.Field( "LandUsesCollection_CatchmentLandUse" );
			// Identifiers use the fixed IdLabel format, not the project option.
			this.FieldDefinitions.Add( ChoiceFieldDefinitionFactory.New( ieditfield.Name, this, ieditfield, ((DynamicDomainDataSet)this.DomainDataSet).LandUseElementManager, ElementIdentifierFormat.IdLabel ) );
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = HandleLandUseList;
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditLandUses"], new SimpleCommand(EditLandUses)));

			ieditfield = (IEditField)this.CollectionFieldListManager.Field( "LandUsesCollection_PercentLandUseArea" );
			// The area share is displayed with the standard percent formatter.
			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, ieditfield, ieditfield.Name, ieditfield.DefaultValue, this.NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Percent ) ] ) );
		}


		protected override void InitializeColumnDefinitions()
		{
			base.ColumnDefinitions.Add( new ColumnDefinition(FieldDefinitionNamed("LandUsesCollection_CatchmentLandUse"), 15)) ;
			base.ColumnDefinitions.Add( new ColumnDefinition(FieldDefinitionNamed("LandUsesCollection_PercentLandUseArea"), 15)) ;
		}
		#region FieldDefinitions

		/// <summary>
		/// Runs the open-land-use action and then raises a RefreshCollection change with an empty
		/// item list, so bound views reload rows and choices after the action returns.
		/// </summary>
		private void EditLandUses()
		{
			base.CollectionArguments.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenLandUseAction().Execute();
			OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.RefreshCollection, new ArrayList() ) );
		}

		/// <summary>
		/// Choices follow the enumeration order of the Label value dictionary, not a sorted ID
		/// order.
		/// </summary>
		private IList HandleLandUseList(IFieldDefinition afielddefinition, int aintPosition)
		{
			ModelingElementManagerBase landUseManager = ((DynamicDomainDataSet)this.DomainDataSet).LandUseElementManager;
			ArrayList choices = new ArrayList(landUseManager.Count);

			// Get Name attribute for each element
			IField nameField = landUseManager.ModelingElementField( "Label" );

			IDictionaryEnumerator enumerator = nameField.GetValues().GetEnumerator();
			while ( enumerator.MoveNext() )
			{
				// Display text is "key: label" with the key's ToString, and the stored value is
				// the key itself. For example, key 3 labelled Residential shows as "3:
				// Residential".
				choices.Add( new DictionaryEntryEx( enumerator.Key.ToString() + ": " + enumerator.Value, enumerator.Key, DictionaryEntryExStringType.None ) );

			}
			return choices;
		}

		#endregion

		#endregion
	}
}
