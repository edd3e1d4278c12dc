/*
 * Form model for the dialog that builds a rainfall curve from an IDF storm event group. Element
 * holds the user's settings and the chosen library reference. EditorModel presents them and
 * carries an Edit command that opens the engineering-library picker. Picking a group replaces
 * Element.Reference and refreshes the editor model. Validate then checks the settings against the
 * first storm event's IDF time column and returns the first problem found as a localized message,
 * or null when everything passes.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.EngineeringLibrary;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.StormDerivedEngine.Support.StormEvents;

namespace Syrofen.StormSewer.Application.StormEvents
{
	public class BuildRNFFromIDFElementEditorFormModel : SyrofenFormModel
	{
		/// <summary>
		/// Created on first access to EditorModel; disposed and cleared in Dispose.
		/// </summary>
		private BuildRNFFromIDFElementEditorModel m_editorModel;
		/// <summary>
		/// Created on first access to Element and kept for the life of this form model. Dispose
		/// does not release it.
		/// </summary>
		private BuildRNFFromIDFElement m_element;


		public BuildRNFFromIDFElementEditorFormModel(IApplicationModel aapplicationModel) : base("BuildRNFFromIDFElementEditorFormModel", aapplicationModel) {}

		public override void Dispose()
		{
			if (m_editorModel != null)
			{
				m_editorModel.Dispose();
			}
			m_editorModel = null;
			base.Dispose();
		}

		/// <summary>
		/// Checks run in a fixed order and the first failure returns its message, so at most one
		/// problem is reported per call.
		/// </summary>
		public string Validate()
		{
			if (Element.Reference == null)
			{
				return TextManager.Current["BuildRNFValidation_NoReferenceSelected"];
			}

			// Only the storm event at index 0 of the referenced group is examined; the other storm
			// events are not checked.
			IField stormEventCollectionField = Element.Reference.EngineeringReferenceField("StormEventsCollection");
			ICollectionFieldListManager stormEventCollection = stormEventCollectionField.GetValue(Element.Reference.Id) as ICollectionFieldListManager;
			if (stormEventCollection.Count == 0)
			{
				return TextManager.Current["BuildRNFValidation_NoCurves"];
			}

			IField idfCurveField = stormEventCollection.Field("IDFCurve");
			ICollectionFieldListManager idfCurveCollection = idfCurveField.GetValue(0) as ICollectionFieldListManager;
			IUnitizedField timeField = idfCurveCollection.Field("IDFCurve_IDFTime") as IUnitizedField;
			// Switching the working unit to seconds makes every GetDoubleValue below return
			// seconds. MinimumTd and Duration are compared to them directly and formatted as
			// Unit.Seconds.
			timeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
			if (idfCurveCollection.Count == 0)
			{
				return TextManager.Current["BuildRNFValidation_NoCurveData"];
			}

			// Example: if the IDF times run from 300 s to 7200 s, a MinimumTd of 60 s fails here
			// and 300 s passes. The message shows both values in the Ang0 formatter's display
			// unit.
			if (Element.MinimumTd < timeField.GetDoubleValue(0))
			{
				NumericFormatter minimumTdDisplayFormatter = CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Ang0)];
				string timeValue = minimumTdDisplayFormatter.StringFromDoubleUnit(timeField.GetDoubleValue(0), UnitConversionManager.Current.UnitAt(timeField.WorkingUnitIndex));
				string minimumTdValue = minimumTdDisplayFormatter.StringFromDoubleUnit(Element.MinimumTd, Unit.Seconds);
				return TextManager.Current["BuildRNFValidationMinimumTdLessThanFirstTimeValue", minimumTdValue, timeValue, minimumTdDisplayFormatter.DisplayUnit.Label];
			}
			// The last row (Count - 1) is treated as the largest time, so with the same 300 to
			// 7200 s curve a MinimumTd of 9000 s is rejected.
			if (Element.MinimumTd > timeField.GetDoubleValue(idfCurveCollection.Count - 1))
			{
				NumericFormatter minimumTdDisplayFormatter = CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Ang0)];
				string timeValue = minimumTdDisplayFormatter.StringFromDoubleUnit(timeField.GetDoubleValue(idfCurveCollection.Count - 1), UnitConversionManager.Current.UnitAt(timeField.WorkingUnitIndex));
				string minimumTdValue = minimumTdDisplayFormatter.StringFromDoubleUnit(Element.MinimumTd, Unit.Seconds);
				return TextManager.Current["BuildRNFValidationMinimumTdGreaterThanLastTimeValue", minimumTdValue, timeValue, minimumTdDisplayFormatter.DisplayUnit.Label];
			}

			// Fewer than 10 steps is rejected: 9 fails and 10 passes.
			if (Element.NumberSteps < 10)
			{
				return TextManager.Current["BuildRNFValidation_NumberStepsInvalid"];
			}

			// Only an exact zero is rejected here. The only other duration check is the upper
			// bound below.
			if (Element.Duration == 0)
			{
				NumericFormatter durationDisplayFormatter = CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Ang0)];
				return TextManager.Current["BuildRNFValidation_DurationInvalid", durationDisplayFormatter.DisplayUnit.Label];
			}
			// Duration must not exceed the last IDF time. A duration equal to that time passes.
			if (Element.Duration > timeField.GetDoubleValue(idfCurveCollection.Count - 1))
			{
				NumericFormatter durationDisplayFormatter = CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Ang0)];
				string timeValue = durationDisplayFormatter.StringFromDoubleUnit(timeField.GetDoubleValue(idfCurveCollection.Count - 1), UnitConversionManager.Current.UnitAt(timeField.WorkingUnitIndex));
				string lengthValue = durationDisplayFormatter.StringFromDoubleUnit(Element.Duration, Unit.Seconds);
				return TextManager.Current["BuildRNFValidation_DurationGreaterLastTimeValue", lengthValue, timeValue, durationDisplayFormatter.DisplayUnit.Label];
			}

			// Null means valid; callers treat any string as the error to show.
			return null;
		}

		public BuildRNFFromIDFElementEditorModel EditorModel
		{
			get
			{
				if (m_editorModel == null)
				{
					// The Edit command is bound to SelectToCreateFromStormEvent, so pressing it in
					// the editor opens the library picker for this same Element.
					m_editorModel = new BuildRNFFromIDFElementEditorModel("BuildRNFFromIDF", DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, Element, new CommandItem(TextManager.Current["Edit"], new SimpleCommand(SelectToCreateFromStormEvent)));
				}
				return m_editorModel;
			}
		}

		private void SelectToCreateFromStormEvent()
		{
			// The picker is opened on the storm event group library and limited to data nodes.
			StormSewerEngineeringLibraryEditorFormModel engineeringLibraryFormModel = new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel, true, "StormEventGroupLibrary", new Syrofen.Framework.Windows.Forms.Adapting.EngineeringLibraryExplorerTreeNodeType[] { Syrofen.Framework.Windows.Forms.Adapting.EngineeringLibraryExplorerTreeNodeType.Data }, false);
			StormSewerEngineeringLibrariesForm stormSewerEngineeringLibrariesForm = new StormSewerEngineeringLibrariesForm(engineeringLibraryFormModel);

			IEngineeringReference engineeringReference = null;
			// A reference is taken only when the dialog returns OK and the selection is an
			// engineering reference. Any other outcome leaves it null.
			if (FormLibrary.ShowDialog(stormSewerEngineeringLibrariesForm, DomainApplicationModel.UserInterface.OwnerWindow, false) == System.Windows.Forms.DialogResult.OK && stormSewerEngineeringLibrariesForm.SelectedEngineeringElement is IEngineeringReference)
			{
				engineeringReference = (IEngineeringReference) stormSewerEngineeringLibrariesForm.SelectedEngineeringElement;
			}

			// The form is disposed before its selection is used further, so the reference has to
			// be copied out first.
			stormSewerEngineeringLibrariesForm.Dispose();

			if (engineeringReference != null)
			{
				IField typeField = engineeringReference.EngineeringReferenceField("StormEventGroupType");
				// Depth and Intensity groups are refused with an info message and the reference is
				// dropped. Every other group type is accepted.
				if ((StormEventGroupType)(typeField.GetValue(engineeringReference.Id)) == StormEventGroupType.Depth || (StormEventGroupType)(typeField.GetValue(engineeringReference.Id)) == StormEventGroupType.Intensity)
				{
					MessageBoxLibrary.ShowInfo(ApplicationModel.UserInterface.OwnerWindow as System.Windows.Forms.IWin32Window, TextManager.Current["ImportFromStormEvent_InvalidTypeMsg"], TextManager.Current["ImportFromStormEvent_InvalidTypeTitle"]);
					engineeringReference = null;
				}
			}

			// This runs even when nothing valid was chosen. Cancelling or picking a refused type
			// therefore clears any earlier reference, which the refresh then shows.
			Element.Reference = engineeringReference;
			EditorModel.Refresh();
		}

		public BuildRNFFromIDFElement Element
		{
			get
			{
				if (m_element == null)
				{
					m_element = new BuildRNFFromIDFElement();
				}
				return m_element;
			}
		}
	}
}
