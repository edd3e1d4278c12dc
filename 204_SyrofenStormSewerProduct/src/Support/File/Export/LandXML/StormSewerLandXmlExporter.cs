/*
 * Builds a LandXML document from a storm sewer model and writes it to a file. Export captures the
 * data set, unit system and engine, and checks for results in the active scenario. It then fills
 * the project and units elements and creates the pipe network manager and the shared node and link
 * loaders. Outfalls, manholes, transitions and conduits are exported before the finished data set
 * goes to LandXmlExporter. Subclasses supply the conduit and node loaders and the base link type,
 * and may override the virtual export steps; warnings collect in Notifications.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Support.LandXML.Data;
using Syrofen.Support.LandXML.Export;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Application;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public abstract class StormSewerLandXmlExporter
    {
        #region Protected Fields
        /// <summary>
        /// Replaced on every Export call, so nothing from a previous export carries into the new
        /// file.
        /// </summary>
        protected LandXmlDataSet m_LandXmlDataSet;
        protected IDomainDataSet m_domainDataSet;
        /// <summary>
        /// Passed to every element exporter, so elements with the same label end up in the same
        /// LandXML network object.
        /// </summary>
        protected PipeNetworkManager m_CurrentPipeNetworkManager;
        protected NodeDataLoader m_NodeDataLoader;
        protected LandXmlLinkDataLoader m_LinkDataLoader;
        protected UnitConversionManager.UnitSystemIndex m_UnitSystemIndex;
        protected UnitsLandXmlElement m_Units;
        protected Boolean m_boolHasResults;
        protected GravityStructureDataLoader m_GravityStructureDataLoader;
        protected String m_calcEngine;
        /// <summary>
        /// Created once with the instance and never cleared, so notifications from repeated Export
        /// calls on one object accumulate.
        /// </summary>
        protected List<IUserNotification> m_notifs = new List<IUserNotification>();

        #endregion

        #region LandXML Creation Methods

        #region Abstract Methods
        /// <summary>
        /// Hooks each subclass supplies; BaseLinkType is passed on to LandXmlLinkDataLoader.
        /// </summary>
        protected abstract ConduitDataLoader GetNewConduitDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, Boolean hasResults);
        protected abstract NodeDataLoader GetNewNodeDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, Boolean hasResults);
        protected abstract DomainElementType BaseLinkType { get; }
        #endregion

        public virtual void Export(IDomainDataSet domainDataSet,
                                            String fileName,
                                            UnitConversionManager.UnitSystemIndex systemIndex,
                                            IStormSewerProject proj,
                                            String engine)
        {

            // The fields are assigned first because BuildUnits reads m_UnitSystemIndex and the
            // later steps read m_domainDataSet and m_calcEngine.
            m_domainDataSet = domainDataSet;
            m_LandXmlDataSet = new LandXmlDataSet();
            m_UnitSystemIndex = systemIndex;
            m_calcEngine = engine;
            // Results are checked for the active scenario only, and this one flag is then handed
            // to every loader and exporter.
            Int32 scenarioID = m_domainDataSet.ScenarioManager.ActiveScenarioID;
            m_boolHasResults = m_domainDataSet.NumericalEngine(engine).ResultDataConnection.HasResults(scenarioID); 
            // Units must be built before the loaders, which each receive m_Units. The network
            // manager must exist before ExportDomainElements, which passes it to every element
            // exporter.
            BuildProject(proj);
            BuildApplication(); 
            BuildUnits();
            BuildPipeNetworkManager();
            // The node loader is created once and shared by the node exporters and the conduit
            // exporter.
            m_NodeDataLoader = GetNewNodeDataLoader(m_domainDataSet, m_Units, m_boolHasResults);
            m_LinkDataLoader = new LandXmlLinkDataLoader(m_domainDataSet, m_Units, m_boolHasResults, BaseLinkType, m_calcEngine);

            ExportDomainElements();
                     
            // The file is written only after every element has been added, using the same unit
            // system chosen for the units element.
            LandXmlExporter exp = new LandXmlExporter();
            exp.Export(m_LandXmlDataSet, fileName, m_UnitSystemIndex);           
        }

        public List<IUserNotification> Notifications
        {
            get { return m_notifs; }
        }

        /// <summary>
        /// Nodes are exported before links, and the blank-network check comes last so it reflects
        /// label lookups from both passes.
        /// </summary>
        protected virtual void ExportDomainElements()
        {
            ExportNodes();
            ExportLinks();
            if (m_CurrentPipeNetworkManager.HasBlankNetworkValues() == true)
            {
                // At most one warning is added per export, however many elements had blank labels;
                // it carries the active scenario ID.
                StandardUserNotification notification = new StandardUserNotification(21,
                                             NotificationLevel.Warning,
                                             "LandXMLNetworkWarning",
                                             "LandXMLExport",
                                             -1,
                                             String.Empty,
                                             m_domainDataSet.ScenarioManager.ActiveScenarioID);
                Notifications.Add(notification);
            }

        }
        /// <summary>
        /// Each node type gets its own loader alongside the shared NodeDataLoader. The exporters
        /// run in the order outfalls, manholes, transitions.
        /// </summary>
        protected virtual void ExportNodes()
        {
            // Unlike the other loaders, this one is kept in a field so the
            // GravityStructureDataLoader property can return it; it stays null until ExportNodes
            // runs.
            m_GravityStructureDataLoader = new GravityStructureDataLoader(m_domainDataSet, m_Units, HasResults, m_calcEngine);
            TransitionDataLoader transitionLoader = new TransitionDataLoader(m_domainDataSet, m_Units, HasResults, m_calcEngine);                     
            OutfallDataLoader outfallLoader = new OutfallDataLoader(m_domainDataSet, m_Units, HasResults, m_calcEngine);
            
            //Outfalls
            LandXmlOutfallExporter outfallExporter = new LandXmlOutfallExporter(m_domainDataSet, 
                                                                                Notifications, 
                                                                                HasResults, 
                                                                                NodeDataLoader, 
                                                                                outfallLoader, 
                                                                                CurrentPipeNetworkManager,
                                                                                CalcEngine);
            outfallExporter.Export();

            //Manholes
            LandXmlManholeExporter manholeExporter = new LandXmlManholeExporter(m_domainDataSet, 
                                                                                Notifications, 
                                                                                HasResults, 
                                                                                NodeDataLoader, 
                                                                                m_GravityStructureDataLoader, 
                                                                                CurrentPipeNetworkManager,
                                                                                CalcEngine);
            manholeExporter.Export();
        
               //Transitions
            LandXmlTransitionExporter transitionExporter = new LandXmlTransitionExporter(m_domainDataSet, 
                                                                                            Notifications, 
                                                                                            HasResults, 
                                                                                            NodeDataLoader, 
                                                                                            transitionLoader,
                                                                                            CurrentPipeNetworkManager,
                                                                                            CalcEngine);
            transitionExporter.Export();
        }

        protected virtual void ExportLinks()
        {
            // Conduits are the only links exported here; their exporter gets the node loader as
            // well as both link loaders.
            ConduitDataLoader conduitLoader = GetNewConduitDataLoader(m_domainDataSet, m_Units, HasResults);
           
            //Conduits
            LandXmlConduitExporter conduitExporter = new LandXmlConduitExporter(m_domainDataSet, 
                                                                                Notifications, 
                                                                                HasResults, 
                                                                                NodeDataLoader, 
                                                                                LinkDataLoader, 
                                                                                conduitLoader, 
                                                                                CurrentPipeNetworkManager,
                                                                                CalcEngine);
            conduitExporter.Export();
        }

        protected void BuildPipeNetworkManager()
        {
            // Needs m_domainDataSet and m_LandXmlDataSet already set for this export.
            m_CurrentPipeNetworkManager = new PipeNetworkManager(DataSet, m_LandXmlDataSet);
        }

        protected void BuildProject(IStormSewerProject proj)
        {
            // Adds one project entry, named from the project title, with the notes as its
            // description.
            ProjectLandXmlElement _project = (ProjectLandXmlElement)m_LandXmlDataSet.GetElement("Project");
            _project.AddElement();

            _project.SetValue(LandXmlStrings.ATT_NAME, proj.Options.Title);
            _project.SetValue(LandXmlStrings.ATT_DESC, proj.Options.Notes);
            
        }

        /// <summary>
        /// Left empty; no application element is added.
        /// </summary>
        protected void BuildApplication()
        {
            //here for consistency sake, but not implemented in LandXML Export
        }
        
        protected void BuildUnits()
        {
           
            String areaUnit;
            String linearUnit;
            String volumeUnit;
            String temperatureUnit;
            String pressureUnit;
            String diameterUnit;
            String widthUnit;
            String heightUnit;
            String velocityUnit;
            String flowUnit;
            String angularUnit;
            String directionUnit;
            String latLongAngularUnit;
            String elevationUnit;
            
            
            // Any unit system other than Si falls to the foot-based branch. Angular, direction and
            // latitude-longitude units are decimal degrees in both branches.
            if (m_UnitSystemIndex == UnitConversionManager.UnitSystemIndex.Si)
            {
                areaUnit = "squareMeter";
                linearUnit = "meter";
                volumeUnit = "cubicMeter";
                temperatureUnit = "celsius";
                pressureUnit = "mmHG";
                diameterUnit = "meter";
                widthUnit = "meter";
                heightUnit = "meter";
                velocityUnit = "metersPerSecond";
                flowUnit = "cubicMeterSecond";
                angularUnit = "decimal degrees";
                directionUnit = "decimal degrees";
                latLongAngularUnit = "decimal degrees";
                elevationUnit = "meter";

            }
            else
            {
                areaUnit = "squareFoot";
                linearUnit = "foot";
                volumeUnit = "cubicFeet";
                temperatureUnit = "fahrenheit";
                pressureUnit = "inHG";
                diameterUnit = "foot";
                widthUnit = "foot";
                heightUnit = "foot";
                velocityUnit = "feetPerSecond";
                flowUnit = "cubicFeetSecond";
                angularUnit = "decimal degrees";
                directionUnit = "decimal degrees";
                latLongAngularUnit = "decimal degrees";
                elevationUnit = "foot";
                
            }
                        
            // The units element is kept in m_Units and handed to every loader; these calls set its
            // unit name attributes.
            m_Units = (UnitsLandXmlElement)m_LandXmlDataSet.GetElement("Units");
            m_Units.AddElement();
            m_Units.SetValue("areaUnit", areaUnit);
            m_Units.SetValue("linearUnit", linearUnit);
            m_Units.SetValue("volumeUnit", volumeUnit);
            m_Units.SetValue("temperatureUnit", temperatureUnit);
            m_Units.SetValue("pressureUnit", pressureUnit);
            m_Units.SetValue("diameterUnit", diameterUnit);
            m_Units.SetValue("widthUnit", widthUnit);
            m_Units.SetValue("heightUnit", heightUnit);
            m_Units.SetValue("velocityUnit", velocityUnit);
            m_Units.SetValue("flowUnit", flowUnit);
            m_Units.SetValue("angularUnit", angularUnit);
            m_Units.SetValue("directionUnit", directionUnit);
            m_Units.SetValue("latLongAngularUnit", latLongAngularUnit);
            m_Units.SetValue("elevationUnit", elevationUnit);


            
        }
        #endregion

        #region Protected Properties
        /// <summary>
        /// Read-only access to the fields for subclasses; each returns null until the Export step
        /// that sets it has run.
        /// </summary>
        protected LandXmlLinkDataLoader LinkDataLoader
        {
            get { return m_LinkDataLoader; }
        }

        protected NodeDataLoader NodeDataLoader
        {
            get { return m_NodeDataLoader; }
        }

        protected Boolean HasResults
        {
            get { return m_boolHasResults; }
        }

        protected IDomainDataSet DataSet
        {
            get { return m_domainDataSet; }
        }

        protected PipeNetworkManager CurrentPipeNetworkManager
        {
            get { return m_CurrentPipeNetworkManager; }
        }

        protected UnitsLandXmlElement Units
        {
            get { return m_Units; }
        }

        protected GravityStructureDataLoader GravityStructureDataLoader
        {
            get { return m_GravityStructureDataLoader; }
        }

        protected String CalcEngine
        {
            get { return m_calcEngine; }
        }
        #endregion

    }
}
