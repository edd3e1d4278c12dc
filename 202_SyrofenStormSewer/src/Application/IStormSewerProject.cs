#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;
using System.Windows.Forms.Layout;
using Syrofen.Drawing.Domain;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Support.HydrographImporter;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Application;
using Syrofen.Network;
using Syrofen.StormSewer.Support.Domain;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.StormSewer.Support.Tools;

#endregion

namespace Syrofen.StormSewer.Application
{
   /// <summary>
   /// Defines the features of a Stormwater project.
   /// </summary>
   public interface IStormSewerProject : IDomainProject
   {
      /// <summary>
      /// Extends the domain project contract with storm-sewer members. These are read-only access
      /// to profile settings managers, a canvas manager and the set of supported editor-model
      /// fields. There are also queries for interpolation settings and per-scenario status, and
      /// calls that set or clear the project's dirty state. All the object members are getters
      /// only, so callers cannot replace them through this interface.
      /// </summary>
      ProfileSettingsElementManager ProfileSettingsElementManager
      {
         get;
      }

      ICanvasProfileSettingsManager CanvasProfileSettingsManager
      {
         get;
      }

      ICanvasManager CanvasStorageFile
      {
         get;
      }

      DomainEditorModelFieldsSupported DomainEditorModelFieldsSupported
      {
         get;
      }

      /// <summary>
      /// Takes a layout controller on each call instead of reading one from the project, so the
      /// caller chooses which controller the settings element is built for.
      /// </summary>
      InterpolationToolElement ElementProperyInferenceSettings(ILayoutController layoutController);
      /// <summary>
      /// Status is fetched per scenario by integer id; which ids are accepted is left to the
      /// implementation.
      /// </summary>
      ScenarioComputeStatus GetGVFSummaryStatus(int scenarioId);
      /// <summary>
      /// flags the project as not dirty
      /// </summary>
      void MakeClean();
      /// <summary>
      /// There are two MakeDirty overloads: this one lets the caller pass quiet explicitly, and the
      /// parameterless one leaves that choice to the implementation.
      /// </summary>
      void MakeDirty(bool quiet);
      void MakeDirty();
    }

}
