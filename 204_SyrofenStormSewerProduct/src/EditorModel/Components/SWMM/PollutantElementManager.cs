using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;

namespace Syrofen.StormSewerProduct.EditorModel.Components.SWMM
{
	public class PollutantElementEditorModel : GraphicalSupportElementEditorModelBase
	{
		public PollutantElementEditorModel(
			string astringName,
			int aintElementTypeId,
			IModelingElementManager amanager,
			NumericPresentationManager npm,
			SupportElementEventChannel channel,
			UndoManager undomanager,
			IApplicationModel aapplicationmodel)
			:
			base( astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
		{
		}

		protected override void InitializeFieldDefinitions()
		{
			// The label comes first, and the remaining definitions follow in display order.
			FieldDefinitions.Add( NewLabelFieldDefinition( this ) );
			IEditField ief = null;

			// Rain concentration
			ief = AttributeNamed( "Pollutant_RainConcentration" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals2)] ) );

			// Groundwater concentration
			ief = AttributeNamed( "Pollutant_GroundWaterConcentration" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Decimals2 )] ) );

			// Exponential decay coefficient
			ief = AttributeNamed( "Pollutant_PollutantDecayCoefficient" );
			// The decay coefficient uses five decimals, finer than the two decimals used for the
			// concentrations.
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Decimals5Fmt )] ) );

			// CoPollutant
			ief = AttributeNamed("Pollutant_CoPollutant");
			// The raw attribute is wrapped in CoPollutantField, and the factory is given the
			// manager and the project's element identifier format for showing candidate elements.
			CoPollutantField cpf = new CoPollutantField(ief);
			// The definition just added is last in the list, so the next statement casts that last
			// entry to attach the choices delegate. Inserting another definition between these two
			// statements would attach the delegate to the wrong field.
			FieldDefinitions.Add( ChoiceFieldDefinitionFactory.New( cpf.Name, this, cpf, Manager, Project.Options.ElementIdentifierFormat));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandleCoPollutantChoices);

			// Co-pollutant fraction
			ief = AttributeNamed( "Pollutant_CoFraction" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.ThreeDecimalPlaces )] ) );

			// I and I concentration
			ief = AttributeNamed( "Pollutant_IAndIConcentration" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Decimals2 )] ) );

			//Pollutant Computation Units mode
			ief = AttributeNamed("PollutantComputationUnits");
			// Computation units are an enumerated choice with no numeric formatter.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(ief.Name, this, (IEnumeratedField)ief));
		}

		/// <summary>
		/// Runs after the base has stored the edited value; only the co-pollutant field gets extra
		/// handling.
		/// </summary>
		protected override void HandleValueSet( FieldDefinitionBase afielddefinitionbase )
		{
			base.HandleValueSet( afielddefinitionbase );

			// Direct the attribute toward the correct field information.
			if( afielddefinitionbase.Name == "Pollutant_CoPollutant" )
			{
				IEditField ief = AttributeNamed( "Pollutant_CoPollutant" );
				// A value of 0 is the none entry from HandleCoPollutantChoices, so the attribute
				// is cleared to null for the current element instead of keeping 0 as an id.
				if ((int)((IBindingFieldDefinition)afielddefinitionbase).Value == 0)
				{
					ief.SetValue(ElementId, null);
				}
			}
		}

		/// <summary>
		/// Builds the choice list on each request from a wrapper over the manager, with a localized
		/// none selected entry whose value is 0. The field definition and the id or position are
		/// passed through to pick the available choices.
		/// </summary>
		private IList HandleCoPollutantChoices(IFieldDefinition aifd, int aintIdOrPosition)
		{
			ModelingElementManagerWrapper mmw = new ModelingElementManagerWrapper(Manager, true,
				new DictionaryEntryEx(TextManager.Current["noneselected"], 0, DictionaryEntryExStringType.Key), Project.Options.ElementIdentifierFormat);
			return mmw.AvailableChoices(aifd, aintIdOrPosition);
		}
	}

	public class PollutantElementListViewEditorModel : PollutantElementEditorModel
	{
		public PollutantElementListViewEditorModel(
			int id,
			string astringName,
			int aintElementTypeId,
			IModelingElementManager amanager,
			NumericPresentationManager npm,
			SupportElementEventChannel channel,
			UndoManager undomanager,
			IApplicationModel aapplicationmodel)
			:
			base( astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
		{
			// Starts on the element matching the given id.
			this.Position = this.InitializePositionFromID(id);
		}

		/// <summary>
		/// New pollutants are labeled from the Pollutant text key.
		/// </summary>
		protected override string NextElementLabel()
		{
			return UntitledNameLibrary.NewElementLabel( TextManager.Current["Pollutant"], this.Manager );
		}

		protected override void InitializeColumnDefinitions()
		{
			this.ColumnDefinitions.Clear();
			// Clearing first keeps a single width-20 label column.
			this.ColumnDefinitions.Add( new ColumnDefinition( this.FieldDefinitionNamed("Label"), 20 ) );
		}

		/// <summary>
		/// Every row uses image index 0, whatever the position.
		/// </summary>
		public override int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}
	}

	public class PollutantElementReportEditorModel : PollutantElementEditorModel, IReportEditorModelEx
	{
		public PollutantElementReportEditorModel(
			string astringName,
			int aintElementTypeId,
			IModelingElementManager amanager,
			NumericPresentationManager npm,
			SupportElementEventChannel channel,
			UndoManager undomanager,
			int aintId,
			IApplicationModel aapplicationmodel)
			:
			base( astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
		{
			// Only aintId remains, at position 0, so the report covers that one pollutant.
			this.ElementIds.Clear();
			this.ElementIds.Add( aintId );
			this.Position = 0;
		}

		#region Compute Reporter Implementation
		public override Syrofen.Framework.Support.ReportSectionCollection NewElementResultsReportSection(Syrofen.Support.Support.HmIDCollection ids)
		{

			// No results exist for pollution element
			// return null.
			return null;
		}
		#endregion
	}
}
