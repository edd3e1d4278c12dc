/*
 * Extends the Garvivik SWMM input builder to also export pressure pipes, pressure junctions,
 * junction chambers and air valves. GetTotalCount adds these four managers to the base count.
 * GetNewAdapater picks an adapter for each new node type and defers to the base for all others.
 * ExportNodes and ExportLinks each call the base first and then handle the added types;
 * ExportNodes also warns when conduits carry infiltration. One ConduitInfiltrationConsolidater is
 * created on first access and shared with junction chamber adapters, so it must not be read before
 * SwmmInputFile exists.
 */
using System;
using System.Collections;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Framework.Manager;
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using UnitConversionManager=Syrofen.Support.Units.UnitConversionManager;
using System.Windows.Forms;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	public class IxsalioSwmmInputBuilder : GarvivikSwmmInputBuilder
	{
		public IxsalioSwmmInputBuilder(string astringAppFilesDir, DynamicDomainDataSet project, string hygPath, string compositeEqtPath, string culvertEqtPath, bool useLabelsAsIds, IUserNotificationManager amanagerUserNotifications, System.Collections.IDictionary anumericFormatterMap, 
			object aobjectOwnerWindow,Syrofen.Calculations.StormSewer.IHydrologyHydraulicsRunner hhRunner, UnitConversionManager.UnitSystemIndex unitSystem,
			UnitConversionManager.UnitIndex flowUnit) :
			base(astringAppFilesDir, project, hygPath, compositeEqtPath, culvertEqtPath, useLabelsAsIds, amanagerUserNotifications, anumericFormatterMap, 
			aobjectOwnerWindow, hhRunner, unitSystem, flowUnit)							
		{}

		public IxsalioSwmmInputBuilder(string astringAppFilesDir, DynamicDomainDataSet project,  Syrofen.Calculations.StormSewer.IHydrologyHydraulicsRunner hhRunner, bool useLabelsAsIds, 
			IUserNotificationManager amanagerUserNotifications, System.Collections.IDictionary anumericFormatterMap, object aobjectOwnerWindow,
			UnitConversionManager.UnitSystemIndex unitSystem,   
			UnitConversionManager.UnitIndex flowUnit)  :
			base(astringAppFilesDir, project, hhRunner, useLabelsAsIds, amanagerUserNotifications, anumericFormatterMap, 
			aobjectOwnerWindow, unitSystem, flowUnit)
		{}

		#region Properties
		/// <summary>
		/// Returns false so shared code can tell this builder apart from the plain Garvivik
		/// builder.
		/// </summary>
		public override bool IsGarvivik
		{
			get
			{
				return false;
			}
		}
		#endregion
	
		protected override string CalcOptionEngineName
		{
			// Name of the engine under which calculation options are looked up for this builder.
			get { return "IxsalioProductEngine"; }
		}
		#region Protected Methods

		/// <summary>
		/// Adds the elements of the four added managers to the base total.
		/// </summary>
		protected override int GetTotalCount()
		{
			int count = base.GetTotalCount();			
			count += DynamicDomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.PressurePipeElementManager).Count;
			count += DynamicDomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.PressureJunctionElementManager).Count;
			count += DynamicDomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.JunctionChamberElementManager).Count;
			count += DynamicDomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.AirValveElementManager).Count;

			return count;
		}

	
		protected override GarvivikElementSwmmInputAdapter GetNewAdapater(IDomainElement el)
		{
			GarvivikElementSwmmInputAdapter adapter = null;
			// Pressure junction and junction chamber nodes get a fresh adapter on each call; only
			// the junction chamber adapter is given the shared infiltration consolidater.
			switch(el.DomainElementTypeID)
			{
				case (int)Syrofen.Domain.DomainElementType.PressureJunctionElementManager:				
					return new PressureJunctionSwmmInputAdapter(el, DynamicDomainDataSet, SwmmInputFile, DrainageMasterCalculator, this);
				case (int)Syrofen.Domain.DomainElementType.JunctionChamberElementManager:				
					adapter = new JunctionChamberSwmmInputAdapter(el, DynamicDomainDataSet, SwmmInputFile, DrainageMasterCalculator, this);
					((NodeSwmmInputAdapter2)adapter).InfiltrationConsolidater = InfiltrationConsolidater;
					return adapter;
				case (int)Syrofen.Domain.DomainElementType.AirValveElementManager:
					// A single air valve adapter is created on first use and reused, with only its
					// element swapped, so a returned instance must be used before the next call.
					if (_AirValveSwmmInputAdapter == null)
					{
						_AirValveSwmmInputAdapter = new AirValveSwmmInputAdapter(DynamicDomainDataSet, SwmmInputFile, DrainageMasterCalculator, this);
					}
					_AirValveSwmmInputAdapter.IDomainElement = el;
					return _AirValveSwmmInputAdapter;
				default:
					return base.GetNewAdapater(el);
			}
		}

		protected override void ExportNodes()
		{					
			base.ExportNodes();
			BuildStandardNodes("hmts.info.BuildStandardNodesPressureJunctions", DynamicDomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.PressureJunctionElementManager));
			BuildStandardNodes("hmts.info.BuildStandardNodesJunctionChambers", DynamicDomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.JunctionChamberElementManager));				
			BuildStandardNodes("hmts.info.BuildStandardNodesAirValves", DynamicDomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.AirValveElementManager));	
			// Reading the property here builds the consolidater if no junction chamber did so
			// earlier, scanning every conduit once.
			if(InfiltrationConsolidater.HasInfiltration)
			{
				StandardUserNotification hasInflow = new StandardUserNotification(23, NotificationLevel.Warning, MessageKeys.SwmmHasInfiltration.ToString(), "SwmmValidationSource", -1, "0", DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
				UserNotificationList.Add(hasInflow);
			}
		}
	
		protected override void ExportLinks()
		{
			base.ExportLinks();
			IDomainElementManager container = DynamicDomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.PressurePipeElementManager);
			int containerSize = container.Count;
			
			AddTask("hmts.info.ProgressDescriptionPressurePipes", containerSize);

			// One adapter is reused for every pipe, and each pass sets only its element.
			PressurePipeSwmmInputAdapter adapter = new PressurePipeSwmmInputAdapter(DynamicDomainDataSet, SwmmInputFile, DrainageMasterCalculator, this);
			for (int i = 0; i < containerSize; i++)
			{
				IDomainElement element = (IDomainElement)container.Elements()[i];
				
				// Inactive pipes and pipes listed in DummyPumpConduits are skipped entirely, and
				// they do not advance the progress task.
				if (IsActiveLink(element) && !DummyPumpConduits.Contains(element.Id))
				{
					adapter.IDomainElement = element;
					if (adapter.IsValidElement())
					{
						adapter.BuildSwmmInputSections();
						TestLabel(element);

						// -1 means no pond outlet; otherwise the outlet's topology entry is
						// pointed at this pressure pipe as its link.
						int pondOutletID = adapter.GetPondOutletID();
						if (pondOutletID != -1 && UpstreamDownstreamMap.Contains(pondOutletID))
						{
							IOutletStructureTopologyData topoInfo = (IOutletStructureTopologyData)UpstreamDownstreamMap[pondOutletID];
							topoInfo.LinkId = element.Id;
							topoInfo.LinkType = Syrofen.Domain.DomainElementType.PressurePipeElementManager;
						}

					}				
			
					// Notifications are collected for every pipe that was checked, even one that
					// failed IsValidElement.
					UserNotificationList.AddRange(adapter.Notifications);
					CheckCancelled();
					IncrementTask();
				}
			}
			EndTask();
		}		
		#endregion
		#region Private Members
		ConduitInfiltrationConsolidater _InfiltrationConsolidater;

		/// <summary>
		/// Created on first access using the input file's unit system, then reused for the rest of
		/// the export.
		/// </summary>
		protected override ConduitInfiltrationConsolidater InfiltrationConsolidater
		{
			get 
			{
				if(_InfiltrationConsolidater == null)
				{
					_InfiltrationConsolidater = new ConduitInfiltrationConsolidater(DynamicDomainDataSet, SwmmInputFile.UnitSystem);
				}
				return _InfiltrationConsolidater;
			}
		}

		AirValveSwmmInputAdapter _AirValveSwmmInputAdapter;
		#endregion
	}
}
