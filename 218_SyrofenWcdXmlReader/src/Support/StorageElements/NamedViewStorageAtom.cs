/*
 * Reads one named view from the XML storage stream into the current graphical project. It adds an
 * empty entry to the project's named view manager, fetches it by the returned id, then copies the
 * label and the two corner coordinates from attributes onto it. NamedViewsStorageElement creates
 * one of these for each child element and calls Read once the stream sits on that element.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Domain;

using Syrofen.Support.Library;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Domain;


namespace Syrofen.WcdXmlReader.Support.StorageElements
{
  //wrapper class for reading in the drawing NamedView
  public class NamedViewStorageAtom : WcdXmlStorageAtomBase
  {
    public NamedViewStorageAtom(IProjectApplicationModel applicationModel)
      : base(applicationModel)
    {

    }
    #region IStorageAtom Members

    public void Read(IStorageReadStream stream, int version)
    {
      IGraphicalProject currentProject = CurrentProject as IGraphicalProject;

      // Add returns the id of the new entry, and ElementAt with that id yields the object filled
      // in below, so the view is already in the manager before any attribute is read.
      int newId = currentProject.ProjectNamedViewManager.Add();
      Syrofen.Framework.Manager.NamedViewElement namedView = currentProject.ProjectNamedViewManager.ElementAt(newId);

      IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)stream;


      string label = stream.ReadStringAttribute("Label");
      namedView.Label = label;

      // X1/Y1 become the lower-left corner and X2/Y2 the upper-right corner, copied as read with
      // no reordering or range check.
      double xLeft = stream.ReadDoubleAttribute("X1");
      double yBottom = stream.ReadDoubleAttribute("Y1");
      double xRight = stream.ReadDoubleAttribute("X2");
      double yTop = stream.ReadDoubleAttribute("Y2");
      namedView.LowerLeftX = xLeft;
      namedView.LowerLeftY = yBottom;
      namedView.UpperRightX = xRight;
      namedView.UpperRightY = yTop;

      string notes = stream.ReadStringAttribute("Notes");



    }

    public string Name
    {
      get
      {
        return "NamedView";
      }
    }

    #endregion
  }
}
