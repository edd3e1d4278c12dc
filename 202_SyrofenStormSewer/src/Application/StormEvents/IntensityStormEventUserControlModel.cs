/*
 * Backs the editor for storm events in the active group. IntensityStormEventUserControlModel
 * lazily reads the storm-event collection from a support-element field, wraps it in an editor
 * model, and on commit writes it back through an undoable field-modified action on the project's
 * undo manager. Reset and FullRefresh dispose the cached editor model so the next property read
 * rebuilds it. The same file holds the form model for curve time settings, which validates start,
 * increment and end times and the return event and compares them with a saved snapshot, plus a
 * depth-curve variant that swaps in its own element and editor model through two virtual factory
 * methods.
 */
using System;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Drawing;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.EditorModel.Collections.StormEvents;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Application.EngineeringLibrary;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewer.Support.StormEvents;
using System.Collections.Generic;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Support.Library;
using System.Windows.Forms;
using Syrofen.Support;

namespace Syrofen.StormSewer.Application.StormEvents
{
	public class IntensityStormEventUserControlModel : IDFStormEventUserControlModelBase
	{
		/// <summary>
		/// Support element type passed to the field manager, the report editor model and each
		/// undoable action, so all of them address the same kind of storm-event data.
		/// </summary>
		const int StormEventElementType = 105;

		/// <summary>
		/// Resolved once by StormEventsCollectionField and not cleared by Reset, so it survives
		/// reloads.
		/// </summary>
		IEditField m_fieldStormEventsCollection = null;
		/// <summary>
		/// Collection read from the field for the active group; Reset sets it to null so the next
		/// read goes back to the field, while FullRefresh stores the editor model's own list here
		/// instead.
		/// </summary>
		ICollectionFieldListManager m_stormEvents = null;

		/// <summary>
		/// Built lazily by IntensityStormEventsEditorModel; Reset and FullRefresh dispose it and
		/// set it to null.
		/// </summary>
		IntensityStormEventsCollectionEditorModel m_editorModelIntensityStormEvents = null;

		#region Constructors and destructors

		public IntensityStormEventUserControlModel(IApplicationModel aapplicationModel, IMessageHandler messageHandler, IDFStormEventsEditorFormModel formModel)
			: base("IntensityStormEventUserControlModel", aapplicationModel, messageHandler, formModel)
		{
			
		}

		#endregion

		#region Public methods

		/// <summary>
		/// The generator form works on the same cached collection as this editor, at the given
		/// insert position.
		/// </summary>
		public GenerateChicagoStormEventFormModel NewGenerateChicagoStormEventFormModel(int position, bool isNew)
		{
			return new GenerateChicagoStormEventFormModel(DomainApplicationModel, StormEventsCollection, position, isNew);
		}

