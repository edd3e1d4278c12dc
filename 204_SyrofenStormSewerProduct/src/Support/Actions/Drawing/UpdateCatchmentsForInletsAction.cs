/*
 * Redraws catchment polygons for a set of inlets from the active terrain model. Execution may
 * first widen the inlet set with upstream inlets, but only for small selections on small terrains.
 * It then cuts all chosen inlets into a copy of the terrain and delineates a boundary for each
 * requested inlet. When a boundary holds inlets not yet cut in, those inlets are added and the
 * affected catchments are delineated again in a second pass. Every catchment edit goes into one
 * composite undoable action. Problems are gathered as user notifications and shown once at the
 * end; test and move-inlet runs suppress all dialogs.
 */
using Syrofen.Drawing.Control.Support;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Drawing;
using Syrofen.StormSewerProduct.Support.DTM;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Domain;

namespace Syrofen.StormSewerProduct.Support.Actions.Drawing
{
	public class UpdateCatchmentsForInletsAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
	{
		#region private members
		/// <summary>
		/// Used both to fetch the catchment element manager and as the element type for every
		/// polygon update and add action.
		/// </summary>
		private const int CatchmentElementTypeID = 6;
		private Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM.DTMSettingElement m_dtmTerrainModel = null;
		private bool m_isRunningTest = false;
		private bool m_isRunningMoveInlet = false;
		/// <summary>
		/// Either the caller's composite action or a fresh one from the project's undo manager;
		/// every catchment edit in both passes is recorded into it.
		/// </summary>
		private readonly CompositeUndoableAction m_compositeCatchmentUpdateAction = null;
		#endregion

		#region constructor
		/// <summary>
		/// data must be an HmIDCollection of inlet IDs, because the cast throws for any other type.
		/// </summary>
		public UpdateCatchmentsForInletsAction(string name, IQueryGraphicalApplicationState queryApplicationState, Object data, CompositeUndoableAction compositeCatchmentUpdateAction)
			: base(name, queryApplicationState)
		{
			InletIds = (HmIDCollection)data;
			StormSewerProductApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<StormSewerProductApplicationModel>();
			// The terrain is captured when the action is constructed; the DTMTerrainModel setter
			// can replace it before execution.
			m_dtmTerrainModel = applicationModel.GetActiveTerrainModel();
			m_compositeCatchmentUpdateAction = compositeCatchmentUpdateAction;
			if (m_compositeCatchmentUpdateAction == null)
			{
				IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
				m_compositeCatchmentUpdateAction = project.UndoManager.NewCompositeUndoableAction(TextManager.Current["UpdateCatchmentsForInlets"]);
			}
		}
		#endregion

		#region properties

		private HmIDCollection InletIds { get; set; }

		/// <summary>
		/// Reset at the start of each delineation pass and set by the progress window's failure
		/// event; the loop checks it after each inlet.
		/// </summary>
		private bool CatchmentDelineationRunCancelled { get; set; }

		public DTMSettingElement DTMTerrainModel
		{
			get { return m_dtmTerrainModel; }
			set { m_dtmTerrainModel = value; }
		}

		/// <summary>
		/// When set, together with IsRunningMoveInlet, the warning boxes and the progress window
		/// are skipped.
		/// </summary>
		public bool IsRunningTest
		{
			get { return m_isRunningTest; }
			set { m_isRunningTest = value; }
		}

		/// <summary>
		/// Also keeps the composite action off the undo stack at the end of execution.
		/// </summary>
		public bool IsRunningMoveInlet
		{
			get { return m_isRunningMoveInlet; }
			set { m_isRunningMoveInlet = value; }
		}


		protected override Guid FeatureTrackingMark
		{
            get { return Framework.Application.FeatureTrackingGUIDs.UpdateCatchmentsForInlets; }
		}

		/// <summary>
		/// Example: with 200 catchbasin centers, 200 × 0.05 = 10, so a selection of up to 9 inlets
		/// triggers the upstream search.
		/// </summary>
		private double MaximumRatioOfInletToGetUpstreamInlets = 0.05;
		
		/// <summary>
		/// A second threshold: selections under 4 inlets also trigger the upstream search,
		/// regardless of the total count.
		/// </summary>
		private int NumOfInletToAddUpstreamINlet = 4;

		#endregion
		

		#region methods

		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			StormSewerProductApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<StormSewerProductApplicationModel>();
			int numOfInlets = InletIds.Count;
			// An empty selection does no terrain work and cancels the pending tracking mark
			// instead of recording it.
			if (numOfInlets == 0)
			{
				applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
				return true;
			}
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

			IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
			IDomainDataSet dataSet = project.DomainDataSet;
			IDomainElementManager catchbasinManager = dataSet.DomainElementManager(CatchmentElementTypeID);
			IGeometryPointField inletSizeGeometryField = dataSet.FieldManager.DomainElementField("HMIGeometry", 1, 2) as IGeometryPointField;
			inletSizeGeometryField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
			DTMSettingElement dtmTerrainModel = DTMTerrainModel;
			DomainElementEventChannel decc = applicationModel.DomainElementEventChannel;

			CatchmentFinderHelper cfHelper = new CatchmentFinderHelper();
			// The timing log is opened only when a marker file exists; otherwise catOut stays null
			// and every log write is skipped.
			StreamWriter catOut = null;
			if (System.IO.File.Exists(@"c:\temp\OutputCatPerformance.txt"))
			{
				catOut = new StreamWriter(@"c:\temp\CatPerformance.txt");
				catOut.WriteLine("Catchbasin ID       Run Time");
			}
			IList usernotifs = new ArrayList();
			DateTime overallStart = DateTime.Now;
			DTMCatchmentDelineation catchmentDelin = new DTMCatchmentDelineation(dataSet, dtmTerrainModel, decc, project);

			IDictionary<int, IList<double>> inletSizeValueListDic;
			// Maps catchbasin IDs to center points. Its count is the total used in the ratio test,
			// and the delineation passes use it to locate each inlet.
			IDictionary<int, GeometryPoint> cbInletCenterMap = catchmentDelin.GetCatchbasinCenterMap(dtmTerrainModel);
			HmIDCollection extraInlets = null;
			// Upstream inlets are sought only when both gates pass: the terrain has fewer
			// triangles than the delineation's threshold, and the selection is small by ratio or
			// by count.
			if (dtmTerrainModel.GetNumberOfTriangles() < DTMCatchmentDelineation.NumOfTrianglesNotToAddUpstreamInlet)
			{
				if (InletIds.Count < cbInletCenterMap.Count * MaximumRatioOfInletToGetUpstreamInlets || InletIds.Count < NumOfInletToAddUpstreamINlet)
				{
					extraInlets = catchmentDelin.FindUpstreamInletIds(InletIds, dtmTerrainModel, cbInletCenterMap);
				}
			}
			HmIDCollection newInletsThatNeedToBeAdded;
			bool isAllInletsAdded = false;
			if (extraInlets != null && extraInlets.Count >0)
			{
				// The requested IDs are copied before the extras are merged without duplicates, so
				// InletIds itself is never changed.
				newInletsThatNeedToBeAdded = new HmIDCollection(InletIds);
				foreach (int extraInlie in extraInlets)
				{
					if (!newInletsThatNeedToBeAdded.Contains(extraInlie))
					{
						newInletsThatNeedToBeAdded.Add(extraInlie);
					}
				}
			}
			else
			{
				// With no extras, the requested set is used as is, and the in-catchment check in
				// the first pass is switched off.
				newInletsThatNeedToBeAdded = InletIds;
				isAllInletsAdded = true;
			}
			// The inlets are located on the terrain, turned into triangle corner points with size
			// values, and cut into a new terrain; the original terrain is still passed on for
			// delineation.
			IDictionary<int, IList<GeometryPoint>> catchbasinInletLocationMap = catchmentDelin.GetCatchbasinInletLocationsInTerrainModel(newInletsThatNeedToBeAdded, dtmTerrainModel, cbInletCenterMap, out inletSizeValueListDic);
			IList<IList<GeometryPoint>> triangleCornerPointsToAddInlet;
			IList<IList<double>> inletSizeValueListToAddInlet;
			triangleCornerPointsToAddInlet = catchmentDelin.GetInletCornerPointsToAddToTerrainModel(newInletsThatNeedToBeAdded, catchbasinInletLocationMap, inletSizeValueListDic, out inletSizeValueListToAddInlet);
			DTMSettingElement dtmWithInlets = catchmentDelin.AddInletsToTerrainModel(triangleCornerPointsToAddInlet, inletSizeValueListToAddInlet, dtmTerrainModel, dtmTerrainModel.SourceUnit, true);

