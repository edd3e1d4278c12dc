/*
 * Storage element carrying one schema Version, written and read as the SchemaVersion attribute of
 * the current node. Both the field's initial value and the default passed when reading are
 * 1.0.0.0. A stream read without a stored value therefore leaves the element where a new one
 * starts.
 */
using System;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Manager
{

  public class DomainSchemaVersionStorageElement : IStorageElement
  {
    private Version m_versionSchema=new Version(1,0,0,0);

    public DomainSchemaVersionStorageElement()
    {
    }

    #region implemented IStorageAtom interface
    public void PostRead()
    {
    }
    #endregion

    #region overriden and new IStorageElement interface
    public void Write(IStorageWriteStream astream)
    {
      IStorageXmlWriteStream streamxml=(IStorageXmlWriteStream)astream;

      // Writes only an attribute and opens no element of its own, so it lands on whatever node the
      // caller has open.
      streamxml.WriteAttribute("SchemaVersion",SchemaVersion);
    }

    public void Read(IStorageReadStream astream,int aiVersion)
    {
      IStorageXmlReadStream streamxml=(IStorageXmlReadStream)astream;

      SchemaVersion=streamxml.ReadVersionAttribute("SchemaVersion",new System.Version(1,0,0,0));
    }

    public Version SchemaVersion
    {
      get { return m_versionSchema; } 
      set { m_versionSchema = value;} 
    }
    #endregion

    #region IStorageElement Members

    public int Id
    {
      // Fixed storage id 27.
      get { return 27; }
    }

    public int Version
    {
      get { return 1; }
    }

    public bool LazyRead
    {
      get { return false; }
    }

    public string Name
    {
      get { return "DomainSchemaVersionStorageElement"; }
    }
    #endregion
  }

}
