/*
 * Serves as the abstract base for water projects, building each of its managers (curves,
 * totalizing meters, energy pricing, SCADA tree state, report definitions) on first read and
 * reusing it afterwards. The report definition storage gets one element as soon as it is created,
 * and the active report definition is always read from and written to its first element. Terrain
 * models are kept in a dictionary that callers fill through CachedDtmMap. On close, each cached
 * value is passed to HDemProcessor.DisposeDTM, the map is cleared, and only then does the base
 * close run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.User;


using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Water.Forms.Support.SCADA.UI;
using Syrofen.Water.Forms.Support.SCADA;
using Syrofen.Drawing.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.TerrainExtractor.Application;
using Syrofen.LicensingFacade;

namespace Syrofen.Water.Forms.Application
{
	public abstract class WaterProjectBase : GraphicalDomainProjectBase, IScadaProject, IProject, ILabeled, IDomainProjectDTM
	{
		#region Member Variables
		/// <summary>
		/// Each manager field stays null until its property is first read, and nothing in this
		/// class sets one back to null.
		/// </summary>
		TotalizingFlowMeterElementManager       m_managerTotalizingFlowMeter;
        HydrantFlowCurveElementManager          m_managerHydrantFlowCurve;
        SystemHeadCurveElementManager           m_managerSystemHeadCurve;
        CombinationPumpCurveManager             m_managerCombinationPumpCurve;
        SCADAConnectSimulatorTreeExpandedStateManager m_scadaConnectSimulatorTreeState;
        ReportDefinitionStorageElementManager   m_reportDefinitionStorageElementManager;
        
        /// <summary>
        /// Keys and values are untyped. On close, every value is passed to
        /// HDemProcessor.DisposeDTM.
        /// </summary>
        IDictionary                             m_cachedDtmMap;
        #endregion Member Variables

		#region Constructors

		/// <summary>
		/// Constructor for project
		/// </summary>
        public WaterProjectBase(ProjectMode aprojectMode, UnitSystem aunitsystemDefault, ProjectManagerBase aprojectmanager)
            : base(aprojectMode, aunitsystemDefault, aprojectmanager)
        {
        }

        /// <summary>
        /// Writes into element 0 without checking Count, unlike ActiveReportDefinition, which adds
        /// an element when the storage is empty. Reading ReportDefinitionManager first creates and
        /// seeds the storage if it does not exist yet.
        /// </summary>
        public void SetActiveReportDefinition(IReportDefinitionElement reportDefinition)
        {
            ReportDefinitionStorageElementManager reportDefinitionManager = ReportDefinitionManager;

            ((ReportDefinitionStorageElement)reportDefinitionManager.Elements()[0]).ReportDefinition = reportDefinition;
        }

        #endregion Constructors

		#region Public Member Functions

        /// <summary>
        /// Return the TotalizingFlowMeterElementManager for totalizing flow meters (the field is
        /// declared above; the totalizing flow meter editor models read this accessor, which works
        /// like the other curve managers'). The meters
        /// look their elements up in the project's current domain data set.
        /// </summary>
        public TotalizingFlowMeterElementManager TotalizingFlowMeterElementManager
        {
            get
            {
                // Passes a delegate to GetDomainDataSet rather than a data set instance.
                if (null == m_managerTotalizingFlowMeter)
                    m_managerTotalizingFlowMeter = new TotalizingFlowMeterElementManager(new GetDomainDataSetDelegate(GetDomainDataSet));
                return m_managerTotalizingFlowMeter;
            }
        }

        /// <summary>
        /// Return the HydrantFlowCurveElementManager for hydrant curves.
        /// </summary>
        public HydrantFlowCurveElementManager HydrantFlowCurveElementManager
        {
            get
            {
                // Unlike the totalizing meter manager, this one and the next two curve managers
                // are built with no project or data set argument.
                if (null == m_managerHydrantFlowCurve)
                    m_managerHydrantFlowCurve = new HydrantFlowCurveElementManager();
                return m_managerHydrantFlowCurve;
            }
        }

        /// <summary>
        /// Return the SystemHeadCurveElementManager for system head curves.
        /// </summary>
        public SystemHeadCurveElementManager SystemHeadCurveElementManager
        {
            get
            {
                if (null == m_managerSystemHeadCurve)
                    m_managerSystemHeadCurve = new SystemHeadCurveElementManager();
                return m_managerSystemHeadCurve;
            }
        }

        /// <summary>
        /// Return the CombinationPumpCurveManager for Combination Pump Curves.
        /// </summary>
        public CombinationPumpCurveManager CombinationPumpCurveManager
        {
            get
            {
                if (null == m_managerCombinationPumpCurve)
                    m_managerCombinationPumpCurve = new CombinationPumpCurveManager();
                return m_managerCombinationPumpCurve;
            }
        }

        ISupportElementManager m_EnergyPricingManager;
        public ISupportElementManager EnergyPricingElementManager
        {
            get
            {
                if (null == m_EnergyPricingManager)
                {
                    // Unlike the other managers, this one is fetched from DomainDataSet by its
                    // SupportElementType code rather than constructed. The cached reference is
                    // returned from then on, even if DomainDataSet later returns a different set.
                    m_EnergyPricingManager = DomainDataSet.SupportElementManager((int)SupportElementType.EnergyPricingElementManager);
                }
                return m_EnergyPricingManager;
            }
        }

        public SCADAConnectSimulatorTreeExpandedStateManager SCADAConnectSimulatorTreeExpandState
        {
            get
            {
                if (null == m_scadaConnectSimulatorTreeState)
                {
                    m_scadaConnectSimulatorTreeState = new SCADAConnectSimulatorTreeExpandedStateManager();
                }

                return m_scadaConnectSimulatorTreeState;
            }
        }

        public ReportDefinitionStorageElementManager ReportDefinitionManager
        {
            get
            {
                if (null == m_reportDefinitionStorageElementManager)
                {
                    m_reportDefinitionStorageElementManager = new ReportDefinitionStorageElementManager(this);

                    // Seeding one element right after creation means Count is at least one on
                    // first use, so the index-0 reads in ActiveReportDefinition and
                    // SetActiveReportDefinition have an element to read.
                    m_reportDefinitionStorageElementManager.Add(new ReportDefinitionElement(this), this);
                }
                return m_reportDefinitionStorageElementManager;
            }
        }

        public IReportDefinitionElement ActiveReportDefinition
        {
            get
            {
                // Handles storage that was emptied after it was seeded: a new storage element
                // wrapping a new default definition is added, so index 0 exists below.
                if (ReportDefinitionManager.Count == 0)
                {
                    ReportDefinitionManager.Add(new ReportDefinitionStorageElement(new ReportDefinitionElement(this), this), this);
                }

                // Element 0 is cast to ReportDefinitionStorageElement, so whatever sits first in
                // the storage must be of that type.
                return ((ReportDefinitionStorageElement)ReportDefinitionManager.Elements()[0]).ReportDefinition;
            }
        }
        #endregion Public Member Functions

		#region Independent Domain Object Methods

        /// <summary>
        /// Returns false by default, and derived project types may override it.
        /// </summary>
        public virtual bool HasClassicSCADAData
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region public properties

        public IDictionary CachedDtmMap
        {
            get
            {
                if (null == m_cachedDtmMap)
                {
                    // Created only on first read, so a project that never touches terrain data
                    // never allocates the map.
                    m_cachedDtmMap = new Hashtable();
                }
                return m_cachedDtmMap;
            }

        }

        #endregion
        #region Overloads

        protected override void PostClose()
        {
            // Skips disposal when the map was never created or is empty.
            if (null != m_cachedDtmMap && m_cachedDtmMap.Count > 0)
            {
                System.Collections.IDictionaryEnumerator enumerator = m_cachedDtmMap.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    // Disposal only reads entries during enumeration. The dictionary itself is
                    // emptied by Clear after the loop, because removing entries inside the loop
                    // would break the enumerator.
                    object value = enumerator.Value;
                    HDemProcessor.DisposeDTM(value);
                    // Clears only the local variable. The map still holds the entry until Clear
                    // runs.
                    value = null;
                }
                m_cachedDtmMap.Clear();
            }

            // The base close runs last, after every cached DTM has been released and the map
            // emptied.
            base.PostClose();
        }
        #endregion


    }
}
