/*
 * Supplies editor models for land use elements: scalar street cleaning and pollutant availability
 * fields, a unit system choice, and two nested collection fields for buildup and washoff tables.
 * Here the constructor builds the field definitions by calling InitializeFieldDefinitionsImp, and
 * the overridden InitializeFieldDefinitions does nothing. The list view model adds a single label
 * column once fields exist. The report model is pinned to one element id and has no results.
 */
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.StormSewerProduct.EditorModel.Collections.SWMM;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.EditorModel.Components.SWMM
{
	#region Make Concrete Client Objects
	#region Editor Model
	public class LandUseElementEditorModel : GraphicalSupportElementEditorModelBase
	{
		public LandUseElementEditorModel(
			string astringName,
			int aintElementTypeId,
			IModelingElementManager amanager,
			NumericPresentationManager npm,
			Framework.Support.SupportElementEventChannel channel,
			UndoManager undomanager, 
			IApplicationModel aapplicationmodel)
			:
			base( astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
		{
			// Fields are built here, after the base constructor has completed, rather than through
			// the InitializeFieldDefinitions override, which is left empty.
			InitializeFieldDefinitionsImp();
		}

		#region Initializors
		protected override void InitializeFieldDefinitions() 
		{ 
		}

		/// <summary>
		/// The order sets the display: label, three numeric fields, the unit system choice, then
		/// the buildup and washoff collections.
		/// </summary>
		protected void InitializeFieldDefinitionsImp()
		{
			this.FieldDefinitions.Add( this.NewLabelFieldDefinition( this ) );
			IEditField ief = null;

			ief = AttributeNamed( "LandUse_StreetCleaningInterval" );
			// Cleaning interval and last cleaned use zero decimals; pollutant availability uses
			// the comma-separated decimal formatter.
			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, ief, ief.Name, ief.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals0)] ) );

			ief = AttributeNamed( "LandUse_PollutantAvailability" );
			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, ief, ief.Name, ief.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.CommaSeparatedDecimalFmt )] ) );

			ief = AttributeNamed( "LandUse_LastCleaned" );
			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, ief, ief.Name, ief.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Decimals0 )] ) );

			ief = AttributeNamed("LandUse_UnitSystem");
			// Only a choice definition is added for the unit system; no enumerated text variant is
			// created as it is for control sets.
			this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(ief.Name, this, (IEnumeratedField)ief));

			this.FieldDefinitions.Add( NewBuildupCollection() );
			this.FieldDefinitions.Add( NewWashoffCollection() );
		}
		#endregion

		protected override string NextElementLabel()
		{
			return UntitledNameLibrary.NewElementLabel( TextManager.Current["LandUse"], this.Manager );
		}
		/// <summary>
		/// Each collection field opens a nested table editor model of the given type over the named
		/// attribute, passing the application model through the event arguments.
		/// </summary>
		private CollectionDomainFieldDefinition NewBuildupCollection()
		{
			IEditField ief = AttributeNamed("BuildupCollection");
			return new CollectionDomainFieldDefinition(ief.Name, typeof(LandUseBuildupCollectionTableEditorModel), this, NumericPresentationManager, ief, ief.Name, new CollectionEventArgs(this.ApplicationModel));
		}

		private CollectionDomainFieldDefinition NewWashoffCollection()
		{
			IEditField ief = AttributeNamed("WashoffCollection");
			return new CollectionDomainFieldDefinition(ief.Name, typeof(LandUseWashoffCollectionTableEditorModel), this, NumericPresentationManager, ief, ief.Name, new CollectionEventArgs(this.ApplicationModel));
		}
	}
	#endregion

	#region List View Editor Model
	public class LandUseElementListViewEditorModel : LandUseElementEditorModel
	{
		public LandUseElementListViewEditorModel(
			int id,
			string astringName,
			int aintElementTypeId,
			IModelingElementManager amanager,
			NumericPresentationManager npm,
			Framework.Support.SupportElementEventChannel channel,
			UndoManager undomanager,
			IApplicationModel aapplicationmodel)
			:
			base( astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
		{
			// This runs in the constructor body, so the field definitions built in the base
			// constructor already exist, and the guards below let the label column be added.
			this.InitializeColumnDefinitions();
			// The position is taken from the given id after the columns are set.
			this.Position = this.InitializePositionFromID(id);
		}

		/// <summary>
		/// Produces the same label as the base, localized from the LandUse text key.
		/// </summary>
		protected override string NextElementLabel()
		{
			return UntitledNameLibrary.NewElementLabel( TextManager.Current["LandUse"], this.Manager );
		}

		/// <summary>
		/// Adds the label column at most once. It does nothing while there are no field
		/// definitions, and nothing once any column exists, so repeated calls leave a single
		/// width-20 column.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			if(this.FieldDefinitions.Count == 0)
			{
				return;
			}

			if(this.ColumnDefinitions.Count > 0)
			{
				return;
			}

			this.ColumnDefinitions.Add( new ColumnDefinition( this.FieldDefinitionNamed( "Label" ), 20 ) );
		}

		/// <summary>
		/// Every row uses image index 0, whatever the position.
		/// </summary>
		public override int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}
	}
	#endregion

	#region Report Editor Model
	public class LandUseElementReportEditorModel : LandUseElementEditorModel, IReportEditorModelEx
	{
		public LandUseElementReportEditorModel(
			string astringName,
			int aintElementTypeId,
			IModelingElementManager amanager,
			NumericPresentationManager npm,
			Framework.Support.SupportElementEventChannel channel,
			UndoManager undomanager,
			int aintId,
			IApplicationModel aapplicationmodel)
			:
			base( astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
		{
			// The report is narrowed to the single aintId, at position 0.
			this.ElementIds.Clear();
			this.ElementIds.Add( aintId );
			this.Position = 0;
		}

		#region Compute Reporter Implementation
		public override Framework.Support.ReportSectionCollection NewElementResultsReportSection(Syrofen.Support.Support.HmIDCollection ids)
		{
			//No results
			return null;
		}
		#endregion
	}
	#endregion
	#endregion
}
