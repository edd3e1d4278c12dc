/*
 * Holds one set of choices about which elevation data to read and how to interpret it, along with
 * facts about the terrain model. Nearly every property reads or writes a single backing field
 * directly. Fields start at non-null defaults, with the spatial references set to the
 * unknown-reference text. UseSelectionSet, UseCurrentSelection and ResultingBufferPercent are
 * computed from other properties, so they follow later changes without any particular call order.
 */
using System;

using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.TerrainExtractor.Data.Store;

namespace Syrofen.TerrainExtractor.Support
{
    /// <summary>
    /// Stores data that defines what data is selected 
    /// also contains extra information about the terrain model. 
    /// </summary>
    public class LayerSelectionData
    {

        //Declared as string.Empty because the XML serializer can not serialize a nullstring. An empty string mean the value is not set.
        #region Fields

        string m_ElevationFilename = string.Empty;
        string m_ElevationLayername = string.Empty;
        /// <summary>
        /// Both spatial-reference fields get their text from DefaultUnknownSpatialReferenceName
        /// when the instance is created, so later changes to that text leave an existing instance
        /// unchanged.
        /// </summary>
        string m_SpatialReference = DefaultUnknownSpatialReferenceName;
        string m_ModelSpatialReference = DefaultUnknownSpatialReferenceName;
        bool m_ProcessInactiveElements;
        string m_ElevationFieldName = string.Empty;
        /// <summary>
        /// The horizontal and vertical units default to feet separately, and setting one leaves the
        /// other as it was.
        /// </summary>
        Unit m_XYUnit = Unit.Feet;
        Unit m_ZUnit = Unit.Feet;
        /// <summary>
        /// The constructor assigns a starting value, so this field is not left at its type default.
        /// </summary>
        DataSourceInfo m_DataSourceType;
        SelectionGroup m_SelectedFeatureGroup;
        int m_SelectionSet;
        bool m_UseClipping;

        /// <summary>
        /// The file path to the elevation file.
        /// </summary>
        string m_elevationFileNameProjectWise = string.Empty;

        /// <summary>
        /// Stays null until ElevationFileProxy is assigned, and nothing else in this class sets it.
        /// </summary>
        IFileProxy m_elevationFileproxy;

        /// <summary>
        /// A new instance starts with clipping off, so ResultingBufferPercent returns
        /// double.MaxValue until ClipDataBasedOnModel is set to true, and only then does this 50
        /// take effect.
        /// </summary>
        double m_BufferPercent = 50;

        #endregion
        public LayerSelectionData()
        {
            // Starts as an empty source name with DemTypes.None, which marks that no elevation
            // source has been chosen yet.
            m_DataSourceType = new DataSourceInfo(string.Empty, DemTypes.None);
        }

        #region Properties

        public string ElevationFilename
        {
            get
            {
                return m_ElevationFilename;
            }
            set
            {
                m_ElevationFilename = value;
            }
        }

        public string ElevationLayername
        {
            get
            {
                return m_ElevationLayername;
            }
            set
            {
                m_ElevationLayername = value;
            }
        }

        public string SpatialReference
        {
            get
            {
                return m_SpatialReference;
            }
            set
            {
                m_SpatialReference = value;
            }
        }

        public string ModelSpatialReference
        {
            get
            {
                return m_ModelSpatialReference;
            }
            set
            {
                m_ModelSpatialReference = value;
            }
        }

        public bool ProcessInactiveElements
        {
            get
            {
                return m_ProcessInactiveElements;
            }
            set
            {
                m_ProcessInactiveElements = value;
            }
        }

        public string ElevationFieldName
        {
            get
            {
                return m_ElevationFieldName;
            }
            set
            {
                m_ElevationFieldName = value;
            }
        }

        public Unit XYUnit
        {
            get
            {
                return m_XYUnit;
            }
            set
            {
                m_XYUnit = value;
            }
        }

        public Unit ZUnit
        {
            get
            {
                return m_ZUnit;
            }
            set
            {
                m_ZUnit = value;
            }
        }

        /// <summary>
        /// Type of features based on selection.
        /// </summary>
        public SelectionGroup SelectedFeatureGroup
        {
            get
            {
                return m_SelectedFeatureGroup;
            }
            set
            {
                m_SelectedFeatureGroup = value;
            }
        }

        public int SelectionSet
        {
            get
            {
                return m_SelectionSet;
            }
            set
            {
                m_SelectionSet = value;
            }
        }

        public DataSourceInfo DataSourceType
        {
            get
            {
                return m_DataSourceType;
            }
            set
            {
                m_DataSourceType = value;
            }
        }

        /// <summary>
        /// The name differs from its backing field m_UseClipping, and ResultingBufferPercent reads
        /// it to decide whether BufferPercent applies.
        /// </summary>
        public bool ClipDataBasedOnModel
        {
            get
            {
                return m_UseClipping;
            }
            set
            {
                m_UseClipping = value;
            }
        }

        //Elevated to property to allow serialization
        public double BufferPercent
        {
            get
            {
                return m_BufferPercent;
            }
            set
            {
                m_BufferPercent = value;
            }
        }
        #endregion


        #region Methods

        public bool UseSelectionSet
        {
            get
            {
                // Because this and UseCurrentSelection test the same SelectedFeatureGroup value,
                // at most one of them is true, and both are false for any other group.
                return (SelectedFeatureGroup == SelectionGroup.SelectionSet);
            }
        }

        public bool UseCurrentSelection
        {
            get
            {
                return (SelectedFeatureGroup == SelectionGroup.CurrentSelection);
            }
        }

        public double ResultingBufferPercent
        {
            get
            {
                // For example, with BufferPercent 25, clipping on returns 25 and clipping off
                // returns double.MaxValue, whatever BufferPercent holds.
                if (!ClipDataBasedOnModel)
                {
                    //If clipping option has been explicitly disabled, then there is no buffer percent.
                    return double.MaxValue;
                }
                return BufferPercent;
            }
        }

        #endregion

        #region Static Methods

        public static string DefaultUnknownSpatialReferenceName
        {
            // Looks up the text again on every read, so the result depends on the text current at
            // the time of the call.
            get { return TextManager.Current["ht.UnknownSpatialReference"]; }
        }

        /// <summary>
        /// Kept apart from ElevationFilename, so setting one does not update the other.
        /// </summary>
        public string ElevationFilenameProjectWise
        {
            get
            {
                return m_elevationFileNameProjectWise;
            }
            set
            {
                m_elevationFileNameProjectWise = value;
            }
        }

        public IFileProxy ElevationFileProxy
        {
            get
            {
                return m_elevationFileproxy;
            }
            set
            {
                m_elevationFileproxy = value;
            }
        }

        #endregion
    }
}
