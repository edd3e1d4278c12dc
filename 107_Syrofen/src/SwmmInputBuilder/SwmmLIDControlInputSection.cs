/*
 * Builds the LID_CONTROLS section. Its own table has only a label column and an LID type column,
 * while each layer's rows come from a separate subsection table that has that layer's columns.
 * AddNewLayerRow picks the subsection for a layer name, creates a row in that subsection's table
 * and also appends it to this section's InputRows. Layer rows are therefore listed here, but their
 * data lives in the subsection.
 */
using System;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmLIDControlInputSection : SwmmInputTableSectionIrregular
    {
        #region LabelConstants
		
		public const string LABEL = "Label";

        #region LIDTypes

        public const string LID_TYPE = "LIDType";

        public const string LID_TYPE_RB = "RB";
        public const string LID_TYPE_VS = "VS";
        public const string LID_TYPE_IT = "IT";
        public const string LID_TYPE_PP = "PP";
        public const string LID_TYPE_BC = "BC";
        public const string LID_TYPE_GR = "GR";
        public const string LID_TYPE_RG = "RG";
        public const string LID_TYPE_RD = "RD";
        #endregion LIDTypes
        
        #region Layers

        public const string LAYER_SURFACE = "SURFACE";
        public const string LAYER_SOIL = "SOIL";
        public const string LAYER_PAVEMENT = "PAVEMENT";
        public const string LAYER_STORAGE = "STORAGE";
        public const string LAYER_DRAIN = "DRAIN";
        public const string LAYER_DRAIN_MAT = "DRAINMAT";

        #endregion Layers
        #endregion LabelConstants

		#region Fields

        /// <summary>
        /// One subsection per layer, created with each LID_CONTROLS section and reused for every
        /// row of that layer.
        /// </summary>
        private readonly SwmmLIDControDrainSubsection _DrainSubsection = new SwmmLIDControDrainSubsection();
        private readonly SwmmLIDControlPavementSubsection _PavementSubsection = new SwmmLIDControlPavementSubsection();
        private readonly SwmmLIDControlSoilSubsection _SoilSubsection = new SwmmLIDControlSoilSubsection();
        private readonly SwmmLIDControlStorageSubsection _StorageSubsection = new SwmmLIDControlStorageSubsection();
        private readonly SwmmLIDControlSurfaceSubsection _SurfaceSubsection = new SwmmLIDControlSurfaceSubsection();
        private readonly SwmmLIDControlDrainageMatSubsection _DrainMatSubsection = new SwmmLIDControlDrainageMatSubsection();

		#endregion Fields

		#region Constructors

		public SwmmLIDControlInputSection()
            : base("LID_CONTROLS")
		{
		}

		#endregion Constructors

		#region Methods

		protected override void InitializeHeader()
		{
		}

		/// <summary>
		/// These two columns are the section's own; layer values live in the subsection tables.
		/// </summary>
		protected override void InitializeFields()
		{
            AddField(LABEL);
            AddField(LID_TYPE);
		}

        /// <summary>
        /// layerType must be one of the LAYER_ constants. Rows for the same layer share one
        /// subsection table and are listed in InputRows in the order they were added.
        /// </summary>
        public SwmmInputRow AddNewLayerRow(string layerType)
	    {
            var newRow = GetLIDControlSubsection(layerType).NewInputRow();
            InputRows.Add(newRow);
            return newRow;
	    }

        /// <summary>
        /// Any other layer name, including one that differs only in case, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private SwmmLIDControlSubsectionBase GetLIDControlSubsection(string layerType)
	    {
	        switch (layerType)
	        {
                case LAYER_DRAIN:
	                return _DrainSubsection;
                case LAYER_PAVEMENT:
	                return _PavementSubsection;
                case LAYER_SOIL:
	                return _SoilSubsection;
                case LAYER_STORAGE:
	                return _StorageSubsection;
                case LAYER_SURFACE:
	                return _SurfaceSubsection;
                case LAYER_DRAIN_MAT:
	                return _DrainMatSubsection;

	            default:
	                throw new ArgumentOutOfRangeException("Invalid Layer Type for LID Control");
	        }
	    }

        #endregion Methods
    }
}
