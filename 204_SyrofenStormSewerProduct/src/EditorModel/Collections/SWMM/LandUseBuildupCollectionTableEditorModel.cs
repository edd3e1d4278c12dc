/*
 * Provides the grid editor model for a land use's pollutant buildup rows. Each row picks a
 * pollutant, a buildup function and a normalizer, and holds the numeric coefficients.
 * InitializeFieldDefinitions builds the field definitions, and InitializeColumnDefinitions then
 * looks them up by name to lay out the columns. Most numeric fields get a read-only delegate that
 * reads the row's BuildupFunct value each time it is asked. Changing BuildupFunct commits at once.
 * The time-series dialog builds its row editor from the row's current normalizer.
 */
#region References
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.EditorModel.Collections;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;
#endregion
namespace Syrofen.StormSewerProduct.EditorModel.Collections.SWMM
{
	public class LandUseBuildupCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
	{
		#region Methods

		public LandUseBuildupCollectionTableEditorModel(
						ICollectionFieldListManager aicflm,
						string stringName,
						NumericPresentationManager anpm,
						CollectionEventArgs arguments)
						: base( aicflm,
						stringName,
						anpm,
						arguments )
		{ }

		#region FieldDefinitions
		/// <summary>
		/// Every definition added here is found later by its field name, so each name must match
		/// one used in InitializeColumnDefinitions or in a BindingFieldDefinitionNamed lookup.
		/// Extra commands and delegates are attached through FieldDefinitions[Count - 1], so each
		/// such line must follow its own Add call directly.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IEditField ifield = null;

			ifield = AttributeNamed("BuildupCollection_BuildupPollutant");
			// Pollutant choices come from the pollutant support manager. Their labels follow the
			// current project's element identifier format. The extra command lets the user open
			// the pollutant editor from the cell.
			this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(ifield.Name, this, ifield, DomainDataSet.SupportElementManager((int)SupportElementType.PollutantElementManager), (ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject.Options.ElementIdentifierFormat));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditPollutant"], new SimpleCommand(HandleEditPollutant)));

			// The field is editable for all four listed function types. For any other BuildupFunct
			// value the cell is read-only.
			ApplyUnitizedFieldDefinition("BuildupCollection_MaximumBuildup", BuildupFunctEnum.ExponentialBuildupFunctType, BuildupFunctEnum.SaturationBuildupFunctType, BuildupFunctEnum.PowerBuildupFunctType, Syrofen.Domain.ModelingObjects.Dynamic.BuildupFunctEnum.TimeSeriesBuildup);
			// The TimeSeriesBuildup type is left out, so on a time-series row the rate constant
			// becomes read-only while maximum buildup stays editable.
			ApplyUnitizedFieldDefinition("BuildupCollection_BuildupRateConst", BuildupFunctEnum.ExponentialBuildupFunctType, BuildupFunctEnum.SaturationBuildupFunctType, BuildupFunctEnum.PowerBuildupFunctType);
			ifield = AttributeNamed("BuildupFunct");
			this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(ifield.Name,
					this,
					(IEnumeratedField)ifield));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += new EventHandler(LandUseBuildupCollectionTableEditorModel_ValueSet);

			ApplyUnitizedFieldDefinition("PowerBuildupFunctType_PowerConst", BuildupFunctEnum.PowerBuildupFunctType);
			ApplyUnitizedFieldDefinition("SaturationBuildupFunctType_HalfSaturationConst", BuildupFunctEnum.SaturationBuildupFunctType);
			ApplyUnitizedFieldDefinition("TimeSeriesBuildupType_BuildUpScalingFactor", Syrofen.Domain.ModelingObjects.Dynamic.BuildupFunctEnum.TimeSeriesBuildup);

