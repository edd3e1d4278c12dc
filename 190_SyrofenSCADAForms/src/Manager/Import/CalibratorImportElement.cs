/*
 * Creates a calibration field-data snapshot for one study and runs a SCADA import into it. The
 * constructor stores the study id, and the defaults then read the study's representative scenario
 * to pick a default historical time and build a label from it. NewInitializedSCADAImporter adds
 * the snapshot record, keeps its id in CalibrationFieldDataSnapshotId and hands that id to a
 * CalibratorSCADAImporter. DoImport then runs that importer against the active scenario, either
 * realtime or historical.
 */
using System;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.SCADA.Domain.Application.Import;
using Syrofen.Support.Support;

using Syrofen.SCADA.Forms.Library;

namespace Syrofen.SCADA.Forms.Manager.Import
{
	public class CalibratorImportElement : ImportElementBase
	{
		public CalibratorImportElement(IDomainProject domainProject,
			IApplicationDescription applicationDescription, int studyId)
			: base(domainProject, applicationDescription)
		{
			// StudyId must be set before InitializeDefaults, because GetRepresentativeScenarioId
			// reads the CalibrationProject row keyed by this id.
			StudyId = studyId;
			InitializeDefaults();
		}


		public override SCADAImporter NewInitializedSCADAImporter()
		{
			// Each call adds a new snapshot row, so calling this twice leaves two snapshots, and
			// the property holds only the latest id.
			CalibrationFieldDataSnapshotId = CreateNewFieldDataSet(StudyId);
			return new CalibratorSCADAImporter(CalibrationFieldDataSnapshotId, DomainDataSet, ScadaAdapter);
		}

		public override ImportStatistics DoImport(SCADAImporter scadaImporter, IApplicationModel applicationModel)
		{
			CalibratorImportTarget calibratorImportTarget = new CalibratorImportTarget();
			// Historical is the default. HistoricalDateTime is still passed below when
			// RealtimeImport switches the type.
			SCADAImportType importType = SCADAImportType.Historical;
			if (RealtimeImport)
			{
				importType = SCADAImportType.Realtime;
			}

			return scadaImporter.DoSCADAImport(importType, HistoricalDateTime,
				null, IgnoreInactiveElements, calibratorImportTarget, DomainDataSet.ScenarioManager.ActiveScenarioID, false, "");
		}


		public void UpdateFieldDataSetLabel(DateTime dateTime)
		{
			// use the SSG-like label
			string strDateTime = dateTime.ToString(
				System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern +
				" " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
			// The date text joins the current culture's short date and long time patterns with a
			// space, e.g. "M/d/yyyy h:mm:ss tt" under en-US.
			FieldDataSetLabel = TextManager.Current["FieldDataSetLabel", strDateTime];
		}


		public int CreateNewFieldDataSet(int ownerStudyId)
		{
			// The representative scenario is looked up before the row is added, so a failed lookup
			// leaves no half-filled snapshot behind.
			int representativeScenarioId = GetRepresentativeScenarioId();

			ISupportElementManager fileSnapshotManager = DomainDataSet.SupportElementManager("CalibrationProjectSnapshot");
			// Add returns the new row's id. Every SetValue below is keyed by it, and it is also
			// the method's result.
			int snapshotId = fileSnapshotManager.Add();

			IEditField snapshotOwnerId = fileSnapshotManager.SupportElementField("CalibrationProjectSnapshot_SnapshotOwnerID") as IEditField;
			snapshotOwnerId.SetValue(snapshotId, ownerStudyId);

			IEditField label = fileSnapshotManager.ModelingElementField("Label") as IEditField;
			label.SetValue(snapshotId, FieldDataSetLabel);

			// takes the demand alternative from the member selected as the representative scenario
			IScenario representativeScenario = DomainDataSet.ScenarioManager.Element(representativeScenarioId) as IScenario;
			// The demand alternative comes from the representative scenario, not from the active
			// scenario that DoImport imports into.
			int demandAlternative = representativeScenario.AlternativeID("Demand");
			IEditField demandAlternativeId = fileSnapshotManager.SupportElementField("CalibrationProjectSnapshot_DemandAlternativeID") as IEditField;
			demandAlternativeId.SetValue(snapshotId, demandAlternative);

			// set snapshot date & time to current date/time or the historical date/time iff we're doing a historical import
			// they never change, so they're trivial
			DateTime snapshotDateTime = DateTime.Now;
			// Date and time fields below both get this same full DateTime value.
			if (HistoricalImport)
			{
				snapshotDateTime = HistoricalDateTime;
			}

			IEditField calibrationDate = fileSnapshotManager.SupportElementField("CalibrationProjectSnapshot_SnapshotDate") as IEditField;
			calibrationDate.SetValue(snapshotId, snapshotDateTime);

			IEditField calibrationTime = fileSnapshotManager.SupportElementField("CalibrationProjectSnapshot_SnapShotTime") as IEditField;
			calibrationTime.SetValue(snapshotId, snapshotDateTime);

			return snapshotId;
		}


		protected override void InitializeDefaults()
		{
			base.InitializeDefaults();
			
			// for behavioral consistency with other places where we use this convenience method, we'll call it the same way,
			// even though DomainDataSet/ApplicationDescription are member variables at this point (they're still needed for initializing ScadaAdaptor)
			HistoricalDateTime = SCADAFormsLibrary.GetDefaultHistoricalDateTime(DomainDataSet, ApplicationDescription, GetRepresentativeScenarioId());

			// The label follows the default historical time. A later change to HistoricalDateTime
			// leaves the label stale until UpdateFieldDataSetLabel is called again.
			UpdateFieldDataSetLabel(HistoricalDateTime);
		}


		private int GetRepresentativeScenarioId()
		{
			ISupportElementManager fileLaunchRunSizingManager = DomainDataSet.SupportElementManager("CalibrationProject");
			IField representativeScenarioIDField = fileLaunchRunSizingManager.SupportElementField("CalibrationProject_RepresentativeScenario");

			// The stored value is unboxed straight to int, so the field must hold an int for this
			// study.
			return (int)representativeScenarioIDField.GetValue(StudyId);
		}


		public int CalibrationFieldDataSnapshotId
		{
			get;
			set;
		}


		public string FieldDataSetLabel
		{
			get;
			set;
		}


		private int StudyId
		{
			get;
			set;
		}
	}
}
