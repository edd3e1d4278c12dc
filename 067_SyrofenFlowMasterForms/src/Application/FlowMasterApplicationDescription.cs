using System;
using System.IO;
using System.Reflection;

using Syrofen.Framework.Application;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Application
{
	/// <summary>
	/// Describes the hydraulic calculator: its name, the project file (one .fm8 store per project)
	/// and the folders it uses. Its program files are those beside this assembly.
	/// </summary>
	public class FlowMasterApplicationDescription : ApplicationDescriptionBase
	{
		public FlowMasterApplicationDescription()
			: base(HmiProductBeta.Vegas, "FlowMaster", new Version(10, 2, 3, 3), "10.02", "2016")
		{
			ProductId = ProductId.Bentley_FlowMaster;
		}

		public override string Label
		{
			get { return TextManager.Current["fmProduct"]; }
		}

		public override string LeadFileExtension
		{
			get { return "fm8"; }
		}

		public override string ProjectFileFilter
		{
			get { return TextManager.Current["fmProjectFileFilter"] + " (*.fm8)|*.fm8"; }
		}

		public override string AppFilesDirectory
		{
			get { return Path.GetDirectoryName(typeof(FlowMasterApplicationDescription).Assembly.Location); }
		}
	}
}