			if (dtmWithInlets == null)
			{
				// Returning here skips the undo registration below, so any composite edits made so
				// far are not added.
				if (!IsRunningTest && !IsRunningMoveInlet)
				{
                MessageBoxLibrary.ShowWarning((IWin32Window)applicationModel.UserInterface.OwnerWindow, TextManager.Current["CannotAddInletToTerrainModel"], applicationModel.Description.Label);
				}
				return true;
			}
			HmIDCollection idsOfInletWithOtherOneInCatchment;
			// The first pass delineates only the requested inlets, not the extras. It returns the
			// inlets found inside boundaries that were not yet cut in, and outputs the catchbasins
			// that were skipped because of them.
			HmIDCollection inletInOneOfCatchmentIds = RunCatchmentDelineationForCatchbasins(InletIds, isAllInletsAdded, newInletsThatNeedToBeAdded, applicationModel, project, dataSet, dtmTerrainModel, dtmWithInlets, m_compositeCatchmentUpdateAction, cbInletCenterMap, catOut, usernotifs, true, out idsOfInletWithOtherOneInCatchment);
			// The second pass runs only after an upstream search found extras. It cuts the newly
			// found inlets into the terrain that already holds the first batch, then delineates
			// only the skipped catchbasins with the check off, so their catchments are written.
			if (!isAllInletsAdded && inletInOneOfCatchmentIds != null && inletInOneOfCatchmentIds.Count > 0)
			{
				// newInletsThatNeedToBeAdded is the copy made above on this branch, so extending
				// it leaves InletIds unchanged.
				newInletsThatNeedToBeAdded.AddRange(inletInOneOfCatchmentIds);

				catchbasinInletLocationMap = catchmentDelin.GetCatchbasinInletLocationsInTerrainModel(inletInOneOfCatchmentIds, dtmTerrainModel, cbInletCenterMap, out inletSizeValueListDic);
				triangleCornerPointsToAddInlet = catchmentDelin.GetInletCornerPointsToAddToTerrainModel(inletInOneOfCatchmentIds, catchbasinInletLocationMap, inletSizeValueListDic, out inletSizeValueListToAddInlet);
				DTMSettingElement moreDtmWithInlets = catchmentDelin.AddInletsToTerrainModel(triangleCornerPointsToAddInlet, inletSizeValueListToAddInlet, dtmWithInlets, dtmTerrainModel.SourceUnit, false);
				HmIDCollection inletIds3;
                // If adding the newly found inlets gives no terrain, the second pass falls back to
                // the terrain from the first step.
                RunCatchmentDelineationForCatchbasins(idsOfInletWithOtherOneInCatchment, isAllInletsAdded, newInletsThatNeedToBeAdded, applicationModel, project, dataSet, dtmTerrainModel, moreDtmWithInlets ?? dtmWithInlets, m_compositeCatchmentUpdateAction, cbInletCenterMap, catOut, usernotifs, false, out inletIds3);
			}
			if (!IsRunningTest && !IsRunningMoveInlet && usernotifs.Count > 0)
			{
				IWin32Window owner = applicationModel.UserInterface.OwnerWindow as IWin32Window;
				// A single inlet shows its own notification text; several inlets show one summary
				// warning and replace the project's notification list with the gathered entries.
				if (InletIds.Count == 1)
				{
					MessageBoxLibrary.ShowWarning(owner, TextManager.Current[((UserNotificationBase)usernotifs[0]).MessageKey], applicationModel.Description.Label);
				}
				else
				{
                    MessageBoxLibrary.ShowWarning(owner, TextManager.Current["CatchmentCannotBeFoundForSomeInlets"], applicationModel.Description.Label);
					project.UserNotificationManager.Clear();
					project.UserNotificationManager.AddRange(usernotifs);
					project.UserNotificationManager.Refresh();
				}
			}
			if (catOut != null)
			{
				DateTime overallEnd = DateTime.Now;
				TimeSpan overdifference = overallEnd - overallStart;
				catOut.WriteLine();
				catOut.WriteLine("Total Time:      " + overdifference.ToString());
				catOut.Close();
			}
			if (!IsRunningMoveInlet)
			{
				project.UndoManager.AddAction(m_compositeCatchmentUpdateAction);
			}
			return true;
		}
		#endregion

		/// <summary>
		/// The progress window's failure event is treated as a cancel request; the loop stops after
		/// finishing the current inlet.
		/// </summary>
		void HandleProgress_ProcessFailedEvent(object sender, ExceptionEventArgs e)
		{
			CatchmentDelineationRunCancelled = true;
		}

