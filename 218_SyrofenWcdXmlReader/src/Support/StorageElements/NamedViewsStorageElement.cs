/*
 * Reads the named views section of the XML stream. It reads a Count attribute, then for each of
 * that many entries moves the stream to the next content node and hands it to a new
 * NamedViewStorageAtom, which adds one view to the current project. Id, Version and Name give the
 * section its fixed identity.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Domain;

using Syrofen.Framework.Manager;
using Syrofen.Drawing.Domain;

using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Framework.Application;


namespace Syrofen.WcdXmlReader.Support.StorageElements
{
  public class NamedViewsStorageElement : WcdXmlStorageElementBase, IStorageElement
  {
    public NamedViewsStorageElement(IProjectApplicationModel applicationModel)
      : base(applicationModel)
    {

    }


    #region IStorageElement Members

    public int Id
    {
      get
      {
        return 4;
      }
    }

    public int Version
    {
      get
      {
        return 1;
      }
    }


    public string Name
    {
      get
      {
        return "NamedViewsSection";
      }
    }

    public void Read(IStorageReadStream stream, int version)
    {
      IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)stream;

      // Count alone decides how many views are read; with 0 the loop body never runs and the
      // stream is not advanced.
      int count = stream.ReadIntAttribute("Count");

      for (int i = 0; i < count; i++)
      {
        //move to the next content atom; tags that have not been detected will be automatically
        //skipped; however, make sure we are not at an "endElement" tag first
        do
        {
          xmlStream.NextContentNode();
        }
        while (xmlStream.NodeType == System.Xml.XmlNodeType.EndElement);

        // The atom reads from the same stream, so its attribute reads apply to the node reached
        // above, and it receives the section's version unchanged.
        NamedViewStorageAtom atom = new NamedViewStorageAtom(ProjectApplicationModel);
        atom.Read(stream, version);
      }
    }
    #endregion




  }
}
