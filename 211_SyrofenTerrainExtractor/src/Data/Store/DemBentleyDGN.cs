/*
 * Loads a terrain from the DTM elements of the active model. HandleDGNLoading enumerates every DTM
 * element, clones each into a ChoiceFormDtmDecorator scaled by 1 / UORsPerMasterUnit, and then
 * picks one: directly when there is exactly one, through DTMChoiceForm when there are several, or
 * with a warning when there are none. The chosen clone goes into the static m_input and the
 * outcome into the static m_isLoaded, both shared by every instance, so a later eight-argument
 * Load on any instance reuses that terrain. The nine-argument Load and the public LoadDGNModelFile
 * instead pick an element by matching its name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.TerrainExtractor.Application;
using Syrofen.TerrainExtractor.Support;

using Bentley.Civil.DTM;
using Bentley.DTM.Element;
using Bentley.Internal.MicroStation;
using Bentley.Geometry;


namespace Syrofen.TerrainExtractor.Data.Store
{
    /// <summary>
    /// Load a Bentley Ascii MSTN DTM file
    /// </summary>
    class DemBentleyDGN : DemDTM, IDemLoadable, IDemData, IDisposable, IDgnLoadable
    {
        #region Member Variables

        /// <summary>
        /// Static: set by HandleDGNLoading and read by the eight-argument Load, possibly on a
        /// different instance.
        /// </summary>
        static bool m_isLoaded = false;
        /// <summary>
        /// Static: the chosen terrain, exposed through Input and assigned to DTMInput.
        /// </summary>
        static Bentley.Civil.DTM.DTM m_input;
        IApplicationDescription m_description;
        /// <summary>
        /// Filled by LoadDGNModelFile; the position of each entry equals its SelectedObject, which
        /// lets the choice form's selected value serve as an index.
        /// </summary>
        ArrayList dtmList = new ArrayList();

        #endregion

        #region Constructor

        public DemBentleyDGN( IApplicationDescription description )
        {
            m_description = description;
        }

        #endregion

        #region IDgnLoadable Members

        public string HandleDGNLoading()
        {
            string demModelString = string.Empty;

            try
            {
                // On success the out argument receives the DGN file name; otherwise it stays
                // empty.
                m_isLoaded = LoadDGNModelFile( out demModelString );
            }
            catch( System.BadImageFormatException )
            {
                // A BadImageFormatException means an assembly or native image could not be loaded
                // in this process; the user gets the unsupported-platform message and an empty
                // string comes back.
                m_isLoaded = false;
                MessageBox.Show( TextManager.Current[ "ht.unsupportedPlatform" ], TextManager.Current[ "ht.trexError" ], MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
            return demModelString;
        }

        #endregion


        #region ISyrofenDemData3 Members

        public bool Load( object dataset, string path, string demName, IDomainProject project, IProgressIndicator progress, Unit xyUnit, Unit zUnit, int hWnd )
        {
            // we only want to load once
            m_hwnd = hWnd;
            m_xyUnit = xyUnit;
            m_zUnit = zUnit;

            // Nothing is read here; this succeeds only if HandleDGNLoading has already loaded a
            // terrain, and path and demName are ignored.
            if( m_isLoaded )
            {
                ResetDTM();
                DTMInput = Input;
                m_loaded = true;
            }
            return m_isLoaded;
        }

        /// <summary>
        /// Selects the element whose name equals demModelStr and returns true on that match;
        /// m_loaded separately records whether DTMInput came out non-null.
        /// </summary>
        public override bool Load( object dataset, string path, string demName, IDomainProject project, IProgressIndicator progress, Unit xyUnit, Unit zUnit, int hWnd, string demModelStr )
        {
            m_xyUnit = xyUnit;
            m_zUnit = zUnit;

            // Get models from active dgn file and set up decorator object
            ModelReference refModel = ModelReference.Active;
            IEnumerable<DTMElement> DTMElementList = DTMElementManager.GetEnumerator( refModel );
            foreach( DTMElement DTMel in DTMElementList )
            {
                // Every element is cloned and wrapped before its name is compared.
                Bentley.Civil.DTM.DTM testDTM = DTMel.DTM.Clone();
                ChoiceFormDtmDecorator cfdTestDTM = new ChoiceFormDtmDecorator( testDTM );
                if( DTMel.Name.Equals( demModelStr ) )
                {
                    // convert units from master to UOR
                    ModelReference demModel = DTMel.GetModelReference();
                    // The factor comes from the matched element's own model reference, e.g. 10000
                    // units per master unit gives 0.0001, passed as both arguments.
                    double cUOR = 1.0 / demModel.UORsPerMasterUnit;
                    cfdTestDTM.ConvertUnits( cUOR, cUOR );

                    m_input = cfdTestDTM.Clone();
                    DTMInput = Input;
                    m_loaded = ( DTMInput != null );
                    return true;
                }
                DTMel.Dispose();
            }
            return false;
        }

        public ProgressTypeDuringLoad ProgressType
        {
            get
            {
                return ProgressTypeDuringLoad.UnboundedAnimation;
            }
        }

        private bool LoadDGNModelFile( out string filename )
        {
            ModelReference refModel = ModelReference.Active;
            IEnumerable<DTMElement> DTMElementList = DTMElementManager.GetEnumerator( refModel );
            
            // convert all models from master to UOR - a double negative!
            double cUOR = 1.0 / refModel.UORsPerMasterUnit;
            // Counts from 0, so each decorator's SelectedObject equals its position in dtmList.
            int count = 0;

            foreach( DTMElement DTMel in DTMElementList )
            {
                Bentley.Civil.DTM.DTM testDTM = DTMel.DTM.Clone();
                ChoiceFormDtmDecorator cfdTestDTM = new ChoiceFormDtmDecorator( testDTM );
                // Scaled with the active model's factor, unlike the nine-argument Load, which uses
                // each element's own model.
                cfdTestDTM.ConvertUnits( cUOR, cUOR );
                cfdTestDTM.SelectedObject = count++;
                cfdTestDTM.DescriptionString = DTMel.Name;
                dtmList.Add( cfdTestDTM );
                DTMel.Dispose();
            }

            // if there is only one model, use that one
            if( dtmList.Count == 1 )
            {
                m_input = ( ( ChoiceFormDtmDecorator )dtmList[ 0 ] ).Clone();
                filename = refModel.ModelHandle.DgnFileObject.Filename;
                m_dtmModelString = ( ( ChoiceFormDtmDecorator )dtmList[ 0 ] ).DescriptionString;
                DTMInput = Input;
                m_loaded = ( DTMInput != null );
                return true;
            }
            // otherwise prompt user
            else if( dtmList.Count > 1 )
            {
                // The form model receives the title, a message that includes the element count,
                // the combo label, the list, and the member names used for display and value.
                DTMChoiceFormModel cfModel = new DTMChoiceFormModel( TextManager.Current[ "ht.elevationDataSource" ], TextManager.Current[ "ht.multipleDTMselectMessage", dtmList.Count.ToString() ], TextManager.Current[ "ht.dtm" ], dtmList, "DescriptionString", "SelectedObject" );
                Forms.DTMChoiceForm cfForm = new Syrofen.TerrainExtractor.Forms.DTMChoiceForm( cfModel );
                if( cfForm.ShowDialog() == DialogResult.OK )
                {
                    // The selected value is cast back to int and used as a list index, relying on
                    // SelectedObject matching list position.
                    m_input = ( ( ChoiceFormDtmDecorator )dtmList[ ( int )cfModel.SelectedObject ] ).Clone();
                    filename = refModel.ModelHandle.DgnFileObject.Filename;
                    m_dtmModelString = ( ( ChoiceFormDtmDecorator )dtmList[ ( int )cfModel.SelectedObject ] ).DescriptionString;
                    DTMInput = Input;
                    m_loaded = ( DTMInput != null );
                    return true;
                }
            }
            else
            {
                // No DTM elements at all: only a warning is shown, and the method falls through to
                // the failure result.
                MessageBox.Show( TextManager.Current[ "ht.noElevationData" ], m_description.Label, MessageBoxButtons.OK, MessageBoxIcon.Warning );
            }

            // Also reached when the user cancels the choice dialog.
            filename = "";
            return false;
        }

        /// <summary>
        /// Applies the same scaling as the private overload but picks by name without a dialog, and
        /// does not touch dtmList or m_dtmModelString.
        /// </summary>
        public bool LoadDGNModelFile( out string filename, string dtmModelString )
        {
            ModelReference refModel = ModelReference.Active;
            IEnumerable<DTMElement> DTMElementList = DTMElementManager.GetEnumerator( refModel );
            // convert all models from master to UOR - a double negative!
            double cUOR = 1.0 / refModel.UORsPerMasterUnit;

            foreach( DTMElement DTMel in DTMElementList )
            {
                Bentley.Civil.DTM.DTM testDTM = DTMel.DTM.Clone();
                ChoiceFormDtmDecorator cfdTestDTM = new ChoiceFormDtmDecorator( testDTM );
                cfdTestDTM.ConvertUnits( cUOR, cUOR );
                if( DTMel.Name.Equals( dtmModelString ) )
                {
                    m_input = cfdTestDTM.Clone();
                    filename = refModel.ModelHandle.DgnFileObject.Filename;
                    DTMInput = Input;
                    m_loaded = ( DTMInput != null );
                    return true;
                }
                DTMel.Dispose();
            }

            filename = "";
            return false;
        }

        private static bool IsLoaded
        {
            get
            {
                return m_isLoaded;
            }
            set
            {
                m_isLoaded = value;
            }
        }

        private static Bentley.Civil.DTM.DTM Input
        {
            get
            {
                return DemBentleyDGN.m_input;
            }
        }

        #endregion
        #region DemData overrides

        override public DemTypes Type
        {
            get
            {
                return DemTypes.BentleyDGN;
            }
        }

        #endregion
        #region Dispose

        /// <summary>
        /// Releases nothing; the static terrain outlives each instance.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
