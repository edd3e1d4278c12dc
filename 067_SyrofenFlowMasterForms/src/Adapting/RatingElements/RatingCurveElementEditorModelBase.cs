/*
 * Builds the setup for a worksheet's rating curve and computes its lines. The constructor keeps
 * the selectable inputs that can be plotted against and records each one's property name, storage
 * unit, formatter and display unit in parallel lists. It also records the plot values and their
 * property names. Both lists go to a RatingCurveSetupElementManager, in the same order.
 * GenerateGraphLines maps the labels chosen in the setup back to those indices. For each point it
 * asks the subclass for a fresh rating element and reads the plotted value by reflection. It
 * converts the point to display units, stores everything in the manager's first element and raises
 * the process events as it goes.
 */
using System;
using System.Collections;
using System.Reflection;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;

namespace Syrofen.FlowMaster.Adapting.RatingElements
{
	/// <summary>
	/// A worksheet's rating curve: one value of the worksheet plotted against one of its inputs
	/// over a range, with the worksheet's other values; for a family of curves, one curve for each
	/// value of a second input. The points come from rating elements, as the rating table's rows
	/// do.
	/// </summary>
	public abstract class RatingCurveElementEditorModelBase : IProcessInProgress
	{
		/// <summary>
		/// Supplies the rating element field names, the number field definitions used for units,
		/// and the current worksheet element whose label becomes the curve's notes.
		/// </summary>
		private FlowMasterElementEditorModel m_worksheetElementEditorModel;
		private string m_name;
		private RatingCurveElementManager m_ratingCurveElementManager;
		private NumericPresentationManager m_numericPresentationManager;
		private WorksheetSolveFor m_solveFor;
		/// <summary>
		/// These five input lists grow together in the constructor, one entry per usable input, so
		/// index i means the same input in each; Conversion and GenerateGraphLines depend on that
		/// alignment.
		/// </summary>
		private ArrayList m_vsVaryingIDs = new ArrayList();
		private ArrayList m_vsVaryingNames = new ArrayList();
		/// <summary>
		/// Plot IDs and the property names read for them, aligned by index the same way.
		/// </summary>
		private ArrayList m_plotIDs = new ArrayList();
		private ArrayList m_plotNames = new ArrayList();
		private ArrayList m_supportedVsVaryingUnits = new ArrayList();
		private ArrayList m_supportedVsVaryingNumericFormatters = new ArrayList();
		private ArrayList m_storageVsVaryingUnits = new ArrayList();
		private RatingCurveSetupElementManager m_ratingCurveSetupElementManager;
		private RatingCurveSetupElementEditorModel m_ratingCurveSetupElementEditorModel;
		/// <summary>
		/// Set by OnProcess before each event, so handlers read the current progress through
		/// ProgressValue.
		/// </summary>
		private int m_progressValue;
		private string m_progressDescription = string.Empty;

		public event EventHandler ProcessStarted;
		public event EventHandler ProcessFinished;
		public event ExceptionEventHandler ProcessFailed;
		public event EventHandler ProcessUpdated;