		/// <summary>
		/// Delineates one catchment per catchbasin ID. An ID with no center or a degenerate
		/// boundary gets a notification and is skipped. It also skips a boundary that contains
		/// inlets not yet cut in while the check is on, and notifies when more than one catchment
		/// matches. Otherwise it updates the single matching catchment or adds a new one.
		/// </summary>
		private HmIDCollection RunCatchmentDelineationForCatchbasins(HmIDCollection catchbasinIds, bool isAllInletsAdded, HmIDCollection addedInletIds, StormSewerProductApplicationModel applicationModel, IDomainProject project, IDomainDataSet domainDataSet, DTMSettingElement originalDtm, DTMSettingElement dtmWithInlets, CompositeUndoableAction compositeCatchmentUpdateAction, IDictionary<int, GeometryPoint> inletCenterDic, StreamWriter catOut, IList usernotifs, bool needToCheckInletsInCatchment, out HmIDCollection inletIdsWithOtherInletsInCatchment)
		{
			HmIDCollection inletIdsToCheckHasMoreInletsInCatchment = new HmIDCollection();
			inletIdsWithOtherInletsInCatchment = new HmIDCollection();
			IDomainElementManager catchBasinManager = domainDataSet.DomainElementManager(CatchmentElementTypeID);
			CatchmentFinderHelper cfHelper = new CatchmentFinderHelper();
			int numOfInlets = catchbasinIds.Count;
			CatchmentDelineationRunCancelled = false;
			string numOfInletString = numOfInlets.ToString();
			GenericProcessInProgress progress = null;
			// The progress window, and with it the way to cancel, exists only in interactive runs.
			if (!IsRunningTest && !IsRunningMoveInlet)
			{
				progress = new GenericProcessInProgress("CatchmentDelineation", TextManager.Current["RunningCatchmentDelineation"], true);
				progress.ProgressValue = 0;
				progress.ProgressDescription = TextManager.Current["UpdateCatchmentsForInletsAction_Progress", "0", numOfInletString];
				progress.ProcessFailed += HandleProgress_ProcessFailedEvent;
                EyeCandyProgressForm epf = new EyeCandyProgressForm(progress, applicationModel.UserInterface.OwnerWindow);
				epf.CancelWarningMessage = TextManager.Current["CancelCatchmentDelineationRunMessage"];
				FormLibrary.Show(epf, applicationModel.UserInterface.OwnerWindow);
				epf.Refresh();
			}
			try
			{
				for (int i = 0; i < numOfInlets; i++)
				{
					if (progress != null)
					{
						// Reports i + 1 of the count, so the first inlet already shows progress;
						// for 4 inlets the description moves from 1 of 4 to 4 of 4.
						progress.ProgressValue = MathLibrary.ComputePercentage(i + 1, numOfInlets);
						progress.ProgressDescription = TextManager.Current["UpdateCatchmentsForInletsAction_Progress", (i + 1).ToString(), numOfInletString];
					}
					DateTime startTimeOfOneInlet = DateTime.Now;
					int catchbasinId = catchbasinIds[i];
					if (!inletCenterDic.ContainsKey(catchbasinId))
					{
						StandardUserNotification userMessage = new StandardUserNotification(UserNotification.BadInput, NotificationLevel.Information, ((MessageKeys)Syrofen.Support.Support.Messages.Messages.CannotFindInletLocationKey).ToString(), "CatchmentDelineation", catchbasinId);
						usernotifs.Add(userMessage);
						continue;
					}
					GeometryPoint inletLocation = inletCenterDic[catchbasinId];
					// Each inlet gets its own delineation object over the terrain with inlets; the
					// original terrain is passed alongside for the boundary search.
					DTMCatchmentDelineation catchmentDelin = new DTMCatchmentDelineation(domainDataSet, dtmWithInlets, applicationModel.DomainElementEventChannel, project);
					IList<GeometryPoint[]> catchmentBoundary = catchmentDelin.GetCatchmentBoundary(catchbasinId, inletLocation, originalDtm, dtmWithInlets);
					if (catOut != null)
					{
						DateTime endTimeOfOneF = DateTime.Now;
						TimeSpan timesDifferOne = endTimeOfOneF - startTimeOfOneInlet;
						catOut.WriteLine(catchbasinId + "        " + timesDifferOne.ToString());
					}
					// A usable polygon needs at least three points in its first ring; only that
					// ring is ever written to a catchment.
					if (catchmentBoundary == null || catchmentBoundary.Count == 0 || catchmentBoundary[0].Length < 3)
					{
						StandardUserNotification userMessage = new StandardUserNotification(UserNotification.BadInput, NotificationLevel.Information, ((MessageKeys)Syrofen.Support.Support.Messages.Messages.CatchmentCannotBeFoundForSomeInletKey).ToString(), "CatchmentDelineation", catchbasinId);
						usernotifs.Add(userMessage);
						continue;
					}
					
					// Runs only in the first pass after an upstream search. Any inlet inside the
					// boundary that is missing from the added set is queued for the second pass,
					// and this catchbasin is deferred instead of written.
					if (!isAllInletsAdded && needToCheckInletsInCatchment)
					{
						bool hasMoreInletsInCatchment = false;
						HmIDCollection inletIds = catchmentDelin.GetInletIdsInCatchment(catchbasinId, catchmentBoundary[0], inletCenterDic);
						if (inletIds.Count > 0)
						{
							foreach (int inletID in inletIds)
							{
								if (!addedInletIds.Contains(inletID))
								{
									if (!inletIdsToCheckHasMoreInletsInCatchment.Contains(inletID))
									{
										inletIdsToCheckHasMoreInletsInCatchment.Add(inletID);
									}
									if (!inletIdsWithOtherInletsInCatchment.Contains(catchbasinId))
									{
										inletIdsWithOtherInletsInCatchment.Add(catchbasinId);
									}
									hasMoreInletsInCatchment = true;
								}
							}
							if (hasMoreInletsInCatchment)
							{
								continue;
							}
						}
					}
					int catchmentsSize;
					// The out count is the number of catchments the helper matched to this inlet;
					// the returned ID is used only when that count is 1.
					int catchmentID = cfHelper.GetCatchmentForInlet(domainDataSet, catchbasinId, out catchmentsSize);
					if (catchmentsSize == 1)
					{
						UndoableDomainElementUpdateCatchmentPolygonGeometryAction UpdateCatchmentPolygon = new UndoableDomainElementUpdateCatchmentPolygonGeometryAction(CatchmentElementTypeID, catchmentID, catchBasinManager, applicationModel.DomainElementEventChannel, project, new GeometryPoint[][] { catchmentBoundary[0] });
						UpdateCatchmentPolygon.DoAction(compositeCatchmentUpdateAction);
					}
					else if (catchmentsSize == 0)
					{
						// A new catchment gets the next free label and the boundary polygon. Its
						// outflow node field is then set to this catchbasin, and the change is
						// announced on the event channel for that element and field only.
						string newPolygonKey = catchmentDelin.NextCatchmentLabel();
						UndoableDomainElementAddPolygonElementAction addAction = new UndoableDomainElementAddPolygonElementAction(CatchmentElementTypeID, catchBasinManager, applicationModel.DomainElementEventChannel, project, newPolygonKey, new GeometryPoint[][] { catchmentBoundary[0] });
						addAction.DoAction(compositeCatchmentUpdateAction);
						int addedCatchmentId = addAction.ElementId;
						IField inletIdField = catchBasinManager.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");
						((IEditField)inletIdField).SetValue(addedCatchmentId, catchbasinId);
						HmIDCollection newAddedCatchmentIds = new HmIDCollection();
						newAddedCatchmentIds.Add(addedCatchmentId);
						HmIDCollection inletIdField2 = new HmIDCollection();
						inletIdField2.Add(inletIdField.Id);
						applicationModel.DomainElementEventChannel.NotifyElementsModified(CatchmentElementTypeID, newAddedCatchmentIds, inletIdField2, project);
					}
					else if (catchmentsSize > 1)
					{
						StandardUserNotification userMessage = new StandardUserNotification(UserNotification.BadInput, NotificationLevel.Information, ((MessageKeys)Syrofen.Support.Support.Messages.Messages.MultiH_and_HWithTheSameInletKey).ToString(), "CatchmentDelineation", catchbasinId);
						usernotifs.Add(userMessage);
					}
					// Clearing the queue on cancel means the caller sees an empty result and runs
					// no second pass.
					if (CatchmentDelineationRunCancelled)
					{
						inletIdsToCheckHasMoreInletsInCatchment.Clear();
						break;
					}
				}
			}
			finally
			{
				// The finally block runs even when delineation throws, so the handler is always
				// detached and the form manager's CloseAll is always called.
				if (progress != null)
				{
					progress.ProcessFailed -= HandleProgress_ProcessFailedEvent;
					FormManager.Current.CloseAll();
				}
			}
			return inletIdsToCheckHasMoreInletsInCatchment;
		}
	}
}
