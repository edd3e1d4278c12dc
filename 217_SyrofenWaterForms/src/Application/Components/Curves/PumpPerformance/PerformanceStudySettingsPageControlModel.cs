/*
 * Settings page of the pump performance study: it checks the fields of the shared editor model and
 * commits them. Validate checks the fields in a fixed order and returns the localized text of the
 * first failure. Only when every check passes does it commit the edits and return the study's
 * SCADA connection check. The page also opens the signal editor, starts a pick of a pump from the
 * drawing and filters candidate signal IDs. The pick writes into the "PerformanceStudy_PumpID"
 * field and reports completion through SelectionEnded. Signal editing resets the editor's signals
 * and the SCADA connection and flags the study for resetting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Forms;
using Syrofen.Support.Library;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpPerformance;
using Syrofen.Water.Forms.Support.Actions;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;
using Syrofen.Mapping.Support;

namespace Syrofen.Water.Forms.Application.Components.Curves.PumpPerformance
{
	public class PerformanceStudySettingsPageControlModel : PerformanceStudyPageControlModelBase
	{
		private const int PumpElementTypeID = 68;
		private const int ScadaDataSourceElementTypeID = 256;
		private const int ScadaSignalElementTypeID = 257;

		public event SelectionEndedEventHandler SelectionEnded;

		public PerformanceStudySettingsPageControlModel(IApplicationModel applicationModel, IDomainProject project,
			PumpPerformanceStudyEditorModel performanceStudyEditorModel, PerformanceStudy performanceStudy) 
			: base(applicationModel, project, performanceStudy)
		{
			PerformanceStudyEditorModel = performanceStudyEditorModel;
		}

		/// <summary>
		/// Returns at the first check that fails, so later fields are not examined. For example, a
		/// pump ID of 5 and a flow signal ID of 0 return the "NoFlowSignalSpecified" text. A zero
		/// ID counts as not chosen.
		/// </summary>
		public string Validate()
		{	
			IBindingFieldDefinition pumpID = 
				PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_PumpID");

			if((int)pumpID.Value == 0)
			{
				return TextManager.Current["PerformanceStudy_NoPumpSpecified"];
			}
			
			IBindingFieldDefinition flowSignalID = 
				PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_FlowSignalID");

			if((int)flowSignalID.Value == 0)
			{
				return TextManager.Current["PerformanceStudy_NoFlowSignalSpecified"];
			}

			IBindingFieldDefinition suctionDataTypeID = 
				PerformanceStudyEditorModel.BindingFieldDefinitionNamed("SuctionDataType");

			IBindingFieldDefinition suctionSignalID = 
				PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_SuctionPressureSignalID");

			IBindingFieldDefinition levelSignalID = 
				PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_SuctionLevelSignalID");

			// Only the signal that matches the chosen suction data type is required. With Pressure
			// selected, a level signal ID of 0 is accepted. Any other enum value requires neither
			// signal.
			if(((SuctionDataTypeEnum)suctionDataTypeID.Value) == SuctionDataTypeEnum.Pressure
				&& ((int)suctionSignalID.Value) == 0)
			{
				return TextManager.Current["PerformanceStudy_NoSuctionPressureSignalSpecified"];
			}

			if(((SuctionDataTypeEnum)suctionDataTypeID.Value) == SuctionDataTypeEnum.Level
				&& ((int)levelSignalID.Value) == 0)
			{
				return TextManager.Current["PerformanceStudy_NoSuctionLevelSignalSpecified"];
			}

			IBindingFieldDefinition dischargeDataTypeID = 
				PerformanceStudyEditorModel.BindingFieldDefinitionNamed("DischargeDataType");

			IBindingFieldDefinition dischargePressureSignalID = 
				PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_DischargePressureSignalID");

			IBindingFieldDefinition dischargeLevelSignalID = 
				PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_DischargeLevelSignalID");

			// The discharge side follows the same rule as suction: only the signal that matches
			// the chosen discharge data type is checked.
			if(((DischargeDataTypeEnum)dischargeDataTypeID.Value) == DischargeDataTypeEnum.Pressure
				&& ((int)dischargePressureSignalID.Value) == 0)
			{
				return TextManager.Current["PerformanceStudy_NoDischargePressureSignalSpecified"];
			}

			if(((DischargeDataTypeEnum)dischargeDataTypeID.Value) == DischargeDataTypeEnum.Level
				&& ((int)dischargeLevelSignalID.Value) == 0)
			{
				return TextManager.Current["PerformanceStudy_NoDischargeLevelSignalSpecified"];
			}

			IBindingFieldDefinition computeEfficiency = 
				PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_ComputeEfficiency"); 

			// A power signal is required only when efficiency computation is switched on.
			if((bool)computeEfficiency.Value)
			{
				IBindingFieldDefinition powerSignalID = 
					PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_PowerSignalID"); 

				if((int)powerSignalID.Value == 0)
				{
					return TextManager.Current["PerformanceStudy_NoPowerSignalSpecified"];
				}
			}

			// Edits are committed only after every field check has passed, so a failing page
			// leaves them uncommitted. The SCADA connection check's return value becomes
			// Validate's result.
			PerformanceStudyEditorModel.Commit();
			return PerformanceStudy.PressureDataTableManager.ValidateSCADAConnection();
		}

		/// <summary>
		/// Does nothing. The editor model was handed in by the caller and is not disposed here.
		/// </summary>
		public override void Dispose()
		{
			;
		}

		/// <summary>
		/// Runs the SCADA signal action with argument 0. Once Execute returns, it clears the
		/// editor's signals and the SCADA connection and marks the study as needing a reset. The
		/// signals may have changed in between.
		/// </summary>
		public void EditSignals()
		{
			var openSignalsAction = ApplicationModel.GetActionFactory<WaterActionFactory>().GetOpenScadaSignalAction(0);
			openSignalsAction.Execute();
			this.PerformanceStudyEditorModel.ResetSignals();
			this.PerformanceStudy.PressureDataTableManager.ResetSCADAConnection();
			this.PerformanceStudy.NeedsResetting = true;
		}

		public void DoSinglePickPump()
		{
            // Enters snap-pick mode and enables the owner window. The SelectionEnded handler below
            // undoes both when the pick finishes.
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EnterSnapPick);
            FormLibrary.EnableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);

			// The pick writes its result into the "PerformanceStudy_PumpID" binding field. It is
			// given the editor's position and the pump element type ID.
			var singlePick = new SelectionSinglePick(CurrentProject.DomainDataSet, PerformanceStudyEditorModel,
				"PerformanceStudy_PumpID", new[] { PerformanceStudyEditorModel.Position, PumpElementTypeID });
			singlePick.SelectionEnded += (s, e) =>
			                         	{
										 	// Raises this model's own SelectionEnded first, then
										 	// leaves snap-pick mode and disables the owner window
										 	// again.
										 	OnSelectionEnded(e);
											ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ExitSnapPick);
											FormLibrary.DisableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
                                        };
            
			var singlePickForm = new SelectFromDrawingAssistanceForm(singlePick, ((IMappingApplicationModel)ApplicationModel).FeatureManager);
			FormLibrary.Show(singlePickForm, ApplicationModel.UserInterface.OwnerWindow);

			var manager = ((IMappingApplicationModel)ApplicationModel).FeatureManager;

			// Stand-alone platforms run the pick through the StandAloneFeatureManagerBase element
			// pick. All other platforms use DoSinglePick with the localized label.
			if (manager.PlatformType != PlatformType.StandAlone)
				manager.DoSinglePick(singlePick, false, TextManager.Current["SinglePickSelectionLabel"]);
			else
				((StandAloneFeatureManagerBase)manager).DoSingleElementPick(singlePick);
		}

		/// <summary>
		/// Keeps only the signals whose SCADA data source has SupportsHistoricalData equal to true.
		/// For example, signals 10 and 11 on source 5 and signal 12 on source 6, with only source 5
		/// historical, return 10 and 11.
		/// </summary>
		public HmIDCollection FilterSignalIDs(HmIDCollection results)
		{
			ISupportElementManager scadaManager = CurrentProject.DomainDataSet.SupportElementManager(
				ScadaSignalElementTypeID);
			IField scadaIDField = scadaManager.SupportElementField("ScadaSignal_ScadaDatasourceID");

			ISupportElementManager scadaDataSourceManager = CurrentProject.DomainDataSet.SupportElementManager(ScadaDataSourceElementTypeID);

			IField supportsHistoricalFieldName = scadaDataSourceManager.SupportElementField(
				"ScadaDataSource_SupportsHistoricalData");

			IHmIDToObjectDictionary scadaIDs = (IHmIDToObjectDictionary)scadaIDField.GetValues(results);

			//Dictionary mapping scada IDs to Domain Signals
			IDictionary<int, HmIDCollection> scadaToSignals = new Dictionary<int, HmIDCollection>();
			HmIDCollection scadaIDCollection = new HmIDCollection();

			// Groups signals by data source. Each source ID enters scadaIDCollection once, at its
			// first signal, so the filter query sees no duplicates.
			foreach (DictionaryEntry entry in scadaIDs)
			{
				int signalID = (int)entry.Key;
				int scadaDataSourceID = (int)entry.Value;

				if (!scadaToSignals.ContainsKey(scadaDataSourceID))
				{
					scadaToSignals.Add(scadaDataSourceID, new HmIDCollection());
					scadaIDCollection.Add(scadaDataSourceID);
				}
				scadaToSignals[scadaDataSourceID].Add(signalID);
			}

			FilterContextCollection filterContext = new FilterContextCollection();
			filterContext.IdsToFilter = scadaIDCollection;
			filterContext.Add(supportsHistoricalFieldName, ComparisonOperator.EqualTo, true);

			HmIDCollection filteredResults = new HmIDCollection(results.Count);
			SortContextCollection sortContext = new SortContextCollection();

		    // Results come out in the order the filtered query yields the sources. The delayed ID
		    // collection is disposed once enumeration ends.
		    using (IHmIDDelayedCollection ids = scadaDataSourceManager.SelectElementIDs(sortContext, filterContext))
			foreach (int id in ids)
			{
				if (scadaToSignals.ContainsKey(id))
					filteredResults.AddRange(scadaToSignals[id]);
			}

			return filteredResults;
		}

		public PumpPerformanceStudyEditorModel PerformanceStudyEditorModel { get; private set; }

		public override string Title
		{
			get { return TextManager.Current["PerformanceStudy_Settings_Title"]; }
		}

		public override string Description
		{
			get { return TextManager.Current["PerformanceStudy_Settings_Description"]; }
		}

		/// <summary>
		/// A write-only property that passes the flag straight to the study.
		/// </summary>
		public bool NeedsResetting
		{
			set
			{
				PerformanceStudy.NeedsResetting = value;
			}
		}


		/// <summary>
		/// Raises the event only when there is at least one subscriber.
		/// </summary>
		private void OnSelectionEnded(SelectionEndedEventArgs e)
		{
			if (this.SelectionEnded != null)
				SelectionEnded(this, e);
		}
	}
}