		/// <summary>
		/// plotFieldIDs are the values that may be plotted (the unknown among them); the inputs it
		/// may be plotted against are the worksheet's number inputs other than the unknown.
		/// </summary>
		protected RatingCurveElementEditorModelBase(FlowMasterElementEditorModel worksheetElementEditorModel, ArrayList plotFieldIDs, ArrayList selectableFieldIDs,
			string name, int elementTypeID, RatingCurveElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel,
			UndoManager undoManager, WorksheetSolveFor solveFor, SelectedFrictionMethod frictionMethod)
		{
			m_worksheetElementEditorModel = worksheetElementEditorModel;
			m_name = name;
			m_ratingCurveElementManager = manager;
			m_numericPresentationManager = npm;
			m_solveFor = solveFor;

			// Names are matched to selectableFieldIDs by position, and the loop stops at the
			// shorter of the two: with five IDs and four names only the first four IDs are
			// considered.
			string[] names = worksheetElementEditorModel.RatingElementFieldNames;
			ArrayList vsVaryingLabels = new ArrayList();
			for (int i = 0; i < selectableFieldIDs.Count && i < names.Length; i++)
			{
				int id = (int)selectableFieldIDs[i];
				UnitizedDomainFieldDefinition fieldDefinition = worksheetElementEditorModel.NumberFieldDefinition(names[i]);
				// Skipped: -1 entries, the unknown being solved for, fields without a number
				// definition (no unit to convert), and repeats of an ID already kept; all adds
				// below happen together, so a skip never misaligns the lists.
				if (id == -1 || id == (int)solveFor || fieldDefinition == null || m_vsVaryingIDs.Contains(id))
					continue;
				m_vsVaryingIDs.Add(id);
				m_vsVaryingNames.Add(names[i]);
				vsVaryingLabels.Add(FieldLabel(id));
				m_storageVsVaryingUnits.Add(fieldDefinition.StorageUnit);
				// The display unit of the formatter chosen for the field's attribute and storage
				// unit is the unit the setup form offers for this input.
				NumericFormatter formatter = FlowMasterElementEditorModel.FormatterFor(npm, fieldDefinition.GetAttribute().Name, fieldDefinition.StorageUnit.UnitIndex);
				m_supportedVsVaryingNumericFormatters.Add(formatter);
				m_supportedVsVaryingUnits.Add(formatter.DisplayUnit);
			}
			ArrayList plotLabels = new ArrayList();
			foreach (object plotFieldID in plotFieldIDs)
			{
				// Convert.ToInt32 accepts boxed ints as well as WorksheetSolveFor values; repeated
				// IDs keep their first position.
				int id = Convert.ToInt32(plotFieldID);
				if (m_plotIDs.Contains(id))
					continue;
				m_plotIDs.Add(id);
				// The enum member name doubles as the property read from a rating element and the
				// number field looked up later; VNotchWeirRoughness is the one ID mapped to
				// another name.
				m_plotNames.Add(id == (int)WorksheetSolveFor.VNotchWeirRoughness ? "VNotchWeirCoefficient" : ((WorksheetSolveFor)id).ToString());
				plotLabels.Add(FieldLabel(id));
			}
			// Labels go to the setup manager in the same order as the IDs above, which is what
			// lets GenerateGraphLines turn a label's position back into an index into these lists.
			m_ratingCurveSetupElementManager = new RatingCurveSetupElementManager(m_vsVaryingIDs, m_plotIDs, vsVaryingLabels, plotLabels);
			m_ratingCurveSetupElementEditorModel = new RatingCurveSetupElementEditorModel(this);
		}

		#region Properties

		public string Name { get { return m_name; } }

		public string Label { get { return TextManager.Current["fmRatingCurve"]; } }

		public NumericPresentationManager NumericPresentationManager
		{
			get { return m_numericPresentationManager; }
		}

		public RatingCurveSetupElementManager RatingCurveSetupElementManager
		{
			get { return m_ratingCurveSetupElementManager; }
		}

		public RatingCurveSetupElementEditorModel RatingCurveSetupElementEditorModel
		{
			get { return m_ratingCurveSetupElementEditorModel; }
		}

		/// <summary>
		/// The display units, formatters and storage units of the inputs a curve may be plotted
		/// against, in the order of the manager's SupportedVsVaryingIDs.
		/// </summary>
		public ArrayList SupportedVsVaryingUnits { get { return m_supportedVsVaryingUnits; } }
		public ArrayList SupportedVsVaryingNumericFormatters { get { return m_supportedVsVaryingNumericFormatters; } }
		public ArrayList StorageVsVaryingUnits { get { return m_storageVsVaryingUnits; } }

		/// <summary>
		/// The calculated curves.
		/// </summary>
		public RatingCurveElement CurrentElement
		{
			// Assumes the manager already holds an element; GenerateGraphLines overwrites this
			// one's lines and labels rather than adding a new element.
			get { return (RatingCurveElement)m_ratingCurveElementManager.Elements()[0]; }
		}

		public int ProgressValue
		{
			get { return m_progressValue; }
			set { m_progressValue = value; }
		}

		public string ProgressDescription
		{
			get { return m_progressDescription; }
			set { m_progressDescription = value; }
		}

		public bool AllowCancel { get { return false; } }

