/*
 * Checks that three toolbar commands, when clicked, hand the core one command of the right type
 * with the right data. Each test constructs a CoreManager and never passes it to the command. The
 * command reaches it through the static manager named by the collection, and the manager's
 * surrogate returns its RecordingUIModel. That model appends every ExecuteCommand call, with its
 * data, to Executed, so each test asserts exactly one entry.
 */
using System;
using System.Collections.Generic;
using Syrofen.ArcGIS;
using Syrofen.Framework.Application;
using Syrofen.Idaho.ArcGIS.UI;
using Syrofen.Ixtavan.ArcGIS.UI;
using Xunit;

namespace Syrofen.Idaho.ArcGIS.UI.Tests
{
	[Collection("GIS host core")] // the commands reach the core through one static manager
	public class NumberedAndAnalysisCommandsTests
	{
		// Plays the water model's core inside ArcMap: records each command it is asked to run and its data.
		private sealed class RecordingUIModel : IParentFormUIModel
		{
			public readonly List<KeyValuePair<CommandType, object>> Executed = new List<KeyValuePair<CommandType, object>>();
			public void InitializeOnStartUp() { }
			public void ShowWarning(string message) { }
			/// <summary>
			/// The one-argument overload records null data, so the ClearHighlight entry's Value is
			/// null.
			/// </summary>
			public object ExecuteCommand(CommandType commandType) { Executed.Add(new KeyValuePair<CommandType, object>(commandType, null)); return null; }
			public object ExecuteCommand(CommandType commandType, object data) { Executed.Add(new KeyValuePair<CommandType, object>(commandType, data)); return null; }
			public IProjectApplicationModel ApplicationModel { get { return null; } }
			public SyrofenParentFormModel SyrofenParentFormModel { get { return null; } }
		}

		private sealed class CoreManager : ApplicationManagerBase, IParentFormSurrogate
		{
			public readonly RecordingUIModel UIModel = new RecordingUIModel();
			public override IParentFormSurrogate ParentFormSurrogate { get { return this; } }
			public IntPtr Handle { get { return IntPtr.Zero; } }
			public IParentFormUIModel ParentFormUIModel { get { return UIModel; } }
		}

		[Fact]
		public void ClearHighlightCommand_Click_HandsItsNumberToTheCoreAsClearHighlight()
		{
			var core = new CoreManager();

			new ClearHighlightCommand().OnClick();

			// Assert.Single fails on zero entries as well as on several, so this also proves
			// nothing else was forwarded.
			Assert.Equal(CommandType.ClearHighlight, Assert.Single(core.UIModel.Executed).Key);
		}

		[Fact]
		public void ElementTablesFireFlowReportCommand_Click_OpensTheElementTableOfItsDocumentType()
		{
			var core = new CoreManager();

			new ElementTablesFireFlowReportCommand().OnClick();

			var executed = Assert.Single(core.UIModel.Executed);
			Assert.Equal(CommandType.ElementTable, executed.Key);
			// Both arguments are compared as object, so this passes only if the command handed
			// over a boxed int of 53, not another numeric type.
			Assert.Equal(53, executed.Value);
		}

		[Fact]
		public void EnergyCostsCommand_Click_ForwardsEnergyCostAndShowsItsCaption()
		{
			var core = new CoreManager();
			var command = new EnergyCostsCommand();

			command.OnClick();

			Assert.Equal(CommandType.EnergyCost, Assert.Single(core.UIModel.Executed).Key);
			Assert.Equal("Energy Costs", command.Caption);
		}
	}
}
