/*
 * Provides the grid editor model for a land use's pollutant washoff rows. Each row picks a
 * pollutant and a washoff function and holds a coefficient, an exponent and two efficiency
 * percentages. InitializeFieldDefinitions creates the field definitions, and
 * InitializeColumnDefinitions looks them up by name to order six columns. Only the exponent cell
 * changes its editability, based on the row's WashoffFunct value. Rows can be edited, removed and
 * sorted, but not added here.
 */
#region References
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.EditorModel.Collections;
using Syrofen.StormSewerProduct.Support.Actions;
#endregion
namespace Syrofen.StormSewerProduct.EditorModel.Collections.SWMM
{
	public class LandUseWashoffCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
	{
		#region Methods

		public LandUseWashoffCollectionTableEditorModel(
						ICollectionFieldListManager aicflm,
						string stringName,
						NumericPresentationManager anpm,
						CollectionEventArgs arguments)
						: base( aicflm,
						stringName,
						anpm,
						arguments )
		{ }

		public override bool AllowNew
		{
			get
			{
				return false;
			}
		}

		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}

		public override bool AllowRemove
		{
			get { return true; }
		}

		public override bool SupportsSorting
		{
			get { return true; }
		}

		#region FieldDefinitions
		/// <summary>
		/// Extra commands and delegates are attached through FieldDefinitions[Count - 1], so each
		/// must follow its own Add call directly.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IEditField field = null;

			field = AttributeNamed("WashoffCollection_WashoffPollutant");
			// Pollutant choices come from the pollutant support manager and use the project's
			// element identifier format. The extra command opens the pollutant editor.
			this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field, DomainDataSet.SupportElementManager((int)SupportElementType.PollutantElementManager), (base.CollectionArguments.ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject.Options.ElementIdentifierFormat));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditPollutant"], new SimpleCommand(HandleEditPollutant)));

			field = AttributeNamed("WashoffFunct");
			this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
						this,
						(IEnumeratedField)field));

			field = AttributeNamed("WashoffCollection_WashoffCoeff");
			// The coefficient and exponent use the fixed one-decimal formatter, not a formatter
			// derived from the field type.
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
						field,
						field.Name,
					    field.DefaultValue,
						this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(Framework.Support.StandardNumericFormatters.NumericDecimal1)]));

			field = AttributeNamed("WashoffCollection_WashoffExp");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
						field,
						field.Name,
					    field.DefaultValue,
						this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(Framework.Support.StandardNumericFormatters.NumericDecimal1)]));
			((FieldDefinitionBase)this.FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate( ExponentFieldReadOnlyDelagate );

			field = AttributeNamed("WashoffCollection_WashoffCleaningEff");
			// Both efficiency fields use the standard percent formatter.
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
						field,
						field.Name,
					    field.DefaultValue,
						this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(Framework.Support.StandardNumericFormatters.Percent)]));

			field = AttributeNamed("WashoffCollection_WashoffRemovalEff");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
						field,
						field.Name,
					    field.DefaultValue,
						this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(Framework.Support.StandardNumericFormatters.Percent)]));
		}


		/// <summary>
		/// Six columns of width 15, in the order added. This needs every definition from
		/// InitializeFieldDefinitions to exist.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("WashoffCollection_WashoffPollutant"), 15));
			base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("WashoffFunct"), 15));
			base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("WashoffCollection_WashoffCoeff"), 15));
			base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("WashoffCollection_WashoffExp"), 15));
			base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("WashoffCollection_WashoffCleaningEff"), 15));
			base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("WashoffCollection_WashoffRemovalEff"), 15));
		}


		private IField GetField( string astringName )
		{
			return CollectionFieldListManager.Field( astringName );
		}

		/// <summary>
		/// Builds one choice per pollutant ID, showing "ID: Label" with the ID in the invariant
		/// culture and the integer ID as the value. A missing label leaves just "ID: ".
		/// </summary>
		private IList GetPollutants(
				IFieldDefinition afielddefinition,
				int aintId)
		{
			ModelingElementManagerBase pollutantManager = ((DynamicDomainDataSet)DomainDataSet).PollutantElementManager;
			IList alistChoices = new ArrayList(pollutantManager.Count);

			IField ifieldName = pollutantManager.ModelingElementField( "Label" );
			Hashtable aHashTable = (Hashtable)ifieldName.GetValues();

			HmIDCollection aIDs = pollutantManager.ElementIDs();
			for ( int i = 0 ; i < aIDs.Count ; i++ )
			{
				string stringLabel = (string)aHashTable[ aIDs[ i ] ];
				int aintPID = aIDs[i];
				alistChoices.Add( NewFactoryChoiceListElement(aintPID.ToString(System.Globalization.CultureInfo.InvariantCulture) + ": " + stringLabel, aintPID) );
			}

			return alistChoices;
		}

		private object NewFactoryChoiceListElement(object aoKey, object aoValue)
		{
			return new DictionaryEntryEx(aoKey, aoValue, DictionaryEntryExStringType.None );
		}

		private IEditField AttributeNamed( string astringName )
		{
			return (IEditField)CollectionFieldListManager.Field( astringName );
		}

		private void HandleEditPollutant()
		{
			base.CollectionArguments.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenPollutantEditorAction().Execute();
		}


		/// <summary>
		/// Returns true, meaning read-only, exactly when the row's washoff function is
		/// ExponentialFunctType. Every other function type leaves the exponent editable.
		/// </summary>
		private bool ExponentFieldReadOnlyDelagate(IFieldDefinition aifd, int positionID)
		{
			return WashoffFunctionType(positionID) == WashoffFunctEnum.ExponentialFunctType;
		}

		/// <summary>
		/// Returns the wash off function type of the record at the specified position.
		/// </summary>
		private WashoffFunctEnum WashoffFunctionType(int positionID)
		{
			// Reads the row's value positionally from the WashoffFunct binding definition. That
			// definition must already exist when the delegate runs.
			return (WashoffFunctEnum)((IPositioningFieldDefinition)this.BindingFieldDefinitionNamed("WashoffFunct")).GetValueAt(positionID);
		}
		#endregion
		#endregion Methods

		/// <summary>
		/// Resolved from the current project on each access, so it follows a project switch.
		/// </summary>
		private IDomainDataSet DomainDataSet
		{
			get { return ((IDomainProject)((IDomainApplicationModel)base.CollectionArguments.ApplicationModel).ProjectManager.CurrentProject).DomainDataSet; }
		}
	}
}
