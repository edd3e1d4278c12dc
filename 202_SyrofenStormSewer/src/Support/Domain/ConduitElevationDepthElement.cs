namespace Syrofen.StormSewer.Support.Domain {
  /// <summary>
  /// Summary description for ConduitElevationDepthElement.
  /// </summary>
  public class ConduitElevationDepthElement {
    /// <summary>
    /// Plain row holder for one conduit elevation and depth entry. Its property names are bound by
    /// name to the columns in the list manager.
    /// </summary>
    public ConduitElevationDepthElement() {
    }

    #region Properties
    /// <summary>
    /// Null until set. Double properties start at 0.
    /// </summary>
    public string RowLabel {
      get { return m_stringRowLabel;}
      set { m_stringRowLabel = value;}
    }
    
    public double Invert {
      get {return m_doubleInvert;}
      set {m_doubleInvert = value;}
    } 
    
    public double Ground {
      get {return m_doubleGround;}
      set {m_doubleGround = value;}
    } 
    
    public double Crown {
      get {return m_doubleCrown;}
      set {m_doubleCrown = value;}
    } 
    
    public double Cover {
      get {return m_doubleCover;}
      set {m_doubleCover = value;}
    } 
    
   public double Depth {
      get {return m_doubleDepth;}
      set {m_doubleDepth = value;}
    } 

    public double HydraulicGradeIn {
      get {return m_doubleRENDATIAIn;}
      set {m_doubleRENDATIAIn = value;}
    } 
    
    public double EGL {
      get {return m_doubleEGL;}
      set {m_doubleEGL = value;}
    } 
 
    #endregion
    
    #region Private Member data
    
    string m_stringRowLabel;            // Row label of element
    double m_doubleInvert;              // Invert elevation
    double m_doubleGround;              // Ground elevation
    double m_doubleCrown;               // Crown elevation
    double m_doubleCover;               // Depth to crown
    double m_doubleDepth;               // Depth from crown to Invert
    double m_doubleRENDATIAIn;               // Hydraulic grade elevation for inlet side of pipe
    double m_doubleEGL;                 // Energy grade line
    
    #endregion
  }
}
