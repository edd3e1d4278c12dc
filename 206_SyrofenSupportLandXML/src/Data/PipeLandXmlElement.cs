/*
 * Describes a Pipe as a table of named, typed columns with defaults, extending what its base class
 * sets up. InitializeTable lets the base initialize first. It then adds columns for the start and
 * end structure references, the invert elevations, the shape and its dimensions, hydraulic inputs
 * and results, a point position, and the MX library, barrel, point list, culvert and lateral keys.
 * The shape is kept as an int holding a PipeShape value, so readers cast it back to the enum.
 */
using System;

// Support
using Syrofen.Support.LandXML.Data;

namespace Syrofen.Support.LandXML.Data
{
    #region PipeLandXmlElement Class
    /// <summary>
    /// The defaults set here are what a pipe row holds for any key that is never filled, e.g.
    /// numberofbarrels reads 1 and isculvert reads false.
    /// </summary>
    public class PipeLandXmlElement : DomainElementLandXmlElement
    {
        #region Fields

        #endregion

        #region Constructors
        /// <summary>
        /// The members take implicit values 0 to 5 in order, from Circle 0 to Arch 5. The pipeShape
        /// column stores these ints, so reordering or inserting members changes what stored values
        /// mean.
        /// </summary>
        public enum PipeShape
        {
            Circle,
            Box,
            Trapezoid,
            Egg,
            Ellipse,
            // The arch pipe that 204's storm-sewer LandXML import tells apart; no LandXML shape element
            // read here gives it yet.
            Arch
        }

        public PipeLandXmlElement() : base(LandXmlStrings.EL_PIPE)
        {
        }

        #endregion

        protected override void InitializeTable()
        {
            // The base runs first, so its setup is in place before any pipe column is added.
            base.InitializeTable();

            // sub node element
            AddColumn(LandXmlStrings.ATT_REF_START, typeof(string), string.Empty);
            AddColumn(LandXmlStrings.ATT_REF_STOP, typeof(string), string.Empty);
            AddColumn(LandXmlStrings.EX_START_INVERT, typeof(double), 0.0);
            AddColumn(LandXmlStrings.EX_STOP_INVERT, typeof(double), 0.0);
            // Stores (int)PipeShape.Circle, which is 0, so a pipe with no shape set reads as
            // circular.
            AddColumn(LandXmlStrings.EX_PIPE_SHAPE, typeof(int), (int)PipeShape.Circle);
            AddColumn(LandXmlStrings.ATT_MANNINGS, typeof(double), 0);

            // pipe element
            AddColumn(LandXmlStrings.ATT_RISE, typeof(double), 0); 
            AddColumn(LandXmlStrings.ATT_SPAN, typeof(double), 0);
            AddColumn(LandXmlStrings.ATT_DIAMETER, typeof(double), 0);
            AddColumn(LandXmlStrings.ATT_HEIGHT, typeof(double), 0);
            AddColumn(LandXmlStrings.ATT_TOP_WIDTH, typeof(double), 0);
            AddColumn(LandXmlStrings.ATT_BOTTOM_WIDTH, typeof(double), 0);
            AddColumn(LandXmlStrings.ATT_OID, typeof(int), 0);
            AddColumn(LandXmlStrings.ATT_WIDTH, typeof(double), 0);
            AddColumn(LandXmlStrings.ATT_MATERIAL, typeof(string), string.Empty);
            AddColumn(LandXmlStrings.ATT_LENGTH, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_SLOPE, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_HAZENWILLIAMS, typeof(double), 0.0);            
            AddColumn(LandXmlStrings.ATT_HAS_RESULTS, typeof(bool), false);
            AddColumn(LandXmlStrings.ATT_FLOW_IN, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_AREA_CATCHMENT, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_DEPTH_CRITICAL, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_RENDATIA_DOWN, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_RENDATIA_UP, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_INTENSITY, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_RUNOFF_COEFF, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_TIME_INLET, typeof(double), 0.0);

            AddColumn(LandXmlStrings.ATT_DESC, typeof(string), string.Empty);
            AddColumn(LandXmlStrings.HAS_CENTER, typeof(Boolean), false);

            AddColumn(LandXmlStrings.X, typeof(double), 0.0);
            AddColumn(LandXmlStrings.Y, typeof(double), 0.0);
            AddColumn(LandXmlStrings.MX_ATT_LIBRARY_ITEM,typeof(string),string.Empty);
            AddColumn(LandXmlStrings.MX_ATT_LIBRARY_ITEM_TYPE,typeof(string),string.Empty);
            // Defaults to 1, not 0, so a pipe with no recorded barrel count counts as a single
            // barrel.
            AddColumn(LandXmlStrings.MX_ATT_NUMBEROFBARRELS,typeof(int),1);
            // The 2D point list is kept as one string rather than as numeric columns.
            AddColumn(LandXmlStrings.MX_ATT_PNTLIST2D,typeof(string),string.Empty);
            AddColumn(LandXmlStrings.MX_ATT_IS_CULVERT,typeof(Boolean), false);
            AddColumn(LandXmlStrings.MX_ATT_TREAT_AS_LATERAL, typeof(Boolean), false);
        }
    }

    #endregion
}
