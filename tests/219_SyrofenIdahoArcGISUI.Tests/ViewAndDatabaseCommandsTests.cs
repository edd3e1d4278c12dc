using System;
using System.Collections.Generic;
using System.IO;
using Moq;
using Syrofen.ArcGIS;
using Syrofen.Framework.Application;
using Xunit;

namespace Syrofen.Idaho.ArcGIS.UI.Tests
{
	/// <summary>
	/// The host example for the database utilities: ArcMap creates the commands by their class and clicks
	/// them; the water model's core in ArcMap (played here) compacts its database when asked.
	/// </summary>
	[Collection("GIS host core")] // the commands reach the core through one static manager
	public class ViewAndDatabaseCommandsTests
	{
		private sealed class CoreProjects : ArcGISProjectManagerBase
		{
			public CoreProjects(IProjectApplicationModel model) : base(model) { }
		}

		private sealed class Core : ApplicationManagerBase, IParentFormSurrogate, IParentFormUIModel
		{
			public readonly Mock<IDomainApplicationModel> Model = new Mock<IDomainApplicationModel> { DefaultValue = DefaultValue.Mock };
			public Func<CommandType, object> Run;
			public override IParentFormSurrogate ParentFormSurrogate { get { return this; } }
			public IntPtr Handle { get { return IntPtr.Zero; } }
			public IParentFormUIModel ParentFormUIModel { get { return this; } }
			public void InitializeOnStartUp() { }
			public object ExecuteCommand(CommandType commandType) { return Run(commandType); }
			public object ExecuteCommand(CommandType commandType, object data) { return Run(commandType); }
			IProjectApplicationModel IParentFormUIModel.ApplicationModel { get { return Model.Object; } }
			public SyrofenParentFormModel SyrofenParentFormModel { get { return null; } }
		}

		[Fact]
		public void CompactDatabaseCommand_Click_HasTheCoreCompact_WithItsProjectManagerMarkedCompactingOnlyMeanwhile()
		{
			Core core = new Core();
			CoreProjects projects = new CoreProjects(core.Model.Object);
			core.Model.Setup(m => m.ProjectManager).Returns(projects);
			List<bool> compacting = new List<bool>();
			core.Run = command =>
			{
				Assert.Equal(CommandType.CompactDatabase, command);
				compacting.Add(projects.IsCompactingDatabase);
				return true;
			};

			new CompactDatabaseCommand().OnClick();

			Assert.Equal(new[] { true }, compacting);
			Assert.False(projects.IsCompactingDatabase);

			// A compaction that fails leaves the project manager unmarked too.
			core.Run = command => { throw new IOException("The database is in use."); };
			Assert.Throws<IOException>(() => new CompactDatabaseCommand().OnClick());
			Assert.False(projects.IsCompactingDatabase);
		}
	}
}
