namespace Syrofen.Calculations.GVFSolver
{
    /// <summary>
    /// Summary description for GVFNodeBase.
    /// This is the base class for Manholes (Nodes) and Outfalls 
    /// This class is not abstract or inherits from any Interfaces because 
    /// when we convert to ArrayList it is easier to support dynamic casting 
    /// if the class is defined explicitly and not from an Interface or an 
    /// abstract class. So if you need some inilialization to be enforced then 
    /// pass values in the constructor.
    /// </summary>
    public class GVFNodeBase
    {
        #region Private Members...
        private string m_Label;
        private double m_X;
        private double m_Y;
        private int m_HmiID;

        #endregion      
      
        public GVFNodeBase()
        { 
        }

        #region Public Properties...

        public string Label
        {
            get{ return m_Label;}

            set{ m_Label = value;}
        }

        /// <summary>
        /// The network parser does not use X and Y; it assigns its own coordinates.
        /// </summary>
        public double X
        {
            get{ return m_X;}

            set{m_X = value;}
        }

        public double Y
        {
            get{ return m_Y;}

            set{m_Y = value;}
        }

        /// <summary>
        /// Must be unique within its own list, because it is used as a hashtable key.
        /// </summary>
        public int HmiID
        {
            get{ return m_HmiID;}

            set{m_HmiID = value;}
        }


        #endregion
    }
}
