using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Moq;
using Syrofen.ArcGIS;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;
using Syrofen.Support.Package;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Idaho.ArcGIS.UI.Tests
{
	/// <summary>
	/// The host example for the compute command: ArcMap creates the command by its class and clicks it; the
	/// water model's core in ArcMap (played here) computes the active scenario of its water model (138 on
	/// SQLite: a reservoir feeding a junction through a pipe) on the data set's water engine (092).
	/// </summary>
	[Collection("GIS host core")] // the command reaches the core through one static manager
	public class ComputeCommandTests : IDisposable
	{
		private readonly string m_modelPath = Path.Combine(Path.GetTempPath(), "219-" + Guid.NewGuid().ToString("N"), "water.sqlite");
		private readonly IdahoDataSource m_source = new IdahoDataSource();
		private readonly IdahoDomainDataSet m_dataSet;

		// The core: its parent form UI model runs the active scenario on the water engine when asked to compute it.
		private sealed class WaterCore : ApplicationManagerBase, IParentFormSurrogate, IParentFormUIModel
		{
			public IdahoDomainDataSet DataSet;
			public IDomainApplicationModel Model;
			public readonly List<CommandType> Executed = new List<CommandType>();
			public EngineFatalErrorException EngineError;

			public override IParentFormSurrogate ParentFormSurrogate { get { return this; } }
			public IntPtr Handle { get { return IntPtr.Zero; } }
			public IParentFormUIModel ParentFormUIModel { get { return this; } }
			public void InitializeOnStartUp() { }
			public IProjectApplicationModel ApplicationModel { get { return Model; } }
			public SyrofenParentFormModel SyrofenParentFormModel { get { return null; } }
			public object ExecuteCommand(CommandType commandType) { return ExecuteCommand(commandType, null); }

			public object ExecuteCommand(CommandType commandType, object data)
			{
				Executed.Add(commandType);
				if (commandType != CommandType.ComputeCurrentScenario)
					return null;
				ModelingElementCollection scenarios = new ModelingElementCollection();
				scenarios.Add(DataSet.ScenarioManager.Element(DataSet.ScenarioManager.ActiveScenarioID));
				try
				{
					DataSet.NumericalEngine("EpaNetEngine").Run(scenarios);
				}
				catch (EngineFatalErrorException exc)
				{
					EngineError = exc;
					throw;
				}
				return true;
			}
		}

		public ComputeCommandTests()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(m_modelPath));
			m_source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
			m_source.SetConnectionProperty(ConnectionProperty.FileName, m_modelPath);
			m_source.Create();
			m_source.Open();
			m_source.BeginSchemaEdit();
			m_source.AddDomainDataSetType(m_source.ExpectedDomainDataSetTypeName);
			m_source.EndSchemaEdit();
			m_dataSet = m_source.IdahoDomainDataSet;

			int reservoir = Add(DomainElementType.IdahoReservoirElementManager, 100.0);
			int junction = Add(DomainElementType.IdahoJunctionElementManager, 50.0);
			IDomainElementManager pipes = m_dataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager);
			int pipe = pipes.Add();
			Edit(pipes, "HMIActiveTopologyIsActive", "HMIActiveTopology", pipe, true);
			Edit(pipes, "HMITopologyStartNodeID", "HMIDataSetTopology", pipe, reservoir);
			Edit(pipes, "HMITopologyStopNodeID", "HMIDataSetTopology", pipe, junction);
			Edit(pipes, "Physical_PipeDiameter", "Physical", pipe, 0.3);
			Edit(pipes, "Physical_IsUserDefinedLength", "Physical", pipe, true);
			Edit(pipes, "Physical_UserDefinedLength", "Physical", pipe, 1000.0);
		}

		private int Add(DomainElementType type, double elevation)
		{
			IDomainElementManager manager = m_dataSet.DomainElementManager((int)type);
			int id = manager.Add();
			Edit(manager, "HMIActiveTopologyIsActive", "HMIActiveTopology", id, true);
			Edit(manager, "Physical_NodeElevation", "Physical", id, elevation);
			return id;
		}

		private static void Edit(IDomainElementManager manager, string field, string alternative, int id, object value)
		{
			((IEditField)manager.DomainElementField(field, alternative)).SetValue(id, value);
		}

		/// <summary>
		/// Runs act on the first shown window that is one (a modal window keeps the message loop, so the timer
		/// fires); act answers or closes it.
		/// </summary>
		internal static void WhenShown(Func<Form, bool> isOne, Action<Form> act)
		{
			Timer timer = new Timer { Interval = 200 };
			int ticks = 0;
			timer.Tick += (s, a) =>
			{
				Form window = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && isOne(f));
				if (window == null)
				{
					if (++ticks > 150)
						timer.Stop();
					return;
				}
				timer.Stop();
				timer.Dispose();
				act(window);
			};
			timer.Start();
		}

		// The water engine's run needs a licence that allows analysis, which none here grants: the engine
		// refuses, and the command shows the engine's message as a warning under the engine error title.
		[Fact]
		public void ComputeCommand_Click_RunsTheActiveScenarioOnTheWaterEngine_ItsRefusalShownAsAnEngineError()
		{
			WaterCore core = new WaterCore { DataSet = m_dataSet, Model = new Mock<IDomainApplicationModel>().Object };
			ComputeCommand command = new ComputeCommand();
			string title = null;
			string[] texts = null;
			WhenShown(f => f.GetType().Name.Contains("MessageBox"), box =>
			{
				title = box.Text;
				texts = box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
					.Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)).ToArray();
				box.Close();
			});

			command.OnClick();

			Assert.Equal(CommandType.ComputeCurrentScenario, Assert.Single(core.Executed));
			Assert.NotNull(core.EngineError);
			Assert.Equal(MessageKeys.PressureEngineNotValidLicenseInPlace.ToString(), core.EngineError.UserNotifications[0].MessageKey);
			Assert.Equal(TextManager.Current[GlobalErrorMessages.ENGINE_ERROR], title);
			Assert.Equal("Engine Error", title);
			Assert.Contains(core.EngineError.Message, texts);
		}

		public void Dispose()
		{
			m_source.Close();
			Directory.Delete(Path.GetDirectoryName(m_modelPath), true);
		}
	}
}
