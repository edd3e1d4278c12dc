/*
 * Ties one project to its store: NewLeadProjectFile sets the lead extension and makes a
 * FlowMasterDatabaseFile, and every worksheet and folder manager property reads through that
 * store's data set. The project's properties live in an options object that is reset and refilled
 * from text fields of the data set after the base open step, and written back into those fields
 * before the base save step. Reads and writes skip any field the store's data-set type lacks, and
 * the date is kept as an invariant round-trip string so it reads back the same under any culture.
 */
using System;
using System.Globalization;
using System.IO;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.Inlets;

namespace Syrofen.FlowMaster.Application
{
	/// <summary>
	/// A project of the hydraulic calculator: one store (.fm8, FlowMasterDatabaseFile) holding its
	/// worksheets and folders, with the managers of each kind of worksheet. The project's
	/// properties (FlowMasterProjectOptions) are kept in fields of its data set: read when it
	/// opens, written when it is saved.
	/// </summary>
	public class FlowMasterProject : SimpleDomainProjectBase
	{
		public FlowMasterProject(ProjectMode aprojectmode, ProjectManagerBase aprojectmanager)
			: base(aprojectmode, aprojectmanager)
		{
			// ReadOptions and WriteOptions cast this base-class slot to FlowMasterProjectOptions,
			// so it must keep holding that type.
			m_projectoptionsbase = new FlowMasterProjectOptions();
		}

		public override IDomainDataSet DomainDataSet
		{
			// Null until a lead project file exists; ReadOption and WriteOption test for that, so
			// options calls on an unopened project do nothing.
			get { return DatabaseProjectFile == null ? null : DatabaseProjectFile.DomainDataSet; }
		}

		public FlowMasterDomainDataSet FlowMasterDomainDataSet
		{
			// A plain cast: it yields null with no data set, and the manager properties below then
			// throw NullReferenceException, so they need an open store.
			get { return (FlowMasterDomainDataSet)DomainDataSet; }
		}

		/// <summary>
		/// The path of the project's file.
		/// </summary>
		public string FileName
		{
			get { return FullPath; }
		}

