/*
 * Keeps lookup tables for a drainage project: inlet, conduit and storm maps that are created on
 * first use, and a material map built once from the last StormCAD material engineering library.
 * InitializeMaterialsMap maps each material label to its element ID, caches four roughness fields
 * and closes the library service whether or not loading succeeds. Subclasses read these through
 * protected properties. InitializeLibrary calls a native initializer once per instance and
 * remembers whether it succeeded.
 */
using System;
using System.Windows.Forms;
using System.Collections;

using Bentley.Geometry;

using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;


namespace Zalveria.MicroStation.Telremex {
    public class DrainageLibrary {

        /// <summary>
        /// The three public maps start empty on first access through their getters, so the getters
        /// never return null and each instance keeps the same table.
        /// </summary>
        private Hashtable m_inletLibraryMap;
        private Hashtable m_conduitLibraryMap;
        private Hashtable m_stormLibraryMap;
        private bool m_libraryInitialized;
        private DrainageProjectBase m_projectData;
        private string m_libraryFileName;

        private Hashtable m_materialsMap;
        private IEngineeringLibrary m_materialsLibrary;
        private IUnitizedField m_materialManningsField;
        private IUnitizedField m_materialKuttersnField;
        private IUnitizedField m_materialDarcyField;
        private IUnitizedField m_materialHazenField;
        
        public DrainageLibrary(DrainageProjectBase drainageProject) {
            m_projectData = drainageProject;
        }

        #region Properties
        public string FileName {
            get {
                // Callers get an empty string rather than null when no file name was set.
                if (m_libraryFileName == null) {
                    return String.Empty;
                }
                return m_libraryFileName;
            }
            set {
                m_libraryFileName = value;
            }
        }

        public Hashtable InletLibraryMap {
            get {
                  if (m_inletLibraryMap == null) {
                      m_inletLibraryMap = new Hashtable();
                  }
                  return m_inletLibraryMap;
            }
        }

        public Hashtable ConduitLibraryMap {
            get {
                if (m_conduitLibraryMap == null) {
                    m_conduitLibraryMap = new Hashtable();
                }
                return m_conduitLibraryMap;
            }
        }

        public Hashtable StormLibraryMap {
            get {
                if (m_stormLibraryMap == null) {
                    m_stormLibraryMap = new Hashtable();
                }
                return m_stormLibraryMap;
            }
        }
        #endregion
        
        protected void InitializeMaterialsMap() {
            // Runs only while the map is null, so once it is assigned, later calls do nothing.
            // MaterialMapInitialized reports this same null check.
            if (m_materialsMap == null) {
                try {
                int i;
                HmIDCollection ids;

                EngineeringLibraryCollection materialLibraries;
                materialLibraries = EngineeringLibraryService.EngineeringLibraries("MaterialLibrary", HmiProductBeta.StormCAD);
                // With no material libraries it returns, leaving the map and the fields unset, and
                // the finally block still closes the service. A later call tries again.
                if (materialLibraries.Count == 0) {
                    return;
                }

                IEngineeringLibrary materialLibrary;
                // The last library in the collection is used; with three libraries that is index
                // 2.
                materialLibrary = materialLibraries[materialLibraries.Count - 1];
                m_materialsLibrary = materialLibrary;

                string labelString;
                IField labelField;
                labelField = materialLibrary.EngineeringLibraryField("Label");
                ids = m_materialsLibrary.ElementIDs();

                m_materialsMap = new Hashtable(ids.Count);
                for (i = 0; i < ids.Count; ++i)
                {
                    labelString = labelField.GetValue(ids[i]) as String;
                    // Labels are keys, so when two elements share a label the later element's ID
                    // wins. A label that is not a string becomes null, and Hashtable throws on a
                    // null key.
                    m_materialsMap[labelString] = ids[i];
                }

                // The `as` casts leave a field null when the library field is not an
                // IUnitizedField. ManningsField, KuttersField, DarcyField and HazenField then
                // return null.
                m_materialManningsField =    m_materialsLibrary.EngineeringLibraryField("MaterialLibraryManningsCoefficient") as IUnitizedField;
                m_materialKuttersnField =    m_materialsLibrary.EngineeringLibraryField("MaterialLibraryKuttersNCoefficient") as IUnitizedField;
                m_materialDarcyField =       m_materialsLibrary.EngineeringLibraryField("MaterialLibraryRoughnessHeight") as IUnitizedField;
                m_materialHazenField =       m_materialsLibrary.EngineeringLibraryField("MaterialLibraryHazenWilliamsCCoefficient") as IUnitizedField;
                } finally {
                    EngineeringLibraryService.Close();
                }
            }
        }

        protected unsafe bool InitializeLibrary(sbyte* libraryFileName) {
            if (!m_libraryInitialized) {
                // The native call returns zero on success. Any other value returns false and
                // leaves the flag unset, so the next call tries again.
                if (Module1.gdLibrary_initializeByName(libraryFileName) == 0) {
                    m_libraryInitialized = true;
                }
                else {
                    return false;
                }
            }
            // After one success, later calls skip the native call and ignore the file name passed
            // in.
            return m_libraryInitialized;
        }
         
        #region Protected Properties
        protected Hashtable MaterialsMap {
            get {
                return m_materialsMap;
            }
        }

        protected bool MaterialMapInitialized {
            get {
                if (m_materialsMap == null) {
                    return false;
                }
                else {
                    return true;
                }
            }
        }

        protected IDomainDataSet DomainDataSet {
            get {
                // This goes through the current project each time, so assigning ProjectData
                // changes which data set is returned.
                return m_projectData.DomainDataSet;
            }
        }

        protected DrainageProjectBase ProjectData {
                get {
                  return m_projectData;
            }
                set {
                    m_projectData = value;
                }
        }

        protected IUnitizedField ManningsField {
                get {
                    return m_materialManningsField;
                }
        }

        protected IUnitizedField KuttersField {
            get {
                return m_materialKuttersnField;
            }
        }

        protected IUnitizedField DarcyField {
            get {
                return m_materialDarcyField;
            }
        }

        protected IUnitizedField HazenField {
            get {
                return m_materialHazenField;
            }
        }

        protected bool Initialized {
            get {
                return m_libraryInitialized;
            }
            // Setting this to false makes the next InitializeLibrary call run the native
            // initializer again.
            set {
                m_libraryInitialized = value;
            }
        }
        #endregion
    }
}
