/*
 * Creates the sewer load builder manager for the application's current project. When a project is
 * open and its load builder file exists, the file's XML is read into a new load builder data set,
 * and the manager is built from it. Otherwise, including when no project is open, an empty manager
 * with method None is created. Each manager gets the application's product identifier.
 */
using System.Data;
using System.IO;
using Syrofen.Framework.Application;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.StormSewer.Domain;

namespace Syrofen.LoadBuilder.StormSewer.Application
{
  // Factory method
  public class LoadBuilderSewerParentFormModel : LoadBuilderParentFormModelBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="LoadBuilderSewerParentFormModel"/> class.
    /// </summary>
    public LoadBuilderSewerParentFormModel(IApplicationModel aapplicationmodel) : base(aapplicationmodel) 
    {
    }

    #region Protected methods

    protected override LoadBuilderManagerBase NewLoadBuilderManager()
    {
      IProject proj = DomainApplicationModel.ProjectManager.CurrentProject;

      LoadBuilderManagerBase result;
      if (proj != null)
      {
        string loadbuilderfilename = LoadBuilderFileName(proj);

        if (File.Exists(loadbuilderfilename))
        {
          DataSet ds =  NewLoadBuilderDataSet();
          // XmlReadMode.Auto lets ReadXml pick how to read from the file's content, such as a
          // DiffGram or an inline schema.
          ds.ReadXml(loadbuilderfilename, XmlReadMode.Auto);
          result = new LoadBuilderSewerManager(ds, ApplicationModel.Description.HmiProduct);
        }
        else
        {
          // A project with no saved load builder file gets the same empty manager as having no
          // project.
          result = new LoadBuilderSewerManager((int)LoadBuilderMethods.None, ApplicationModel.Description.HmiProduct);
        }
      }
      else
      {
        result = new LoadBuilderSewerManager((int)LoadBuilderMethods.None, ApplicationModel.Description.HmiProduct);
      }

      return result;
    }

    #endregion
  }
}