		#endregion

		#region Methods

		/// <summary>
		/// AllowCancel is false, so there is nothing to stop here.
		/// </summary>
		public void CancelProcess(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Calculates the curves of the current setup into CurrentElement: each line a list of
		/// points (double[] { x, y }) in display units. The inputs are named by their labels, as the
		/// setup form shows them. False when a range has no steps.
		/// </summary>
		public bool GenerateGraphLines(SelectedFrictionMethod frictionMethod, ArrayList fieldValues, string vsLabel, string varyingLabel, string plotLabel)
		{
			// A label not in the setup manager's lists gives -1 and an early false, before any
			// process event is raised.
			RatingCurveSetupElement setup = m_ratingCurveSetupElementManager.CurrentElement;
			int vsIndex = m_ratingCurveSetupElementManager.SupportedVsVaryingLabels.IndexOf(vsLabel);
			int plotIndex = m_ratingCurveSetupElementManager.SupportedPlotLabels.IndexOf(plotLabel);
			if (vsIndex < 0 || plotIndex < 0)
				return false;
			// x values from the setup's minimum, maximum and increment, through the rating table's
			// step helper.
			ArrayList vsValues = RatingTableElementEditorModelBase.Steps(setup.MinimumVs, setup.MaximumVs, setup.IncrementVs);
			ArrayList varyingValues = new ArrayList();
			int varyingIndex = -1;
			// A family needs the second label to be found too, and its range gives one curve per
			// value.
			if (setup.FamilyOfCurves)
			{
				varyingIndex = m_ratingCurveSetupElementManager.SupportedVsVaryingLabels.IndexOf(varyingLabel);
				if (varyingIndex < 0)
					return false;
				varyingValues = RatingTableElementEditorModelBase.Steps(setup.MinimumVarying, setup.MaximumVarying, setup.IncrementVarying);
			}
			else
			{
				// A single NaN makes the outer loop run once; varyingIndex stays -1, so the NaN is
				// never written into an element and no legend entry is made.
				varyingValues.Add(double.NaN);
			}
			// Fewer than two x values can't draw a line. Every false return comes before
			// ProcessStarted, so listeners only see started/finished pairs.
			if (vsValues.Count < 2)
				return false;

			string[] names = m_worksheetElementEditorModel.RatingElementFieldNames;
			NumericConversionHandler vsConversion = Conversion(vsIndex);
			// With no number field for the plot name there is no conversion: y values stay as read
			// and the axis label carries no unit.
			UnitizedDomainFieldDefinition plotField = m_worksheetElementEditorModel.NumberFieldDefinition((string)m_plotNames[plotIndex]);
			NumericConversionHandler plotConversion = plotField == null ? null : new NumericConversionHandler(plotField.StorageUnit,
				FlowMasterElementEditorModel.FormatterFor(m_numericPresentationManager, plotField.GetAttribute().Name, plotField.StorageUnit.UnitIndex));

			OnProcess(ProcessStarted, 0);
			ArrayList lines = new ArrayList();
			ArrayList legend = new ArrayList();
			for (int v = 0; v < varyingValues.Count; v++)
			{
				ArrayList line = new ArrayList();
				foreach (double vsValue in vsValues)
				{
					// Each point gets a fresh element, filled from the worksheet's values and
					// prepared by the subclass. The varying and x inputs are written last, so they
					// are the values in place when the plotted property is read.
					RatingElementBase ratingElement = NewRatingElement();
					RatingTableElementEditorModelBase.InitializeRatingElement(ratingElement, m_solveFor, frictionMethod, names, fieldValues);
					PrepareRatingElement(ratingElement);
					if (varyingIndex >= 0)
						RatingTableElementEditorModelBase.SetRatingElementValue(ratingElement, (string)m_vsVaryingNames[varyingIndex], varyingValues[v]);
					RatingTableElementEditorModelBase.SetRatingElementValue(ratingElement, (string)m_vsVaryingNames[vsIndex], vsValue);
					double plotValue = PlotValue(ratingElement, (string)m_plotNames[plotIndex]);
					// Points that don't solve are dropped, so a line may hold fewer points than
					// vsValues, or none; the line is still added, keeping lines and legend entries
					// in step.
					if (double.IsNaN(plotValue) || double.IsInfinity(plotValue))
						continue;
					line.Add(new double[] {
						vsConversion.ViewDoubleFromStorageDouble(vsValue),
						plotConversion == null ? plotValue : plotConversion.ViewDoubleFromStorageDouble(plotValue) });
				}
				lines.Add(line);
				// Legend text is "label = value unit", e.g. "Width = 2 ft" when the formatter
				// shows 2 and the unit's short label is ft.
				if (varyingIndex >= 0)
				{
					NumericConversionHandler varyingConversion = Conversion(varyingIndex);
					legend.Add(varyingLabel + " = " + varyingConversion.ViewStringFromStorageDouble((double)varyingValues[v]) + " " + varyingConversion.Formatter.DisplayUnit.ShortLabel);
				}
				// Integer percentage of curves done: with three curves 33, 66, 100; a single curve
				// reports 100 at once.
				OnProcess(ProcessUpdated, (v + 1) * 100 / varyingValues.Count);
			}

			// The results replace whatever the element held from an earlier run. IsVarying and
			// VaryingLabel are set only for a family, and the axis labels append the display unit
			// in brackets.
			RatingCurveElement curve = CurrentElement;
			curve.Lines = lines;
			curve.LegendArray = legend;
			curve.IsVarying = varyingIndex >= 0;
			curve.XLabel = vsLabel + " (" + vsConversion.Formatter.DisplayUnit.ShortLabel + ")";
			curve.YLabel = plotConversion == null ? plotLabel : plotLabel + " (" + plotConversion.Formatter.DisplayUnit.ShortLabel + ")";
			curve.VaryingLabel = varyingIndex >= 0 ? varyingLabel : string.Empty;
			curve.Title = plotLabel + " " + TextManager.Current["fmVs"] + " " + vsLabel;
			curve.Notes = ((IEditLabeled)m_worksheetElementEditorModel.CurrentElement).Label;
			// Raised only after the element is filled, so handlers see the finished curve.
			OnProcess(ProcessFinished, 100);
			return true;
		}

		/// <summary>
		/// A new rating element of the worksheet's type.
		/// </summary>
		protected abstract RatingElementBase NewRatingElement();

		/// <summary>
		/// Gives a rating element what the worksheet's values don't hold (an irregular section's
		/// geometry); nothing by default.
		/// </summary>
		protected virtual void PrepareRatingElement(RatingElementBase ratingElement)
		{
		}

		/// <summary>
		/// The index comes from the setup manager's label lists, which share the order of the
		/// storage unit and formatter lists.
		/// </summary>
		private NumericConversionHandler Conversion(int vsVaryingIndex)
		{
			return new NumericConversionHandler((Unit)m_storageVsVaryingUnits[vsVaryingIndex], (NumericFormatter)m_supportedVsVaryingNumericFormatters[vsVaryingIndex]);
		}

		/// <summary>
		/// Reads a public property named after the plot field. An element without NormalDepth falls
		/// back to Depth, and no such property gives NaN. A getter that throws reaches here wrapped
		/// in TargetInvocationException and also gives NaN, so the caller drops that point.
		/// </summary>
		private static double PlotValue(RatingElementBase ratingElement, string name)
		{
			PropertyInfo property = ratingElement.GetType().GetProperty(name);
			if (property == null && name == "NormalDepth")
				property = ratingElement.GetType().GetProperty("Depth");
			if (property == null)
				return double.NaN;
			try
			{
				return Convert.ToDouble(property.GetValue(ratingElement, null));
			}
			catch (TargetInvocationException)
			{
				return double.NaN;
			}
		}

		private static string FieldLabel(int id)
		{
			// Enum value to its text reference, then to the localised label shown in the setup
			// form.
			return TextManager.Current[EnumStringReference.Instance.GetReference((WorksheetSolveFor)id)];
		}

		private void OnProcess(EventHandler handler, int progress)
		{
			// Progress is stored before raising, so a handler reading ProgressValue sees the value
			// for this event; a null handler means no subscribers.
			m_progressValue = progress;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		#endregion
	}
}