		/// <summary>
		/// Each manager property forwards to the same-named manager of the open data set; the
		/// worksheet form models hand these to NewElementEditorModel.
		/// </summary>
		public RectangularWorksheetElementManager RectangularWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.RectangularWorksheetElementManager; }
		}

		public TrapezoidalWorksheetElementManager TrapezoidalWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.TrapezoidalWorksheetElementManager; }
		}

		public ParabolicWorksheetElementManager ParabolicWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.ParabolicWorksheetElementManager; }
		}

		public TriangularWorksheetElementManager TriangularWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.TriangularWorksheetElementManager; }
		}

		public CircularWorksheetElementManager CircularWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.CircularWorksheetElementManager; }
		}

		public GutterWorksheetElementManager GutterWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.GutterWorksheetElementManager; }
		}

		public PressurePipeWorksheetElementManager PressurePipeWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.PressurePipeWorksheetElementManager; }
		}

		public IrregularWorksheetElementManager IrregularWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.IrregularWorksheetElementManager; }
		}

		public CircularOrificeWorksheetElementManager CircularOrificeWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.CircularOrificeWorksheetElementManager; }
		}

		public GenericOrificeWorksheetElementManager GenericOrificeWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.GenericOrificeWorksheetElementManager; }
		}

		public RectangularOrificeWorksheetElementManager RectangularOrificeWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.RectangularOrificeWorksheetElementManager; }
		}

		public RectangularWeirWorksheetElementManager RectangularWeirWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.RectangularWeirWorksheetElementManager; }
		}

		public VNotchWeirWorksheetElementManager VNotchWeirWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.VNotchWeirWorksheetElementManager; }
		}

		public CipollettiWeirWorksheetElementManager CipollettiWeirWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.CipollettiWeirWorksheetElementManager; }
		}

		public GenericWeirWorksheetElementManager GenericWeirWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.GenericWeirWorksheetElementManager; }
		}

		public BroadCrestedWeirWorksheetElementManager BroadCrestedWeirWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.BroadCrestedWeirWorksheetElementManager; }
		}

		public CombinationInletInSagWorksheetElementManager CombinationInletInSagWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.CombinationInletInSagWorksheetElementManager; }
		}

		public CombinationInletOnGradeWorksheetElementManager CombinationInletOnGradeWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.CombinationInletOnGradeWorksheetElementManager; }
		}

		public CurbInletInSagWorksheetElementManager CurbInletInSagWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.CurbInletInSagWorksheetElementManager; }
		}

		public CurbInletOnGradeWorksheetElementManager CurbInletOnGradeWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.CurbInletOnGradeWorksheetElementManager; }
		}

		public DitchInletInSagWorksheetElementManager DitchInletInSagWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.DitchInletInSagWorksheetElementManager; }
		}

		public DitchInletOnGradeWorksheetElementManager DitchInletOnGradeWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.DitchInletOnGradeWorksheetElementManager; }
		}

		public GrateInletInSagWorksheetElementManager GrateInletInSagWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.GrateInletInSagWorksheetElementManager; }
		}

		public GrateInletOnGradeWorksheetElementManager GrateInletOnGradeWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.GrateInletOnGradeWorksheetElementManager; }
		}

		public SlotInletInSagWorksheetElementManager SlotInletInSagWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.SlotInletInSagWorksheetElementManager; }
		}

		public SlotInletOnGradeWorksheetElementManager SlotInletOnGradeWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.SlotInletOnGradeWorksheetElementManager; }
		}

		public BoxWorksheetElementManager BoxWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.BoxWorksheetElementManager; }
		}

		public EllipseWorksheetElementManager EllipseWorksheetElementManager
		{
			get { return FlowMasterDomainDataSet.EllipseWorksheetElementManager; }
		}

		public FolderElementManager FolderElementManager
		{
			get { return FlowMasterDomainDataSet.FolderElementManager; }
		}

		protected override IProjectFile NewLeadProjectFile(ProjectFileProperties apfp)
		{
			// LeadFileExtension comes without a dot, so one is prepended, e.g. "fm8" becomes
			// ".fm8".
			apfp.Extension = "." + ProjectManager.ApplicationModel.Description.LeadFileExtension;
			// AppFilesDirectory is where FlowMasterDatabaseFile looks for the prototype store that
			// new projects copy, and makes it there if it is absent.
			return new FlowMasterDatabaseFile(apfp, ProjectManager.ApplicationModel.Description.AppFilesDirectory);
		}

		/// <summary>
		/// The base implementation is not called, so no formatters are registered when the project
		/// is set up.
		/// </summary>
		protected override void InitializeNumericPresentationManager()
		{
			// The worksheet editors add the formatters of their fields when they first show them.
		}

		protected override void PostOpen(ProjectProperties app)
		{
			// Options are read only after the base open step; while DomainDataSet is null,
			// ReadOption returns null for every field.
			base.PostOpen(app);
			ReadOptions();
		}

		protected override void PreSave(ProjectProperties app)
		{
			// Options go into the data set first so the fields already hold the current values
			// when the base save step runs.
			WriteOptions();
			base.PreSave(app);
		}

		/// <summary>
		/// Reads the project's properties from the fields of its data set (a store without them
		/// keeps the defaults).
		/// </summary>
		private void ReadOptions()
		{
			FlowMasterProjectOptions options = (FlowMasterProjectOptions)m_projectoptionsbase;
			// Resetting first keeps values from an earlier open of this project object from
			// surviving into this one.
			options.ResetDefaults();
			options.Title = ReadOption("ProjectTitle");
			options.Engineer = ReadOption("ProjectEngineer");
			options.Company = ReadOption("ProjectCompany");
			options.Notes = ReadOption("ProjectNotes");
			// A missing field yields null, which the logo setter turns into an empty string.
			options.CompanyLogoImageFilePath = ReadOption("ProjectCompanyLogo");
			DateTime date;
			// Date changes only when the stored text parses; missing or unreadable text leaves the
			// default set by ResetDefaults. RoundtripKind keeps the Kind written by "o": a
			// trailing Z gives a UTC value, an offset gives local time.
			if (DateTime.TryParse(ReadOption("ProjectDate"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
			{
				options.Date = date;
			}
		}

		private void WriteOptions()
		{
			FlowMasterProjectOptions options = (FlowMasterProjectOptions)m_projectoptionsbase;
			WriteOption("ProjectTitle", options.Title);
			WriteOption("ProjectEngineer", options.Engineer);
			WriteOption("ProjectCompany", options.Company);
			WriteOption("ProjectNotes", options.Notes);
			WriteOption("ProjectCompanyLogo", options.CompanyLogoImageFilePath);
			// The "o" format in invariant culture is what ReadOptions parses with RoundtripKind,
			// so the value and its Kind survive regardless of the user's culture.
			WriteOption("ProjectDate", options.Date.ToString("o", CultureInfo.InvariantCulture));
		}

		private string ReadOption(string name)
		{
			// Returns null both with no open data set and when this store's data-set type has no
			// such field.
			if (DomainDataSet == null || !DomainDataSet.DomainDataSetType().FieldTypeExists(name))
			{
				return null;
			}
			// The value is read from the data set's own record, keyed by its Id; a stored value
			// that is not a string also gives null through as.
			return DomainDataSet.FieldManager.DomainDataSetField(name).GetValue(DomainDataSet.Id) as string;
		}

		private void WriteOption(string name, string value)
		{
			// With no data set or no such field the value is dropped without error; null is stored
			// as an empty string, so it reads back as "" rather than null.
			if (DomainDataSet != null && DomainDataSet.DomainDataSetType().FieldTypeExists(name))
			{
				((IEditField)DomainDataSet.FieldManager.DomainDataSetField(name)).SetValue(DomainDataSet.Id, value ?? string.Empty);
			}
		}
	}
}
