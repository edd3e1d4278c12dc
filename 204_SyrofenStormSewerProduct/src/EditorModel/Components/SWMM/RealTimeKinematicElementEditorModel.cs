/*
 * Editor models for "RTKSet" elements, built on GraphicalSupportElementEditorModelBase. The base
 * model defines one label field and nine unitized numeric fields, arranged in three groups named
 * RapidInflow, ModInfiltration and SlowInfiltration, each with R, T and K attributes. The
 * list-view subclass adds element naming, a single image and a Label-only column layout. The
 * report subclass narrows the model to one element id. All three classes pass their constructor
 * arguments unchanged to the base constructor.
 */
using System;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.EditorModel.Components.SWMM
{
	public class RealTimeKinematicElementEditorModel : GraphicalSupportElementEditorModelBase, IReportEditorModelEx, INamable, IDisposable
	{
		public RealTimeKinematicElementEditorModel(string astringName,
		                                     int aintElementTypeId,
		                                     IModelingElementManager amanager,
		                                     NumericPresentationManager npm,
                                             SupportElementEventChannel channel,
                                             UndoManager undomanager,
                                             IApplicationModel aapplicationmodel)
			: base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
		{
		}

		/// <summary>
		/// Returns a new empty collection whatever ids are passed in, so these elements add no
		/// results sections to a report.
		/// </summary>
		public override ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			return new ReportSectionCollection();
		}

		/// <summary>
		/// The order of the Add calls sets the order of the field definitions: the label comes
		/// first, then each group in R, T, K order.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			FieldDefinitions.Add(NewLabelFieldDefinition(this));
			// One variable is reused for each attribute. Every name must resolve to a field,
			// because its Name and DefaultValue are read straight away.
			IEditField aEditField = null;

			{
				// In every group, R and K use the rainfall hyetograph intensity formatter and T
				// uses the hours duration formatter.
				aEditField = AttributeNamed("RTKSet_RapidInflowR");

				FieldDefinitions.Add(
					new UnitizedDomainFieldDefinition(
						this,
						aEditField,
						aEditField.Name,
						aEditField.DefaultValue,
						NumericPresentationManager[
							NumericFormatterLibrary.GetNumericFormatterName(
							StandardNumericFormatters.RainfallHyetographIntensityNodeEditor)]));


                // T is the only attribute in the group formatted as a duration in hours.
                aEditField = AttributeNamed("RTKSet_RapidInflowT");

                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(
                        this,
                        aEditField,
                        aEditField.Name,
                        aEditField.DefaultValue,
                        NumericPresentationManager[
                            NumericFormatterLibrary.GetNumericFormatterName(
                            StandardNumericFormatters.DurationHours)]));

                aEditField = AttributeNamed("RTKSet_RapidInflowK");

                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(
                        this,
                        aEditField,
                        aEditField.Name,
                        aEditField.DefaultValue,
                        NumericPresentationManager[
                            NumericFormatterLibrary.GetNumericFormatterName(
                            StandardNumericFormatters.RainfallHyetographIntensityNodeEditor)]));
			}

			{
				// The second group repeats the R, T, K pattern and formatters of the first.
				aEditField = AttributeNamed("RTKSet_ModInfiltrationR");

				FieldDefinitions.Add(
					new UnitizedDomainFieldDefinition(
						this,
						aEditField,
						aEditField.Name,
						aEditField.DefaultValue,
						NumericPresentationManager[
							NumericFormatterLibrary.GetNumericFormatterName(
							StandardNumericFormatters.RainfallHyetographIntensityNodeEditor)]));

			    aEditField = AttributeNamed("RTKSet_ModInfiltrationT");

                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(
                        this,
                        aEditField,
                        aEditField.Name,
                        aEditField.DefaultValue,
                        NumericPresentationManager[
                            NumericFormatterLibrary.GetNumericFormatterName(
                            StandardNumericFormatters.DurationHours)]));

                aEditField = AttributeNamed("RTKSet_ModInfiltrationK");

                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(
                        this,
                        aEditField,
                        aEditField.Name,
                        aEditField.DefaultValue,
                        NumericPresentationManager[
                            NumericFormatterLibrary.GetNumericFormatterName(
                            StandardNumericFormatters.RainfallHyetographIntensityNodeEditor)]));
			}

			{
				// The third group follows the same pattern, giving nine numeric fields in total.
				aEditField = AttributeNamed("RTKSet_SlowInfiltrationR");

				FieldDefinitions.Add(
					new UnitizedDomainFieldDefinition(
						this,
						aEditField,
						aEditField.Name,
						aEditField.DefaultValue,
						NumericPresentationManager[
							NumericFormatterLibrary.GetNumericFormatterName(
							StandardNumericFormatters.RainfallHyetographIntensityNodeEditor)]));

			    aEditField = AttributeNamed("RTKSet_SlowInfiltrationT");

                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(
                        this,
                        aEditField,
                        aEditField.Name,
                        aEditField.DefaultValue,
                        NumericPresentationManager[
                            NumericFormatterLibrary.GetNumericFormatterName(
                            StandardNumericFormatters.DurationHours)]));

                aEditField = AttributeNamed("RTKSet_SlowInfiltrationK");

                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(
                        this,
                        aEditField,
                        aEditField.Name,
                        aEditField.DefaultValue,
                        NumericPresentationManager[
                            NumericFormatterLibrary.GetNumericFormatterName(
                            StandardNumericFormatters.RainfallHyetographIntensityNodeEditor)]));
			}
		}
	}

	/// <summary>
	/// A variant for list views that starts at the position of a given element id and shows only
	/// the Label column.
	/// </summary>
	public class RealTimeKinematicElementListViewEditorModel : RealTimeKinematicElementEditorModel
	{
		public RealTimeKinematicElementListViewEditorModel(int id, string astringName,
										int aintElementTypeId,
										IModelingElementManager amanager,
										NumericPresentationManager npm,
                                        SupportElementEventChannel channel,
                                        UndoManager undomanager,
                                        IApplicationModel aapplicationmodel)
			: base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
		{
			// The position is derived from the id, so the view opens on that element rather than
			// at the start.
			Position = InitializePositionFromID(id);
		}

		protected override string NextElementLabel()
		{
            // New elements are labelled from the localized "RTKSet" text, passing the manager to
            // NewElementLabel along with it.
            return UntitledNameLibrary.NewElementLabel(TextManager.Current["RTKSet"], Manager);
		}

		public override int GetIndexOfImageAt(int aposition)
		{
			// Every row uses image index 0, whatever its position.
			return 0;
		}

		protected override void InitializeColumnDefinitions()
		{
			// Clearing first drops any columns added earlier, so the view ends up with just the
			// Label column, 20 wide.
			ColumnDefinitions.Clear();
			ColumnDefinitions.Add(
				new ColumnDefinition(FieldDefinitionNamed("Label"), 20));
		}
	}

	/// <summary>
	/// A variant for reports that is limited to the single element passed as aintId.
	/// </summary>
	public class RealTimeKinematicElementReportEditorModel : RealTimeKinematicElementEditorModel, IReportEditorModelEx, INamable, IDisposable
	{
		public RealTimeKinematicElementReportEditorModel(string astringName,
		                                     int aintElementTypeId,
		                                     IModelingElementManager amanager,
		                                     NumericPresentationManager npm,
                                             SupportElementEventChannel channel,
                                             UndoManager undomanager,
		                                     int aintId,
                                             IApplicationModel aapplicationmodel)
			: base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
		{
			// The base constructor has already run, so the collection is cleared here and then
			// filled. After this, it holds exactly aintId.
			ElementIds.Clear();
			ElementIds.Add(aintId);

			// Position 0 selects that single id, the only entry in the collection.
			Position = 0;
		}

		protected override void InitializeElementIds()
		{
			// Only creates an empty collection. The constructor then adds the one id this report
			// covers.
			ElementIds = new HmIDCollection();
		}
	}
}