		/// <summary>
		/// The current project must derive from ProjectBase, or the cast throws.
		/// </summary>
		public void MakeDirty()
		{
			((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
		}

		/// <summary>
		/// Reloading only discards the cached editor model and collection; both are rebuilt from
		/// the stored field on next access.
		/// </summary>
		public override void ForceReload()
		{
			Reset();
		}

        public override bool  HasResults()
        {
            // Reading IntensityStormEventsEditorModel creates the editor model if none is cached,
            // so this check can build it.
            return IntensityStormEventsEditorModel.Count > 0;
        }

		/// <summary>
		/// Returns null when there is no first table or it has no rows; otherwise builds a
		/// single-storm-event report from the first table and the graph and wraps its one generator
		/// in a generic report model. The first table must be a
		/// CollectionElementTableEditorModelBase and the graph an IGraphModel, or the casts throw.
		/// </summary>
		public override IReportModel NewReportModel(object graph, params ITableEditorModel[] tables)
		{
			if (tables.Length == 0 || tables[0].Count == 0)
			{
				return null;
			}

			IReportEditorModelEx reportEditorModel = new Syrofen.StormSewer.EditorModel.StormEvents.SingleStormEventReportEditorModel(
				this.ActiveStormEventGroupID,
				StormEventElementType, 
				StormEventGroupManager,
				CurrentNumericPresentationManager, 
				new SupportElementEventChannel(), 
				DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, 
				DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject,
				(CollectionElementTableEditorModelBase) tables[0],
				(IGraphModel)graph,
				"StormEventIntensities");
			ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();

			reportGenerators.Add(reportEditorModel.NewReportGenerator(this.ActiveStormEventGroupID));

			IReportModel reportModel = new Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators);

			return reportModel;
		}


		/// <summary>
		/// Only when the editor model's Commit returns more than zero is the collection written
		/// back to the field through an undoable action, so an editor that returns zero adds no
		/// undo step.
		/// </summary>
		public override void Commit()
		{
			if(IntensityStormEventsEditorModel.Commit() > 0)
			{
				UndoableSupportFieldModifiedAction action2 = new UndoableSupportFieldModifiedAction(
					StormEventElementType,
					this.ActiveStormEventGroupID,
					this.StormEventsCollectionField, StormEventsCollection,
					(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet);
				action2.DoAction(DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);
			}
		}

		/// <summary>
		/// Same undoable write as Commit, but without committing the editor model or checking its
		/// result, so the field is written with the cached collection as it stands.
		/// </summary>
		public void ForceCommit()
		{
			//Force the commit to occur
			UndoableSupportFieldModifiedAction action2 = new UndoableSupportFieldModifiedAction(
				StormEventElementType,
				this.ActiveStormEventGroupID,
				this.StormEventsCollectionField, StormEventsCollection,
				(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet);
			action2.DoAction(DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);
		}

		/// <summary>
		/// Drops the editor model and the cached collection so both are rebuilt from the stored
		/// field; the cached field reference is kept.
		/// </summary>
		public override void Reset()
		{
			if (m_editorModelIntensityStormEvents != null)
				m_editorModelIntensityStormEvents.Dispose();
			m_editorModelIntensityStormEvents = null;

			m_stormEvents = null;
			
		}

		/// <summary>
		/// When allowCommit is true, the property read creates the editor model if needed, so the
		/// following branch then always runs. The editor model's current list is kept as the cached
		/// collection before disposal, so the rebuilt editor model works on that list rather than
		/// rereading the field.
		/// </summary>
		public override void FullRefresh(int id, bool allowCommit)
		{
			if(allowCommit)
			{
				this.IntensityStormEventsEditorModel.Commit();
			}
			if(m_editorModelIntensityStormEvents != null)
			{
				// Read before Dispose, while the editor model is still usable.
				m_stormEvents = IntensityStormEventsEditorModel.CollectionFieldListManager;
				m_editorModelIntensityStormEvents.Dispose();
			}
			
			m_editorModelIntensityStormEvents = null;
		}

		public StormEventCurveTimeSettingsElementEditorFormModel NewStormEventCurveTimeSettingsElementEditorFormModel(string title, bool readOnly)
		{
			return new StormEventCurveTimeSettingsElementEditorFormModel("StormEventCurveTimeSettings", title, DomainApplicationModel, readOnly);
		}

		public IGraphModel NewGraphModel()
		{
			return IntensityStormEventsEditorModel.GraphModel();
		}

		/// <summary>
		/// Shows the engineering library browser limited to storm-event libraries and returns the
		/// chosen reference, or null if the dialog is not confirmed with OK, the selection is not
		/// an IEngineeringReference, or its StormEventDataType differs from the requested type; in
		/// that last case the user is shown an info message first.
		/// </summary>
		public IEngineeringReference SelectToCreateFromStormEvent(StormEventDataType stormEventType)
		{
			StormSewerEngineeringLibraryEditorFormModel editorFormModel = 
				new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel, 
				true, 
				"StormEvent", 
				new EngineeringLibraryExplorerTreeNodeType[] {EngineeringLibraryExplorerTreeNodeType.EngineeringLibraryFile},
				false);
			StormSewerEngineeringLibrariesForm stormSewerEngineeringLibrariesForm = new StormSewerEngineeringLibrariesForm(editorFormModel);

			IEngineeringReference reference = null;

			if (FormLibrary.ShowDialog(stormSewerEngineeringLibrariesForm, DomainApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
			{
				if (stormSewerEngineeringLibrariesForm.SelectedEngineeringElement is IEngineeringReference)
					reference = (IEngineeringReference) stormSewerEngineeringLibrariesForm.SelectedEngineeringElement;
			}

			// The form is disposed before the reference is examined; the reference was already
			// copied to a local.
			stormSewerEngineeringLibrariesForm.Dispose();

			if (reference != null)
			{
				IField stormEventField = reference.EngineeringReferenceField("StormEventDataType");

				// The stored value is cast straight to StormEventDataType, so the field must hold
				// that enum for the reference's Id.
				if ((StormEventDataType)stormEventField.GetValue(reference.Id) != stormEventType)
				{
					MessageBoxLibrary.ShowInfo(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["ImportFromStormEvent_InvalidTypeMsg"], TextManager.Current["ImportFromStormEvent_InvalidTypeTitle"]);
					reference = null;
				}
			}
			return reference;
		}

		/// <summary>
		/// Same selection dialog as SelectToCreateFromStormEvent but for DimensionlessRainfallCurve
		/// libraries, with no type check; ValidateDimensionlessRainfallCurve checks such a
		/// reference.
		/// </summary>
		public IEngineeringReference SelectToCreateFromDictionary()
		{
			StormSewerEngineeringLibraryEditorFormModel editorFormModel = 
				new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel, 
				true, 
				"DimensionlessRainfallCurve", 
				new EngineeringLibraryExplorerTreeNodeType[] {EngineeringLibraryExplorerTreeNodeType.EngineeringLibraryFile},
				false);
			StormSewerEngineeringLibrariesForm stormSewerEngineeringLibrariesForm = new StormSewerEngineeringLibrariesForm(editorFormModel);

			IEngineeringReference reference = null;

			if (FormLibrary.ShowDialog(stormSewerEngineeringLibrariesForm, DomainApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
			{
				if (stormSewerEngineeringLibrariesForm.SelectedEngineeringElement is IEngineeringReference)
					reference = (IEngineeringReference) stormSewerEngineeringLibrariesForm.SelectedEngineeringElement;
			}

			stormSewerEngineeringLibrariesForm.Dispose();

			return reference;
		}

		/// <summary>
		/// Accepts a reference only from a DimensionlessRainfallCurve library whose
		/// DimensionlessDepth values never decrease from one row to the next; equal neighbours
		/// pass. On failure message holds the reason, on success it is null. Example: depths 0,
		/// 0.4, 0.3 fail at i = 2, reported as row 3 because the message uses one-based numbering.
		/// </summary>
		public bool ValidateDimensionlessRainfallCurve(IEngineeringReference reference, out string message)
		{            
			if (reference.EngineeringLibrary.EngineeringLibraryTypeName != "DimensionlessRainfallCurve")
			{
				message = TextManager.Current["ImportDimCurve_InvalidReference"];
				return false;
			}

			IField libraryDataField = reference.EngineeringReferenceField("DimensionlessDepthsList");
			ICollectionFieldListManager dimensionlessDepthsList = (ICollectionFieldListManager) libraryDataField.GetValue(reference.Id);
			IUnitizedField scratchField = dimensionlessDepthsList.Field("DimensionlessDepth") as IUnitizedField;
			// Values are read in the unitless unit, so the comparison does not depend on the
			// field's earlier working unit.
			scratchField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;

			// Starts at 1 to compare each row with the one before; a list with zero or one row
			// passes.
			for (int i = 1; i < dimensionlessDepthsList.Count; i++)
			{
				if (scratchField.GetDoubleValue(i) < scratchField.GetDoubleValue(i - 1))
				{
					message = TextManager.Current["ImportDimCurve_NonIncrementingDepth", (i + 1).ToString()];
					return false;
				}
			}

			message = null;
			return true;
		}

		public GeneratedDepthStormEventFormModel NewGeneratedDepthStormEventFormModel(bool isReadOnly, bool regenerating, IEngineeringReference reference)
		{
			return new GeneratedDepthStormEventFormModel(DomainApplicationModel, isReadOnly, regenerating, true, reference);
		}

		/// <summary>
		/// An event counts as generated if either StormEvent_WasConstructed or
		/// ChicagoStormType_WasConstructed is set at that index; both fields must hold booleans or
		/// the casts throw.
		/// </summary>
		public bool IsGenerated(int index)
		{
			IField generatedField = StormEventsCollection.Field("StormEvent_WasConstructed");
			IField chicagoGeneratedField = StormEventsCollection.Field("ChicagoStormType_WasConstructed");
			return (bool)generatedField.GetValue(index) || (bool)chicagoGeneratedField.GetValue(index);
		}

		#endregion

		#region Public properties
		/// <summary>
		/// Built on first read from the cached collection and the active group. Only when
		/// ResetStormEventTypes reports a change is the collection written back to the field, and
		/// that write goes straight to the field, not through the undo manager.
		/// </summary>
		public IntensityStormEventsCollectionEditorModel IntensityStormEventsEditorModel
		{
			get
			{
				if (m_editorModelIntensityStormEvents == null)
				{

					m_editorModelIntensityStormEvents = new IntensityStormEventsCollectionEditorModel(StormEventsCollection, StormEventsCollectionField.Name, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, StormEventsCollectionField, ActiveStormEventGroupID, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, new CollectionEventArgs(DomainApplicationModel));
					if (m_editorModelIntensityStormEvents.ResetStormEventTypes()) //This method returns a value indicating whether a change was made
					{
                        StormEventsCollectionField.SetValue(ActiveStormEventGroupID, StormEventsCollection);
					}
				}
				return m_editorModelIntensityStormEvents;
			}
		}

        /// <summary>
        /// Resolved once from the field manager by name and element type, then reused.
        /// </summary>
        IEditField StormEventsCollectionField
        {
            get
            {
                if (m_fieldStormEventsCollection == null)
                {
                    m_fieldStormEventsCollection = DomainDataSet.FieldManager.SupportElementField(
                        "StormEventsCollection", StormEventElementType) as IEditField;
                }
                return m_fieldStormEventsCollection;
            }
        }

		/// <summary>
		/// Read from the field for the active group on first access and cached until Reset.
		/// </summary>
		ICollectionFieldListManager StormEventsCollection
		{
			get
			{
				if (m_stormEvents == null)
				{
					m_stormEvents = (ICollectionFieldListManager)StormEventsCollectionField.GetValue(ActiveStormEventGroupID);
				}
				return m_stormEvents;
			}
		}
		#endregion
	}

	/// <summary>
	/// Form model for the time settings of a storm-event curve: it exposes the element's values,
	/// validates them and compares them with a saved snapshot to decide whether anything needs
	/// updating.
	/// </summary>
	public class StormEventCurveTimeSettingsElementEditorFormModel : SyrofenFormModel
	{
        /// <summary>
        /// The label is the title passed to the constructor.
        /// </summary>
        public override string Label
        {
            get
            {
                return m_stringTitle;
            }
        }

		#region Constructors and destructors
		public StormEventCurveTimeSettingsElementEditorFormModel(string name, string title, IApplicationModel aapplicationModel, bool readOnly)
			: base(name, aapplicationModel)
		{
			m_stringTitle = title;
			m_boolReadOnly = readOnly;
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Counts the rows produced by start, increment and end, each rounded to a whole number,
		/// and asks for animation at AnimationCutoff rows or more; exactly 5000 rows already
		/// returns true.
		/// </summary>
		public bool NeedsAnimation()
		{
			int rowCount = MathLibrary.GetRowCount(Math.Round(StartTime, 0), Math.Round(Increment, 0), Math.Round(EndTime, 0), 0);

			if (rowCount >= AnimationCutoff)
			{
				return true;
			}

			return false;
		}
		#endregion

		#region Support methods
		/// <summary>
		/// Disposes the lazily built editor model before the base form model.
		/// </summary>
		public override void Dispose()
		{
			if (m_editorModel != null)
				m_editorModel.Dispose();
			m_editorModel = null;
			base.Dispose ();
		}
		/// <summary>
		/// Stores a Clone as the snapshot ShouldUpdate compares against: of the given element, or
		/// of the current Element when null is passed.
		/// </summary>
		public void Save(StormEventCurveTimeSettingsElement element)
		{
			if (element == null)
			{
				m_elementOld = Element.Clone() as StormEventCurveTimeSettingsElement;
			}
			else
			{
				m_elementOld = element.Clone() as StormEventCurveTimeSettingsElement;
			}
		}

		/// <summary>
		/// Returns true when no snapshot has been saved yet, or when return event, start time,
		/// increment, end time or snow catch factor differ from it; other members are not compared,
		/// and values are compared exactly, without rounding.
		/// </summary>
		public bool ShouldUpdate()
		{
			if (PreviousElement == null)
				return true;

			return PreviousElement.ReturnEvent != Element.ReturnEvent ||
				PreviousElement.StartTime != Element.StartTime ||
                PreviousElement.Increment != Element.Increment ||
                PreviousElement.EndTime != Element.EndTime ||
                PreviousElement.SnowCatchFactor != Element.SnowCatchFactor;
		}

		/// <summary>
		/// Collects every problem into one string, each message followed by a newline where the
		/// code adds one, and returns null when there is none. Time checks use values rounded to
		/// whole numbers, but the whole-number test uses the unrounded increment. Example:
		/// increment 0.5 fails that test, so the row-count limit is not checked at all.
		/// </summary>
		public string Validate()
		{
			IList<IUserNotification> notifications = StormEventLibrary.ValidateTimes(StormEventElementType,
				-1,
				-1,
				Math.Round(StartTime, 0),
				Math.Round(Increment, 0),
				Math.Round(EndTime, 0));
			String error = String.Empty;

			// Zero and negative return events are both rejected.
			if (ReturnEvent <= 0)
			{
				error += TextManager.Current["ReturnEventMustBeGreaterThanZero"] + "\n";
			}

			if (notifications.Count > 0)
			{
				Syrofen.Framework.Manager.IUserNotificationManager userNotificationManager = DomainApplicationModel.ProjectManager.CurrentProject.UserNotificationManager;
				// Each notification is turned into text by the current project's user notification
				// manager.
				for (int i = 0; i < notifications.Count; i++)
				{
					error += userNotificationManager.GetMessageFor(notifications[i]);
					if (i <= (notifications.Count - 1))
						error += "\n";
				}
			}

			// The increment is tested as text in the invariant culture, so the decimal separator
			// is a dot whatever the user's locale.
			if (!StringLibrary.IsWholeNumber(Increment.ToString(), System.Globalization.NumberFormatInfo.InvariantInfo))
			{
				//Increment must be specified as a whole number
				Unit stormEventDurationDisplayUnit = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[StandardNumericFormatters.StormEventDuration.ToString().ToLowerInvariant()].DisplayUnit;
				NumericFormatter stormEventDurationdisplayFormatter = new NumericFormatter((int)StandardNumericFormatters.StormEventDuration, StandardNumericFormatters.StormEventDuration.ToString().ToLowerInvariant(), stormEventDurationDisplayUnit, "G", DurationDigitsOfAccuracy);
				NumericFormatter stormEventDurationFormatter = new NumericFormatter((int)StandardNumericFormatters.StormEventDurationSecondsWithZeros, StandardNumericFormatters.StormEventDurationSecondsWithZeros.ToString().ToLowerInvariant(), Unit.Seconds, "G", DurationDigitsOfAccuracy);
				// When durations are already shown in seconds one fixed message suffices;
				// otherwise the message shows the increment, taken as seconds, both in the display
				// unit and in seconds, each formatted with DurationDigitsOfAccuracy digits.
				if (stormEventDurationDisplayUnit == Unit.Seconds)
				{
					error += TextManager.Current["StormEventIncrementNotWholeSecondWhenSecond"];
				}
				else
				{
					error += TextManager.Current["StormEventIncrementNotWholeSecond", stormEventDurationdisplayFormatter.StringFromDoubleUnit(Increment, Unit.Seconds), stormEventDurationdisplayFormatter.DisplayUnit.Label, stormEventDurationFormatter.StringFromDoubleUnit(Increment, Unit.Seconds), stormEventDurationFormatter.DisplayUnit.Label];
				}
			}
			else
			{
				// Reached only for a whole-number increment; more than MaximumRowCount rows is an
				// error, exactly MaximumRowCount is allowed.
				int actualRowCount = MathLibrary.GetRowCount(Math.Round(StartTime, 0), Math.Round(Increment, 0), Math.Round(EndTime, 0), 0);
				if (actualRowCount > MaximumRowCount)	//QC 10464
				{
					error += TextManager.Current["MaximumStormEventLengthExceeded", MaximumRowCountFormatted];
				}
			}

			if (error == string.Empty)
				return null;
			return error;
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Virtual so a subclass can supply its own editor model; TimeSettingsEditorModel calls it
		/// once and caches the result.
		/// </summary>
		protected virtual StormEventCurveTimeSettingsElementEditorModel NewTimeSettingsEditorModel()
		{
			return new StormEventCurveTimeSettingsElementEditorModel("TimeSettings", DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, Element, IsReadOnly);
		}

		protected virtual StormEventCurveTimeSettingsElement NewElement()
		{
			return new StormEventCurveTimeSettingsElement();
		}

		#endregion

		#region Public properties

		public StormEventCurveTimeSettingsElementEditorModel TimeSettingsEditorModel
		{
			get
			{
				if (m_editorModel == null)
				{
					m_editorModel = NewTimeSettingsEditorModel();
				}

				return m_editorModel;
			}
		}

		public string StormLabel
		{
			get
			{
				return Element.Label;
			}
		}

		public double ReturnEvent
		{
			get
			{
				return Element.ReturnEvent;
			}
		}

		public double StartTime
		{
			get
			{
				return Element.StartTime;
			}
		}

		public double Increment
		{
			get
			{
				return Element.Increment;
			}
		}

		public double EndTime
		{
			get
			{
				return Element.EndTime;
			}
		}

		/// <summary>
		/// Created on first access through NewElement, so an override of NewElement decides the
		/// concrete element type.
		/// </summary>
		public StormEventCurveTimeSettingsElement Element
		{
			get
			{
				if (m_element == null)
				{
					m_element = NewElement();
				}
				return m_element;
			}
		}

		public StormEventCurveTimeSettingsElement PreviousElement
		{
			get
			{
				return m_elementOld;
			}
		}

		/// <summary>
		/// Snow catch factor is offered in every product except StormSewerStandalone.
		/// </summary>
		public bool SupportsSnowCatchFactor
		{
			get
			{
                return DomainApplicationModel.Description.HmiProduct != HmiProductType.StormSewerStandalone;
			}
		}

		#endregion

		#region Protected properties

		protected bool IsReadOnly
		{
			get
			{
				return m_boolReadOnly;
			}
		}

		#endregion

		#region Data

		bool m_boolReadOnly;

		StormEventCurveTimeSettingsElementEditorModel m_editorModel = null;
		StormEventCurveTimeSettingsElement m_element = null;
		StormEventCurveTimeSettingsElement m_elementOld = null;

		/// <summary>
		/// Validate rejects settings that produce more rows than this.
		/// </summary>
		const int MaximumRowCount = 75000;
		const string MaximumRowCountFormatted = "75,000";			//By convention, it seems this needs to match MaximumRowCount
		const int AnimationCutoff = 5000;
		const int StormEventElementType = 105;
		const int DurationDigitsOfAccuracy = 15;

		string m_stringTitle;

		#endregion
	}

	/// <summary>
	/// Depth-curve variant with the same validation and snapshot logic, but Element is a
	/// StormEventDepthCurveTimeSettingsElement and the editor model is the depth one.
	/// </summary>
	public class StormEventDepthCurveTimeSettingsElementEditorFormModel : StormEventCurveTimeSettingsElementEditorFormModel
	{
		public StormEventDepthCurveTimeSettingsElementEditorFormModel(string name, string title, IApplicationModel aapplicationModel, bool readOnly)
			: base(name, title, aapplicationModel, readOnly)
		{
		}

		public int StormEventDepthType
		{
			get
			{
				// Element is only ever created by NewElement, which here yields the depth type, so
				// this cast holds.
				return ((StormEventDepthCurveTimeSettingsElement) Element).StormEventDepthType;
			}
		}

		protected override StormEventCurveTimeSettingsElementEditorModel NewTimeSettingsEditorModel()
		{
			return new StormEventDepthCurveTimeSettingsElementEditorModel("TimeSettings", DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, Element, IsReadOnly);
		}

		protected override StormEventCurveTimeSettingsElement NewElement()
		{
			return new StormEventDepthCurveTimeSettingsElement();
		}
	}
}