			ifield = AttributeNamed("BuildupTimeSeries");
			// This column's definition always uses BuildupTimeSeriesTableEditorModel. The dialog
			// opened by the extra command builds its own definition that depends on the
			// normalizer.
			this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.CollectionDomainFieldDefinition(ifield.Name,
					typeof(BuildupTimeSeriesTableEditorModel),
					this,
					this.NumericPresentationManager,
					ifield,
					ifield.Name,
					new CollectionEventArgs(ApplicationModel)));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditBuildupTimeSeriesCollection"], new SimpleCommand(EditBuildupTimeSeriesCollection)));
			((FieldDefinitionBase)this.FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetReadOnlyDelagateFromSupportedTypes(Syrofen.Domain.ModelingObjects.Dynamic.BuildupFunctEnum.TimeSeriesBuildup);

			ifield = AttributeNamed("BuildupTimeSeriesCount");
			this.FieldDefinitions.Add(new DomainFieldDefinition(this,
					ifield,
					ifield.Name,
					0));

			ifield = AttributeNamed("BldupNormalizer");
			this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(ifield.Name,
					this,
					(IEnumeratedField)ifield));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetReadOnlyDelagateFromSupportedTypes(BuildupFunctEnum.ExponentialBuildupFunctType, BuildupFunctEnum.PowerBuildupFunctType, BuildupFunctEnum.SaturationBuildupFunctType, Syrofen.Domain.ModelingObjects.Dynamic.BuildupFunctEnum.TimeSeriesBuildup);
		}

		/// <summary>
		/// Commits the model when a BuildupFunct value is set. The IsCommiting flag keeps a
		/// ValueSet raised during Commit from starting a second, nested commit.
		/// </summary>
		void LandUseBuildupCollectionTableEditorModel_ValueSet(object sender, EventArgs e)
		{
			if (!this.IsCommiting)
			{
				try
				{
					this.IsCommiting = true;
					this.Commit();
				}
				finally
				{
					// The flag is cleared even if Commit throws, so later value changes can still
					// commit.
					this.IsCommiting = false;
				}
			}
		}

        /// <summary>
        /// Columns appear in the order they are added, each 15 wide. FieldDefinitionNamed needs
        /// every definition to exist already, so this must run after InitializeFieldDefinitions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("BuildupCollection_BuildupPollutant"), 15));
            base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("BuildupCollection_MaximumBuildup"), 15));
            base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("BuildupCollection_BuildupRateConst"), 15));
            base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("BuildupFunct"), 15));
            base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PowerBuildupFunctType_PowerConst"), 15));
            base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SaturationBuildupFunctType_HalfSaturationConst"), 15));
            base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("BldupNormalizer"), 15));
            base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("BuildupTimeSeries"), 15));
            base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TimeSeriesBuildupType_BuildUpScalingFactor"), 15));
        }
		#endregion

		/// <summary>
		/// Opens a modal collection editor for the current row's buildup time series. A fresh field
		/// definition is built on each call so the row editor type matches the normalizer chosen at
		/// that moment.
		/// </summary>
		private void EditBuildupTimeSeriesCollection()
		{
			GenericCollectionEditorFormModel aFormModel = new GenericCollectionEditorFormModel(
					"GenericCollectionEditorFormModel",
					this,
					this.GetBuildUpTimeSeriesFieldDefinition(),
					null);
			aFormModel.SetHelpId("60062");

			Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm anEditorForm = new Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm(aFormModel, false, false);

			// The dialog is shown modally, owned by the application's owner window.
			FormLibrary.ShowDialog(anEditorForm, ApplicationModel.UserInterface.OwnerWindow, true);
		}

		/// <summary>
		/// Reads the BldupNormalizer value from the binding field definition and picks the matching
		/// row editor type.
		/// </summary>
		private Syrofen.Framework.Adapting.CollectionDomainFieldDefinition GetBuildUpTimeSeriesFieldDefinition()
		{
			BldupNormalizerEnum aBuildUpNormalizerType = (BldupNormalizerEnum)base.BindingFieldDefinitionNamed("BldupNormalizer").Value;
			// An AreaNormalizerType value selects the area-normalized editor. Any other normalizer
			// value falls through to the length-normalized editor.
			Type aBuildUpTimeSeriesType = aBuildUpNormalizerType == BldupNormalizerEnum.AreaNormalizerType ? typeof(BuildupTimeSeriesAreaNormalizerTableEditorModel) : typeof(BuildupTimeSeriesLengthNormalizerTableEditorModel);

			IEditField aCollectionField = AttributeNamed("BuildupTimeSeries");
			Syrofen.Framework.Adapting.CollectionDomainFieldDefinition aBuildUpTimeSeriesCollectionDomainFieldDefinition = new Syrofen.Framework.Adapting.CollectionDomainFieldDefinition(
				aCollectionField.Name,
				aBuildUpTimeSeriesType,
				this,
				NumericPresentationManager,
				aCollectionField,
				aCollectionField.Name,
				new CollectionEventArgs(ApplicationModel));

			return aBuildUpTimeSeriesCollectionDomainFieldDefinition;
		}

		/// <summary>
		/// Applies a UnitizedDomainFieldDefinition to the current set of field definitions.
		/// </summary>
		/// <param name="fieldName">The name of the <see cref="Syrofen.Domain.IDomainField"/> to retrieve the domain field information from.</param>
		/// <param name="supportedTypes">Collection of supported build up function types.  The <see cref="UnitizedDomainFieldDefinition"/> is read-only for options not supported by these types.</param>
		/// <returns>The <see cref="UnitizedDomainFieldDefinition"/> instance.</returns>
		private IFieldDefinition ApplyUnitizedFieldDefinition(string fieldName, params BuildupFunctEnum[] supportedTypes)
		{
			IEditField field = AttributeNamed(fieldName);

			// The default value comes from the domain field, and the display format from that
			// field's own type.
			UnitizedDomainFieldDefinition fieldDefinition = new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, this.GetFormatterForField(field));
			fieldDefinition.ReadOnlyDelegate = this.GetReadOnlyDelagateFromSupportedTypes(supportedTypes);

			FieldDefinitions.Add(fieldDefinition);
			return fieldDefinition;
		}

		/// <summary>
		/// Gets a formatter for the specified <see cref="IField"/>.
		/// </summary>
		private NumericFormatter GetFormatterForField(IEditField field)
		{
			// The formatter name comes from the field's type, so the field must also be an
			// IDomainField or the cast throws.
			return NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName];
		}
		/// <summary>
		/// Retrieves a read only delegate - returns true if the delegate is read only.
		/// </summary>
		/// <param name="buildUpTypes">Collection of supported build up function types.  The <see cref="UnitizedDomainFieldDefinition"/> is read-only for options not supported by these types.</param>
		/// <returns>A read only delegate for the field.</returns>
		private ReadOnlyDelegate GetReadOnlyDelagateFromSupportedTypes(params BuildupFunctEnum[] buildUpTypes)
		{
			// The delegate captures the supported-type array and looks up the row's function each
			// time it runs, so it follows later edits to BuildupFunct. For example, with the list
			// {Power} it returns true (read-only) on a row whose function is Saturation.
			return delegate(IFieldDefinition aifd, int positionID) { return !buildUpTypes.Contains(BuildUpFunctionType(positionID)); };
		}
		/// <summary>
		/// Returns the build up function type of the record at the specified position.
		/// </summary>
		private BuildupFunctEnum BuildUpFunctionType(int positionID)
		{
			// The value is read positionally from the BuildupFunct binding definition and cast to
			// the enum, so that definition must exist when any read-only delegate runs.
			return (BuildupFunctEnum)((IPositioningFieldDefinition)this.BindingFieldDefinitionNamed("BuildupFunct")).GetValueAt(positionID);
		}

		private IField GetField( string astringName )
		{
			return CollectionFieldListManager.Field( astringName );
		}

		/// <summary>
		/// Builds a choice list with one entry per pollutant ID. Each entry's display text is "ID:
		/// Label" and its value is the integer ID.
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
				// The label is looked up in the Label field's value table by element ID. An ID
				// with no entry yields null, and the text becomes just "ID: ".
				string stringLabel = (string)aHashTable[ aIDs[ i ] ];
				int aintPID = aIDs[i];
				// The ID is formatted with the invariant culture, so pollutant 7 labelled TSS
				// shows as "7: TSS" in every locale.
				alistChoices.Add( NewFactoryChoiceListElement(aintPID.ToString(System.Globalization.CultureInfo.InvariantCulture) + ": " + stringLabel, aintPID) );
			}

			return alistChoices;
		}

		private object NewFactoryChoiceListElement(object aoKey, object aoValue)
		{
			return new DictionaryEntryEx(aoKey, aoValue, DictionaryEntryExStringType.None );
		}

		/// <summary>
		/// Looks up the field by name in the collection's field list and casts it to IEditField. A
		/// field of another kind makes the cast throw.
		/// </summary>
		private IEditField AttributeNamed( string astringName )
		{
			return (IEditField)CollectionFieldListManager.Field( astringName );
		}

		/// <summary>
		/// Runs the product's open-pollutant-editor action through the application model's action
		/// factory.
		/// </summary>
		private void HandleEditPollutant()
		{
			base.CollectionArguments.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenPollutantEditorAction().Execute();
		}

		#endregion Methods

		#region Properties

		public override bool SupportsSorting
		{
			get { return true; }
		}

		public override bool AllowNew
		{
			get
			{
				// Users cannot add buildup rows directly from this grid. Existing rows can still
				// be edited and removed.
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

		/// <summary>
		/// The data set is resolved from the current project on every access rather than cached.
		/// </summary>
		private IDomainDataSet DomainDataSet
		{
			get { return ((IDomainProject)((IDomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject).DomainDataSet; }
		}

		private IApplicationModel ApplicationModel
		{
			get { return base.CollectionArguments.ApplicationModel; }
		}


		/// <summary>
		/// Backing field for the re-entrancy guard used by the BuildupFunct ValueSet handler.
		/// </summary>
		private bool m_bCommiting;
		private bool IsCommiting
		{
			get { return m_bCommiting; }
			set { m_bCommiting = value; }
		}

		#endregion
	}
}
