using System;
using System.Collections.Generic;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Domain;

using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Framework.Application;

using System.Xml;
using System.Collections;


namespace Syrofen.WcdXmlReader.Support.StorageElements
{
   //wrapper class for reading in the profile definitions section
  public class ProfileDefinitionStorageElement : WcdXmlStorageElementBase, IStorageElement
  {
    /// <summary>
    /// The map is passed unchanged to every profile atom; null means ids are kept as they are in
    /// the file.
    /// </summary>
    public ProfileDefinitionStorageElement(IProjectApplicationModel applicationModel, IDictionary gemsToIdahoIdMap)
      : base(applicationModel)
    {
      m_gemsToIdahoIdMap = gemsToIdahoIdMap;
    }


    #region IStorageElement Members

    public int Id
    {
      get
      {
        return 6;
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
        return "ProfileDefinitionsSection";
      }
    }

    public void Read(IStorageReadStream stream, int version)
    {
      IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)stream;

      int count = stream.ReadIntAttribute("Count");
      // One profile is created per counted entry; a count of zero creates none, and entries beyond
      // the count are ignored.
      for (int i = 0; i < count; i++)
      {
        //move to the next content atom; tags that have not been detected will be automatically
        //skipped; however, make sure we are not at an "endElement" tag first
        do
        {
          xmlStream.NextContentNode();
        }
        while (xmlStream.NodeType == XmlNodeType.EndElement);

        // A fresh atom per entry is cheap, since the only state it keeps is the shared id map.
        ProfileDefinitionStorageAtom atom = new ProfileDefinitionStorageAtom(ProjectApplicationModel, m_gemsToIdahoIdMap);
        atom.Read(stream, version);
      }
    }
    #endregion

    IDictionary m_gemsToIdahoIdMap;
    
  }
}
