/*
 * Abstract base for curve plot graph models. It holds the project, domain element id, curve type,
 * time mode, selected times and progress indicator, and leaves the series models to derived
 * classes through abstract properties. Both constructors store their arguments and then call the
 * abstract InitializeSeriesModels. The override therefore runs before the derived constructor body
 * and can rely only on these base fields and on the derived class's field initializers. The
 * two-argument constructor leaves curve type at -1, time mode at its default, and the selected
 * times and progress indicator null.
 */
namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
    using System.Collections.Generic;
    using System.Collections;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Water.Forms.Application;
    using Syrofen.Water.Forms.Support.Components.Curves;
    using Syrofen.Support.User;

    public abstract class CurvePlotGraphModelBase : GraphModelBase, ICurvePlotGraphModel
    {
        private int m_domainElementID;
        private IDomainProject m_domainProject;
        /// <summary>
        /// Stays -1 when the two-argument constructor is used.
        /// </summary>
        private int m_curveType = -1;

        private PlotTimeMode m_timeMode;
        private IDictionary m_selectedTimes;

        private IProgressIndicator m_progressIndicator;

        #region Properties

        public int CurveType
        {
            get
            {
                return m_curveType;
            }
        }

        public PlotTimeMode TimeMode
        {
            get
            {
                return m_timeMode;
            }
        }

        public IDictionary SelectedTimes
        {
            get
            {
                return m_selectedTimes;
            }
        }

        protected IProgressIndicator ProgressIndicator
        {
            get
            {
                return m_progressIndicator;
            }
        } 
        #endregion

        #region Constructors
        
        public CurvePlotGraphModelBase ( IDomainProject project, int domainElementID )
            : base( project.NumericPresentationManager )
        {
            m_domainElementID = domainElementID ;
            m_domainProject = project;

            // Called last so the override sees the project and element id already set.
            InitializeSeriesModels();
        }

        public CurvePlotGraphModelBase ( IDomainProject project, int domainElementID, int curveType, PlotTimeMode timeMode, IDictionary selectedTimes, IProgressIndicator aprogressIndicator )
            : base( project.NumericPresentationManager )
        {
            m_domainProject = project;
            m_domainElementID = domainElementID;
            m_curveType = curveType;

            m_timeMode = timeMode;
            m_selectedTimes = selectedTimes;

            m_progressIndicator = aprogressIndicator;

            // All six fields are assigned before this call so the override can read them.
            InitializeSeriesModels();
        }
        #endregion

        protected int DomainElementID
        {
            get
            {
                return m_domainElementID;
            }
        }

        protected IDomainProject Project
        {
            get
            {
                return m_domainProject;
            }
        }

        /// <summary>
        /// Derived classes report through these Has... properties whether each series model exists;
        /// the efficiency operating point model has no matching flag.
        /// </summary>
        public abstract bool HasCurvePlotGraphSeriesModel
        {
            get;
        }

        public abstract ICurvePlotGraphSeriesModel CurvePlotGraphSeriesModel
        {
            get;
        }

        public abstract bool HasEfficiencyCurvePlotGraphSeriesModel
        {
            get;
        }

        public abstract ICurvePlotGraphSeriesModel EfficiencyCurvePlotGraphSeriesModel
        {
            get;
        }

        public abstract bool HasOperatingPointGraphSeriesModel 
        {
            get;
        }

        public abstract IOperatingPointGraphSeriesModel OperatingPointGraphSeriesModel 
        {
            get;
        }

        public abstract IOperatingPointGraphSeriesModel EfficiencyOperatingPointGraphSeriesModel 
        {
            get;
        }

        #region ILeftAxisSettings Members

        /// <summary>
        /// The axis settings start as false and 0.0 until set, and nothing in this class reads
        /// them.
        /// </summary>
        public bool UseAutomaticForYAxis { get; set; }

        public double MinimumYValue { get; set; }

        public double MaximumYValue { get; set; }

        #endregion

        protected abstract void InitializeSeriesModels();
    }
}
