namespace Syrofen.Drawing.Control.EditorModel.Support.Tools
{
	/// <summary>
	/// Base Control Batch Element Class
	/// </summary>
	public class BatchPipeSplitToolSingleElement
	{
	    /// <summary>
	    /// Default of 1, the same as the default value in the editor model's tolerance definition.
	    /// </summary>
	    double m_Tolerance = 1;

        public BatchPipeSplitToolSingleElement()
        {
        }

        #region Public Properties

        /// <summary>
        /// Tolerance value for the user can decide
        /// to consider any node within certain radius
        /// around the pipe to be considered for merge
        /// </summary>
        public double Tolerance
        {
            get { return m_Tolerance; }
            set { m_Tolerance = value; }
        }
        #endregion Public Properties
	
	}
}
