/*
 * Defines sortable tables of pollutant buildup against time, with one abstract base and two
 * concrete variants. The base always defines three fields (buildup per area, buildup per length
 * and time) but adds only the time column. Each variant calls the base column setup first and then
 * appends the single buildup column it uses, area-based or length-based. Every variant therefore
 * shows time in the first column and its buildup rate in the second. The other buildup field stays
 * defined but is not displayed.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.SWMM
{
	//======================================================================
	public abstract class BuildupTimeSeriesTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
	{
        public BuildupTimeSeriesTableEditorModel(ICollectionFieldListManager aicflm, string stringName, 
            NumericPresentationManager anpm, CollectionEventArgs arguments)
			: base(aicflm, stringName, anpm, arguments)
		{
		}

		public override bool SupportsSorting
		{
			get
			{
				return true;
			}
		}

		protected override void InitializeFieldDefinitions()
		{
            // Each field is cast to IEditField so its default value can seed the definition; a
            // field that does not implement IEditField would throw at the cast.
            IEditField ifield = null;

            ifield = (IEditField)CollectionFieldListManager.Field("BuildupTimeSeries_BuildUpMassPerAreaPerTime");
            // Formatters are chosen per quantity: mass per area for the area-based rate, mass per
            // length for the length-based rate, and the short time format for time.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
                this, ifield, ifield.Name, ifield.DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MassPerArea)]));

            ifield = (IEditField)CollectionFieldListManager.Field("BuildupTimeSeries_BuildUpMassPerLengthPerTime");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
                this, ifield, ifield.Name, ifield.DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MassPerLength)]));

            ifield = (IEditField)CollectionFieldListManager.Field("BuildupTimeSeries_Time");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
                this, ifield, ifield.Name, ifield.DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Short)]));
        }

		protected override void InitializeColumnDefinitions()
		{
            // Only the time column is added here, so subclasses decide which buildup column
            // follows it.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("BuildupTimeSeries_Time"), 15));
		}
    }
    public class BuildupTimeSeriesAreaNormalizerTableEditorModel : BuildupTimeSeriesTableEditorModel
	{
        public BuildupTimeSeriesAreaNormalizerTableEditorModel(ICollectionFieldListManager aicflm, string stringName,
            NumericPresentationManager anpm,  CollectionEventArgs arguments)
			: base(aicflm, stringName, anpm, arguments)
		{

		}

		protected override void InitializeColumnDefinitions()
		{
			// Calling the base first keeps time as column one; moving this call after the Add
			// would swap the column order.
			base.InitializeColumnDefinitions();
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("BuildupTimeSeries_BuildUpMassPerAreaPerTime"), 15));
		}
	}

    //======================================================================
    public class BuildupTimeSeriesLengthNormalizerTableEditorModel : BuildupTimeSeriesTableEditorModel
	{
        public BuildupTimeSeriesLengthNormalizerTableEditorModel(ICollectionFieldListManager aicflm, string stringName,
            NumericPresentationManager anpm, CollectionEventArgs arguments)
			: base(aicflm, stringName, anpm, arguments)
		{
		}

		protected override void InitializeColumnDefinitions()
		{
			// As in the area variant, the base call comes first so time stays in column one.
			base.InitializeColumnDefinitions();
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("BuildupTimeSeries_BuildUpMassPerLengthPerTime"), 15));

		}
	}
}
