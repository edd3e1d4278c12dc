/*
 * Reads the project properties section of the XML stream and copies its Title, Engineer, Date and
 * Notes attributes onto the current project's options object, replacing the values it held. Id,
 * Version and Name give the section its fixed identity.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Domain;

using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Framework.Application;


namespace Syrofen.WcdXmlReader.Support.StorageElements
{
  //wrapper class for reading in the project properties section
  public class ProjectPropertiesStorageElement : WcdXmlStorageElementBase, IStorageElement
  {
    public ProjectPropertiesStorageElement(IProjectApplicationModel applicationModel):base(applicationModel)
    {

    }



    #region IStorageElement Members

    public int Id
    {
      get
      {
        return 1;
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
        return "ProjectPropertiesSection";
      }
    }

    public void Read(IStorageReadStream stream, int version)
    {
      IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)stream;


      //read properties into the current project options
      IProjectOptions options = CurrentProject.Options;

      string title = stream.ReadStringAttribute("Title");
      options.Title = title;

      string engineer = stream.ReadStringAttribute("Engineer");
      options.Engineer = engineer;

      // Date is read through ReadDateTimeAttribute rather than as a string, so the stream's own
      // date parsing decides the value assigned to options.Date.
      DateTime date = stream.ReadDateTimeAttribute("Date");
      options.Date = date;

      string notes = stream.ReadStringAttribute("Notes");
      options.Notes = notes;
    }
    #endregion
  }
}
