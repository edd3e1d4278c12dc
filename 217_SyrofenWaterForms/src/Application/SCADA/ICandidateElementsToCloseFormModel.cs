/*
 * Defines the form model for choosing candidate elements to close. QuickAddType names the
 * quick-added event, from None through Outage, and SimulationTimeType marks a time as past,
 * present or future. The interface exposes a candidate table, an element selector, a drawing
 * navigator and an exclusion list, along with factories for sub-form models and actions to
 * isolate, highlight, zoom and rerun the query.
 */
namespace Syrofen.Water.Forms.Application.SCADA
{
	#region Using Directives

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using Syrofen.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Mapping.Application;
	using Syrofen.Mapping.Support;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;
	using Syrofen.Water.Forms.EditorModel.SCADA;
	using Syrofen.Water.Forms.Application.SCADA;

	#endregion

	public enum QuickAddType
	{
		None,
		Fire,
		PipeBreak,
		ControlOverride,
		Shutdown,
		Outage
	}

	public enum SimulationTimeType
	{
		Past,
		Present,
		Future
	}

	public interface ICandidateElementsToCloseFormModel
	{
		event Framework.Support.FormatChangeHandler FormatChanged;

		DrawingNavigatorUserControlModel DrawingNavigatorUserControlModel { get; }
		HmIDCollection ElementsToExclude {get;}
		IMultipleSelectEx ElementSelector{get;}
		CandidateElementsTableModel CandidateElementsTableModel { get; }
		QuickAddType QuickAddType { get; }
		string ElementToIsolateLabel { get; }
		IList ZoomChoices { get; }

		/// <summary>
		/// The date and the time of day arrive as separate DateTime values.
		/// </summary>
		void CommitTimes(DateTime startDate, DateTime startTime);
		ElementsToCloseAssistFormModel NewElementsToCloseAssistFormModel();
		ElementsToExcludeFormModel NewElementsToExcludeFormModel();
		QuickAddStartDateTimeUserControlModel NewQuickAddStartDateTimeUserControlModel();
		IBindingFieldDefinition FieldDefinitionNamed(string fieldName);

		bool IsPipe(int id);
		string GetExcludedElementsList();
		/// <summary>
		/// Returns the element ids found by isolating the break.
		/// </summary>
		HmIDCollection IsolateBreak();
		void HighlightCurrent(bool isPipeBreaksHighlightEnabled);
		void RerunQuery(IWin32Window ownerWindow);
		void RemoveAllHighlights();
		bool GetIsLive();
		string GetBrokenPipeLabel();
		void ZoomToSelection();
		void ZoomToBrokenPipe(string zoom);
		void EndSelection();
		/// <summary>
		/// BeginSelection and EndSelection bracket a selection on the drawing.
		/// </summary>
		void BeginSelection();
	}
}
