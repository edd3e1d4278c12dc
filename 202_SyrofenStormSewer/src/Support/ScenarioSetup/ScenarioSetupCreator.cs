/*
 * Builds alternatives and scenarios in the domain data set from the choices in a
 * ScenarioSetupElement. Create shows progress and switches on ScenarioCreationType: 0 builds both
 * pre- and post-development sets, 1 only pre-development, 2 only post-development. Each set is
 * made in the same order: development alternatives first, then one rainfall runoff alternative per
 * return event, then one scenario per return event, where the first scenario is the root and the
 * rest are its children, each tied to its own rainfall alternative. HasPredevelopment is shared
 * state that Create sets before the post-development methods read it. When onFileNew is true, the
 * first existing element of a manager is reused and relabelled instead of a new one being added.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.ScenarioSetup
{
	/// <summary>
	/// Summary description for ScenarioSetupCreator.
	/// </summary>
	public class ScenarioSetupCreator
	{
		IDomainDataSet	m_domainDataSet;
		ScenarioSetupElement m_scenarioSetup;

		/// <summary>
		/// Read by both post-development methods: when true, post-development alternatives are
		/// added from the matching pre-development ID, and the first post-development scenario is
		/// always a new one because the pre-development root already took the first existing
		/// scenario.
		/// </summary>
		bool m_boolHasPredevelopment;

		public ScenarioSetupCreator(IDomainDataSet domainDataSet, ScenarioSetupElement scenarioSetup)
		{
			m_domainDataSet = domainDataSet;
			m_scenarioSetup = scenarioSetup;
		}

		/// <summary>
		/// Creates alternatives and scenarios.
		/// </summary>
		/// <returns>true if it has to be cancelled, false otherwise</returns>
		public bool Create(bool onFileNew, object ownerWindow)
		{
			// Test runs replace the form with NullProgressIndicator, so only the
			// ProgressIndicatorForm is cast to Form and shown.
			IProgressIndicator progressIndicator = new ProgressIndicatorForm(true, ownerWindow);
			if (TestUnitPermission.IsTestUnitRunning())
				progressIndicator = new NullProgressIndicator();
		
			// Six tasks are registered, one for settings here and one for each Create* method that
			// case 0 runs; cases 1 and 2 run fewer of these methods.
			progressIndicator.AddTask(TextManager.Current["ScenarioCreator_ProcessnigSettings"]);
			progressIndicator.AddTask(TextManager.Current["ScenarioCreator_CreatingPreAlternatives"]);
			progressIndicator.AddTask(TextManager.Current["ScenarioCreator_CreatingPostAlternatives"]);
			progressIndicator.AddTask(TextManager.Current["ScenarioCreator_CreatingRainfallRunoffAlternatives"]);
			progressIndicator.AddTask(TextManager.Current["ScenarioCreator_CreatingPreScenarios"]);
			progressIndicator.AddTask(TextManager.Current["ScenarioCreator_CreatingPostScenarios"]);

            if (!TestUnitPermission.IsTestUnitRunning())
            {
                FormLibrary.Show((System.Windows.Forms.Form)progressIndicator, ownerWindow);
            }

        	progressIndicator.IncrementTask();
			progressIndicator.BeginTask(1);

			IDictionary<AlternativeType, int> preDevelopmentIDs = null, postDevelopmentIDs = null;
			HmIDCollection rainfallRunoffIDs = null;

			// Case 1 does not assign HasPredevelopment, and case 2 sets it to false before
			// anything reads it.
			switch (ScenarioSetup.ScenarioCreationType)
			{
			case 0: // pre/post development
				progressIndicator.IncrementStep();
				progressIndicator.EndTask();
				preDevelopmentIDs = CreatePredevelopmentAlternatives(onFileNew, progressIndicator);
				// Set only after the pre-development alternatives exist, because
				// CreatePostDevelopmentAlternatives adds each post alternative from the
				// pre-development ID map and needs this flag to be true to do so.
				HasPredevelopment = true;
				postDevelopmentIDs = CreatePostDevelopmentAlternatives(onFileNew, progressIndicator, preDevelopmentIDs);
				rainfallRunoffIDs = CreateRainfallRunoffAlternatives(onFileNew, progressIndicator);
				
				CreatePredevelopmentScenarios(onFileNew, progressIndicator, preDevelopmentIDs, rainfallRunoffIDs);
				CreatePostDevelopmentScenarios(onFileNew, progressIndicator, postDevelopmentIDs, rainfallRunoffIDs);
				break;

			case 1:
				progressIndicator.IncrementStep();
				progressIndicator.EndTask();
				preDevelopmentIDs = CreatePredevelopmentAlternatives(onFileNew, progressIndicator);
				rainfallRunoffIDs = CreateRainfallRunoffAlternatives(onFileNew, progressIndicator);
				CreatePredevelopmentScenarios(onFileNew, progressIndicator, preDevelopmentIDs, rainfallRunoffIDs);
				
				break;

			case 2:
				progressIndicator.IncrementStep();
				progressIndicator.EndTask();
				HasPredevelopment = false;
				// With HasPredevelopment false, the empty map is never read, because the post
				// method then only reuses or adds plain alternatives.
				postDevelopmentIDs = CreatePostDevelopmentAlternatives(onFileNew, progressIndicator, new Dictionary<AlternativeType, int>());
				rainfallRunoffIDs = CreateRainfallRunoffAlternatives(onFileNew, progressIndicator);
				CreatePostDevelopmentScenarios(onFileNew, progressIndicator, postDevelopmentIDs, rainfallRunoffIDs);
				break;
			}


			// Runs over every scenario in the manager, not only the ones just made, and gives each
			// one local calculation options for every numerical engine type.
			NumericalEngineTypeCollection allNumericalEngineTypes = DomainDataSet.DomainDataSetType().NumericalEngineTypes();
			HmIDCollection scenarioIDs = DomainDataSet.ScenarioManager.ElementIDs();
			for (int i=0;i<scenarioIDs.Count;i++)
			{
				for (int j=0;j<allNumericalEngineTypes.Count;j++)
				{
					IScenario scenario = (IScenario) DomainDataSet.ScenarioManager.Element(scenarioIDs[i]);
					scenario.MakeCalculationOptionsLocal(allNumericalEngineTypes[j].Name);
				}
			}
			
			progressIndicator.Done();
			
			// Every path returns false, so callers never see a cancel from this method.
			return false;
		}


		/// <summary>
		/// Returns a map from alternative type to the alternative ID that pre-development scenarios
		/// use. RainfallRunoff is left out because it is built per return event. Geometry and
		/// Topology map to the first existing element with no new label. Every other type uses the
		/// first existing element when onFileNew is true and a newly added one otherwise, and is
		/// labelled from PreDevPrefix and the type label. Each manager must already hold at least
		/// one element, since ElementIDs()[0] is read for every type.
		/// </summary>
		IDictionary<AlternativeType, int> CreatePredevelopmentAlternatives(bool onFileNew, IProgressIndicator progressIndicator)
		{
			progressIndicator.IncrementTask();

			IEditField labelField =  DomainDataSet.FieldManager.ModelingElementField("Label",
				ModelingElementType.Alternative, 0) as IEditField;

			// cherry pick the pre development alternatives. All except for:
			// HmiDataSetGeometry, HMIDataSetTopology, and RainfallRunoff
 		
			// dont set the labels of the alternatives that are listed in non cherry pick below
			AlternativeTypeCollection  alternativeTypes = DomainDataSet.DomainDataSetType().AlternativeTypes();
            // these alternatives should not be set to have ScenarioSetupLabel
			IList<string> nonCherryPick = new List<string>();
			nonCherryPick.Add("HmiDataSetGeometry");
            nonCherryPick.Add("HMIDataSetTopology");
            nonCherryPick.Add("RainfallRunoff");

			// The capacity is only a starting size: Geometry and Topology are also added, so with
			// 10 types the map ends with 9 entries, not 7.
			IDictionary<AlternativeType, int> alternativeIDs = 
				new Dictionary<AlternativeType, int>(
					alternativeTypes.Count - nonCherryPick.Count);
			
			
			progressIndicator.BeginTask(alternativeTypes.Count - nonCherryPick.Count);
			for (int i=0;i<alternativeTypes.Count;i++)
			{
				IAlternativeManager alternativeManager = DomainDataSet.AlternativeManager(alternativeTypes[i].Id);
		

				if (!nonCherryPick.Contains(alternativeTypes[i].Name))
				{
					// The first existing ID is stored first and then replaced by a new ID when a
					// file is not new, so the label below always goes to the ID that was kept.
					alternativeIDs.Add(
						(AlternativeType) alternativeTypes[i].Id, alternativeManager.ElementIDs()[0]);
				
					if( !onFileNew )
					{
						alternativeIDs[(AlternativeType)alternativeTypes[i].Id] = alternativeManager.Add();
					}
					
					labelField.SetValue(alternativeIDs[(AlternativeType)alternativeTypes[i].Id], 
						TextManager.Current["ScenarioSetup_AlternativeLabel", ScenarioSetup.PreDevPrefix, alternativeTypes[i].Label]);
				}
				else if(alternativeTypes[i].Name == "HmiDataSetGeometry" || alternativeTypes[i].Name == "HMIDataSetTopology")
				{
					
					alternativeIDs.Add(
						(AlternativeType) alternativeTypes[i].Id, alternativeManager.ElementIDs()[0]);
				}
				progressIndicator.IncrementStep();
			}
			progressIndicator.EndTask();

			return alternativeIDs;
		}
			
		/// <summary>
		/// Picks the same types as the pre-development method and returns the map that
		/// post-development scenarios use. When HasPredevelopment is true, every labelled type gets
		/// a new alternative added from preDevIDMap, whatever onFileNew is, so the map must contain
		/// each of those types. When it is false, the method reuses or adds alternatives following
		/// onFileNew. Labels use PostDevPrefix.
		/// </summary>
		IDictionary<AlternativeType, int> CreatePostDevelopmentAlternatives(
			bool onFileNew, IProgressIndicator progressIndicator, IDictionary<AlternativeType, int> preDevIDMap)
		{

		progressIndicator.IncrementTask();
			
		progressIndicator.BeginTask(3);

			IEditField labelField =  DomainDataSet.FieldManager.ModelingElementField("Label",
				ModelingElementType.Alternative, 0) as IEditField;

			// cherry pick the post development alternatives. All except for:
			// HmiDataSetGeometry, HMIDataSetTopology, and RainfallRunoff
	
			IList<string> nonCherryPick = new List<string>();
			nonCherryPick.Add("HmiDataSetGeometry");
            nonCherryPick.Add("HMIDataSetTopology");
            nonCherryPick.Add("RainfallRunoff");

			AlternativeTypeCollection  alternativeTypes = DomainDataSet.DomainDataSetType().AlternativeTypes();
				
	      IDictionary<AlternativeType, int> alternativeIDs = 
				new Dictionary<AlternativeType, int>(
					alternativeTypes.Count - nonCherryPick.Count);
	
			progressIndicator.BeginTask(alternativeTypes.Count - nonCherryPick.Count);
			for (int i=0;i<alternativeTypes.Count;i++)
			{
				IAlternativeType alternativeType = alternativeTypes[i];
				IAlternativeManager alternativeManager = DomainDataSet.AlternativeManager(alternativeType.Id);
               
				if (!nonCherryPick.Contains(alternativeType.Name))
				{
				  alternativeIDs.Add(
						(AlternativeType) alternativeType.Id, alternativeManager.ElementIDs()[0]);

							
					if( !HasPredevelopment )
					{
						if( !onFileNew )
						{
							alternativeIDs[(AlternativeType)alternativeType.Id] = alternativeManager.Add();
						}

					}
					else
					{
						
							alternativeIDs[(AlternativeType)alternativeType.Id] = 
								alternativeManager.Add(preDevIDMap[(AlternativeType)alternativeType.Id]);
						
					}

					int currentLabelID = alternativeIDs[(AlternativeType)alternativeType.Id];
					labelField.SetValue(currentLabelID, 
						TextManager.Current["ScenarioSetup_AlternativeLabel", ScenarioSetup.PostDevPrefix, alternativeType.Label]);
				

				}
				else if(alternativeTypes[i].Name == "HmiDataSetGeometry" || alternativeTypes[i].Name == "HMIDataSetTopology")
				{
					
					alternativeIDs.Add(
						(AlternativeType) alternativeTypes[i].Id, alternativeManager.ElementIDs()[0]);
				}
			}

			progressIndicator.EndTask();
			return alternativeIDs;
		}

		/// <summary>
		/// Returns one rainfall runoff alternative ID per return event, in return event order, so
		/// index i matches scenario i in both scenario methods. The first ID is the reused or newly
		/// added element; each further one is added from that first ID. Every alternative is then
		/// labelled with its return event's label. Progress steps are Count-1 adds plus Count
		/// labels.
		/// </summary>
		HmIDCollection CreateRainfallRunoffAlternatives(bool onFileNew, IProgressIndicator progressIndicator)
		{
			progressIndicator.IncrementTask();
		
			progressIndicator.BeginTask(ScenarioSetup.ReturnEventManager.Count*2);

			IAlternativeType  rainfallRunoffType = 
				DomainDataSet.DomainDataSetType().AlternativeType("RainfallRunoff");
			IAlternativeManager rainfallRunoffManager = 
				DomainDataSet.AlternativeManager("RainfallRunoff");
			IEditField labelField = rainfallRunoffManager.ModelingElementField("Label") as IEditField;
			                   

			int firstRainfallID = rainfallRunoffManager.ElementIDs()[0];
			if( !onFileNew )
			{
				firstRainfallID = rainfallRunoffManager.Add();
			}

			HmIDCollection rainfallIDs = new HmIDCollection();
			rainfallIDs.Add(firstRainfallID);

			
			// The manager exposes a single supported field, ReturnEventLabel, and GetValue(i)
			// reads the label of the i-th return event.
			IField  returnEventField = ScenarioSetup.ReturnEventManager.SupportedFields()[0];

			for (int i=1;i<ScenarioSetup.ReturnEventManager.Count;i++)
			{
				
				rainfallIDs.Add(rainfallRunoffManager.Add(rainfallIDs[0]));
			
				progressIndicator.IncrementStep();
			}

			for (int i=0;i<ScenarioSetup.ReturnEventManager.Count;i++)
			{
				labelField.SetValue(rainfallIDs[i], 
					(string) returnEventField.GetValue(i));
				progressIndicator.IncrementStep();
			}

			progressIndicator.EndTask();
			
			return rainfallIDs;
		}

		/// <summary>
		/// Creates one pre-development scenario per return event and wires it to its alternatives
		/// and calculation options. The step total is Count-1 child adds, Count labels and Count
		/// wirings; with 4 return events that is 3+4+4 = 11 = 4*3-1.
		/// </summary>
		void CreatePredevelopmentScenarios(
			bool onFileNew,	
			IProgressIndicator progressIndicator, 
			IDictionary<AlternativeType, int> preDevIDs, 
			HmIDCollection rainfallIDs)
		{
			progressIndicator.IncrementTask();
			progressIndicator.BeginTask(ScenarioSetup.ReturnEventManager.Count*3-1);

			IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
			IEditField scenarioLabelField = scenarioManager.ModelingElementField("Label") as IEditField;

			// The root scenario is the first existing one on a new file and a new one otherwise.
			// Every other scenario gets ParentID set to the root, so scenarioIDs[i] lines up with
			// return event i and rainfallIDs[i].
			int firstScenarioID = scenarioManager.ElementIDs()[0];
			if( !onFileNew )
			{
				firstScenarioID = scenarioManager.Add();
			}
			HmIDCollection scenarioIDs = new HmIDCollection();
			scenarioIDs.Add(firstScenarioID);
			for (int i=1;i<ScenarioSetup.ReturnEventManager.Count;i++)
			{
				int newID = scenarioManager.Add();
				((IScenario)scenarioManager.Element(newID)).ParentID = firstScenarioID;
				scenarioIDs.Add(newID);
				progressIndicator.IncrementStep();
			}

			IField  returnEventField = ScenarioSetup.ReturnEventManager.SupportedFields()[0];

			for (int i=0;i<ScenarioSetup.ReturnEventManager.Count;i++)
			{
				scenarioLabelField.SetValue(scenarioIDs[i], 
					TextManager.Current["ScenarioSetup_AlternativeLabel", ScenarioSetup.PreDevPrefix,
					(string) returnEventField.GetValue(i)]);
				progressIndicator.IncrementStep();
			}

			AlternativeTypeCollection alternativeTypes = DomainDataSet.DomainDataSetType().AlternativeTypes();

			NumericalEngineTypeCollection numericalEngineTypes = DomainDataSet.DomainDataSetType().NumericalEngineTypes();

			for (int i=0;i<scenarioIDs.Count;i++)
			{
				IScenario scenario = (IScenario) scenarioManager.Element(scenarioIDs[i]);
				for (int j=0;j<alternativeTypes.Count;j++)
				{
					IAlternativeType alternativeType = alternativeTypes[j];
					
					// Only types in the map are wired, so RainfallRunoff is skipped here and set
					// separately. Every scenario points at the same shared alternative. For most
					// types the root (or any scenario without a parent) holds it locally and
					// children inherit it; for Geometry and Topology the root is left unchanged
					// and only children inherit.
					if (preDevIDs.ContainsKey((AlternativeType) alternativeType.Id))
					{
						scenario.AlternativeID(alternativeType.Id, preDevIDs[(AlternativeType) alternativeType.Id]);
						if (!(alternativeType.Id == (int) AlternativeType.HmiDataSetGeometryAlternative ||
							alternativeType.Id == (int) AlternativeType.HMIDataSetTopologyAlternative))
						{
							if (i==0 || scenario.ParentID == 0)
							{	  
								scenario.MakeAlternativeLocal(alternativeType.Id);			
							}
							else if (scenario.ParentID > 0)
							{
								scenario.MakeAlternativeInherited(alternativeType.Id);
							}
						}
						
						else
						{
							if (i>0)
							{
								scenario.MakeAlternativeInherited(alternativeType.Id);
							}
						}
					}
				}

				// The rainfall alternative is the one assignment that differs between sibling
				// scenarios.
				scenario.AlternativeID("RainfallRunoff", rainfallIDs[i]);

				// For each engine type with calculation option fields, a child scenario gets local
				// options, and if its options ID is 0 it is given the first existing calculation
				// options element.
				if (i > 0)
				{
			
					for (int j=0;j<numericalEngineTypes.Count;j++)	
					{

						INumericalEngineType currNumEngType = numericalEngineTypes[j];

						if (numericalEngineTypes[j].CalculationOptionsFieldTypes().Count > 0)
						{
							if (i > 0)
							{
                                scenario.MakeCalculationOptionsLocal(currNumEngType.Name);
							}

							int numEngOptId = scenario.CalculationOptionsID(currNumEngType.Name);

							if (numEngOptId == 0)
							{
                                ICalculationOptionsManager numEngOptions = DomainDataSet.ScenarioManager.CalculationOptionsManager(currNumEngType.Name);
                                scenario.CalculationOptionsID(currNumEngType.Name, numEngOptions.ElementIDs()[0]);
							}
						}
					}
				}

				// case for scenario == "Original"
				else
				{
					// On an existing file the root is pointed again at the pre-development
					// alternatives for every type except those with IDs 3, 4, 7 and 10, so every
					// other type must be present in preDevIDs or the lookup throws.
					if (!onFileNew)
					{
						for (int j = 0; j < alternativeTypes.Count; j++)
						{
							AlternativeType altTempID = (AlternativeType)alternativeTypes[j].Id;
						
							if (!(altTempID == (AlternativeType)3 ||
								altTempID == (AlternativeType)4 ||
								altTempID == (AlternativeType)7 ||
								altTempID == (AlternativeType)10))
							{
								int alternativeID = preDevIDs[(AlternativeType) alternativeTypes[j].Id];
								scenario.AlternativeID(alternativeTypes[j].Id, alternativeID);
							}
						
						}
					}

					// Here i is 0, so the root's options are never made local; it only receives
					// the first options element when its ID is 0.
					for (int j=0;j<numericalEngineTypes.Count;j++)	
					{

						INumericalEngineType currNumEngType = numericalEngineTypes[j];
						
						if (numericalEngineTypes[j].CalculationOptionsFieldTypes().Count > 0)
						{
							if (i > 0)
							{
                                scenario.MakeCalculationOptionsLocal(currNumEngType.Name);
							}


							int numEngOptId = scenario.CalculationOptionsID(currNumEngType.Name);

							if (numEngOptId == 0)
							{
                                ICalculationOptionsManager numEngOptions = DomainDataSet.ScenarioManager.CalculationOptionsManager(currNumEngType.Name);
                                scenario.CalculationOptionsID(currNumEngType.Name, numEngOptions.ElementIDs()[0]);
							}
						}
					}
				}
				progressIndicator.IncrementStep();
			}

			progressIndicator.EndTask();
		}

		/// <summary>
		/// Mirrors CreatePredevelopmentScenarios with the post-development map and PostDevPrefix.
		/// Two things differ: how the root is chosen, and how calculation options are set.
		/// </summary>
		void CreatePostDevelopmentScenarios(bool onFileNew, IProgressIndicator progressIndicatorm, 
			IDictionary<AlternativeType, int> postDevIDs, HmIDCollection rainfallIDs)
		{
			progressIndicatorm.IncrementTask();
			progressIndicatorm.BeginTask(ScenarioSetup.ReturnEventManager.Count*3-1);

			IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
			IEditField scenarioLabelField = scenarioManager.ModelingElementField("Label") as IEditField;

			int firstScenarioID = scenarioManager.ElementIDs()[0];
			// Without pre-development the root follows onFileNew as in the pre method; with it, a
			// new root is always added so that the pre-development root is not taken over.
			if( !HasPredevelopment )
			{
				if( !onFileNew )
				{
					firstScenarioID = scenarioManager.Add();
				}

			}
			else
			{
				firstScenarioID = scenarioManager.Add();
			}

			HmIDCollection scenarioIDs = new HmIDCollection();
			scenarioIDs.Add(firstScenarioID);
			for (int i=1;i<ScenarioSetup.ReturnEventManager.Count;i++)
			{
				int newID = scenarioManager.Add();
				((IScenario)scenarioManager.Element(newID)).ParentID = firstScenarioID;
				scenarioIDs.Add(newID);

				progressIndicatorm.IncrementStep();
			}

			IField  returnEventField = ScenarioSetup.ReturnEventManager.SupportedFields()[0];

			for (int i=0;i<ScenarioSetup.ReturnEventManager.Count;i++)
			{
				scenarioLabelField.SetValue(scenarioIDs[i], 
					TextManager.Current["ScenarioSetup_AlternativeLabel", ScenarioSetup.PostDevPrefix, 
					(string) returnEventField.GetValue(i)]);
				progressIndicatorm.IncrementStep();
			}

			AlternativeTypeCollection alternativeTypes = DomainDataSet.DomainDataSetType().AlternativeTypes();
			NumericalEngineTypeCollection numericalEngineTypes = DomainDataSet.DomainDataSetType().NumericalEngineTypes();

			for (int i=0;i<scenarioIDs.Count;i++)
			{
				IScenario scenario = (IScenario) scenarioManager.Element(scenarioIDs[i]);
				for (int j=0;j<alternativeTypes.Count;j++)
				{
					IAlternativeType alternativeType = alternativeTypes[j];
				
					if (postDevIDs.ContainsKey((AlternativeType) alternativeType.Id))
					{
						scenario.AlternativeID(alternativeType.Id, 
							postDevIDs[(AlternativeType) alternativeType.Id]);
						if (!(alternativeType.Id == (int) AlternativeType.HmiDataSetGeometryAlternative ||
							alternativeType.Id == (int) AlternativeType.HMIDataSetTopologyAlternative))
						{
							if (i==0 || scenario.ParentID == 0)
							{	  
								scenario.MakeAlternativeLocal(alternativeType.Id);			
							}
							else if (scenario.ParentID > 0)
							{
								scenario.MakeAlternativeInherited(alternativeType.Id);
							}
						}
						
						else
						{
							if (i>0)
							{
								scenario.MakeAlternativeInherited(alternativeType.Id);
							}
						}
					}
				}

				scenario.AlternativeID("RainfallRunoff", rainfallIDs[i]);
			
				// Unlike the pre-development method, every scenario, the root included, is set to
				// the first calculation options element whatever its current ID is, and children
				// then make their options local.
				for (int j=0;j<numericalEngineTypes.Count;j++)	
				{
					
					if (numericalEngineTypes[j].CalculationOptionsFieldTypes().Count > 0)
					{
						ICalculationOptionsManager numEngOptions =
							scenarioManager.CalculationOptionsManager(numericalEngineTypes[j].Name);
						int numEngOptId = numEngOptions.ElementIDs()[0];
						scenario.CalculationOptionsID(numericalEngineTypes[j].Name, numEngOptId);

						if (i > 0)
						{
							scenario.MakeCalculationOptionsLocal(numericalEngineTypes[j].Name);
						}
					}
				}


				progressIndicatorm.IncrementStep();
			}
		}

		IDomainDataSet DomainDataSet
		{
			get{return m_domainDataSet;}
		}

		ScenarioSetupElement ScenarioSetup
		{
			get{return m_scenarioSetup;}
		}

		bool HasPredevelopment
		{
			get{return m_boolHasPredevelopment;}set{m_boolHasPredevelopment = value;}
		}
	}
}
