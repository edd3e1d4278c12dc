/*
 * A storage element carrying annotation layout settings: justification codes, rotation, and
 * whether a leader line and arrow are drawn. Read and Write move these five values as attributes
 * on the current XML node. SetAsDefaults is neither written nor read, so it exists only in memory.
 * Id and Version are fixed at 1, the element is read eagerly, and PostRead does nothing here but
 * can be overridden.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
  public class CanvasAnnotationPropertiesElement : IStorageElement
  {
    public CanvasAnnotationPropertiesElement()
    {

    }

    public virtual string Name
    {
      get { return "CanvasAnnotationPropertiesElement"; }
    }

    public virtual int Id
    {
      get { return 1; }
    }

    public virtual bool LazyRead
    {
      get { return false; }
    }

    public virtual int Version
    {
      get { return 1; }
    }

    public int HorizontalJustification 
    {
      get { return m_intHorizontalJustification; }
      set { m_intHorizontalJustification = value; }
    }
    public int VerticalJustification 
    {
      get { return m_intVerticalJustification; }
      set { m_intVerticalJustification = value; }
    }

    public double Rotation 
    {
      get { return m_doubleRotation; }
      set { m_doubleRotation = value; }
    }
    public bool ShowLeaderLine 
    {
      get { return m_boolShowLeaderLine; }
      set { m_boolShowLeaderLine = value; }
    }
    public bool ShowLeaderArrow 
    {
      get { return m_boolShowLeaderArrow; }
      set { m_boolShowLeaderArrow = value; }
    }
    public bool SetAsDefaults 
    {
      get { return m_boolSetAsDefaults; }
      set { m_boolSetAsDefaults = value; }
    }

    public virtual void Read ( IStorageReadStream stream, int version )
    {
      // The cast throws InvalidCastException for a non-XML stream; version is ignored, and missing
      // attributes read as 0 or false.
      IStorageXmlReadStream localstream = (IStorageXmlReadStream)stream;

      HorizontalJustification = localstream.ReadIntAttribute("HorizontalJustification", 0);
      VerticalJustification = localstream.ReadIntAttribute("VerticalJustification", 0);

      Rotation = localstream.ReadDoubleAttribute("Rotation", 0d);
      ShowLeaderLine = localstream.ReadBooleanAttribute("ShowLeaderLine", false);
      ShowLeaderArrow = localstream.ReadBooleanAttribute("ShowLeaderArrow", false);
    }

    public virtual void Write ( IStorageWriteStream stream )
    {
      // Attributes go onto the element the caller already opened; no start or end element is
      // written here.
      IStorageXmlWriteStream localstream = (IStorageXmlWriteStream)stream;
      
      localstream.WriteAttribute("HorizontalJustification", HorizontalJustification);
      localstream.WriteAttribute("VerticalJustification", VerticalJustification);

      localstream.WriteAttribute("Rotation", Rotation);
      localstream.WriteAttribute("ShowLeaderLine", ShowLeaderLine);
      localstream.WriteAttribute("ShowLeaderArrow", ShowLeaderArrow);
    }

    /// <summary>
    /// Empty virtual hook; an override can add work here.
    /// </summary>
    public virtual void PostRead()
    {
      
    }
    private int m_intHorizontalJustification;
    private int m_intVerticalJustification;
    private double m_doubleRotation;
    private bool m_boolShowLeaderLine;
    private bool m_boolShowLeaderArrow;
    private bool m_boolSetAsDefaults;



  }
}
