/*
 * Specialises a generic database import for the storm-sewer product. It passes product-specific
 * captions, an invalid-source message and presentation settings keyed by the ".swr.mdb.xml" suffix
 * to the base. After the base's post-import work succeeds, it updates conduit descriptions,
 * processes the imported storm data and updates profile station data, in that order. It also
 * replaces the hidden-data-set-types message when a UKStormCAD type is among the hidden ones.
 * Before the base's extension check, it strips a trailing ".imp" from the file name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Control.Support.Actions.File.Import;
using Syrofen.Domain;
using Syrofen.StormSewer;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.User;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Support;
using Syrofen.Framework.Support;
using Syrofen.Ixsalio.DataObjects;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Water.Forms.Application;

namespace Syrofen.StormSewerProduct.Support.Actions.File.Import
{
   public class StormSewerProductImportDatabaseAction : ImportDatabaseActionBase<IQueryGraphicalApplicationState, IxsalioDataSource>
   {
       /// <summary>
       /// The two constructors differ only in the explicit fileName passed to the base; both keep
       /// the editor form model factory in a private property.
       /// </summary>
       public StormSewerProductImportDatabaseAction(IQueryGraphicalApplicationState queryApplicationState, bool fromLocalFile, WaterEditorFormModelFactory  waterFormModelFactory)
          : base("StormSewerProductImportDatabaseAction", queryApplicationState,
                                     TextManager.Current["FileImportDatabase"],
                                     TextManager.Current["FileImportDatabase"], 
                                     (Icon)GraphicResourceManager.Current["blankicon"],
                                     fromLocalFile,
                                     TextManager.Current["InvalidStormSewerDataSource"],
                                     new PresentationSettingsInfo(".swr.mdb.xml", TextManager.Current["ImportingSwrXmlSettings"]),
                                     false)
       {
           WaterEditorFormModelFactory = waterFormModelFactory;
       }

       public StormSewerProductImportDatabaseAction(IQueryGraphicalApplicationState queryApplicationState, bool fromLocalFile, string fileName, WaterEditorFormModelFactory waterFormModelFactory)
          : base("StormSewerProductImportDatabaseAction", queryApplicationState,
                                     TextManager.Current["FileImportDatabase"],
                                     TextManager.Current["FileImportDatabase"],
                                     (Icon)GraphicResourceManager.Current["blankicon"],
                                     fromLocalFile, 
                                     fileName,
                                     TextManager.Current["InvalidStormSewerDataSource"],
                                     new PresentationSettingsInfo(".swr.mdb.xml", TextManager.Current["ImportingSwrXmlSettings"]),
                                     false)
       {
          WaterEditorFormModelFactory = waterFormModelFactory;
       }

       /// <summary>
       /// The extra steps run only when the base post-import work returns true, and the base's
       /// result is returned unchanged.
       /// </summary>
       protected override bool DoPostSuccessfulImportWork(IQueryGraphicalApplicationState queryApplicationState)
       {
           bool resultOfOverrideCall = base.DoPostSuccessfulImportWork(queryApplicationState);
           if (resultOfOverrideCall)
           {
               IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
               IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

               // Conduit descriptions are updated first, before the storm data processing that
               // follows.
               applicationModel.GetActionFactory<StormSewerActionFactory>().GetUpdateConduitDescriptionsAction(true, false, false, true).Execute();

               IProgressIndicator progressIndicator = null;
               // Under a running test unit, a null indicator is used so that no progress form is
               // opened.
               if (!TestUnitPermission.IsTestUnitRunning())
               {
                   progressIndicator = new ProgressIndicatorForm(true, applicationModel.UserInterface.OwnerWindow);
               }
               else
               {
                   progressIndicator = new NullProgressIndicator();
               }

               // Storm data is processed against the project's data set and numeric presentation
               // manager, and only then is profile station data updated.
               StormEventLibrary.ProcessPostImportStormData(project.DomainDataSet, project.NumericPresentationManager, progressIndicator, project);
               applicationModel.GetActionFactory<StormSewerActionFactory>().GetUpdateProfileStationDataAction().Execute();
           }

           return resultOfOverrideCall;
       }
         /// <summary>
         /// A hidden type named exactly "UKStormCAD" switches to a UK-specific info message in
         /// place of the base message. Several matches give the same result as one.
         /// </summary>
         protected override void ShowHiddenDataSetTypesInSourceMessage(Syrofen.Domain.DomainDataSetTypeCollection hiddenDataSetTypes, IApplicationModel applicationModel)
         {
           bool         shouldDisplayDefaultHiddenTypesMessage = false;

           foreach (IDomainDataSetType dataSetType in hiddenDataSetTypes)
           {            
              if (dataSetType.Name == "UKStormCAD")
              {
                 shouldDisplayDefaultHiddenTypesMessage = true;
              }
           }

           if (shouldDisplayDefaultHiddenTypesMessage)
           {
              MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["hssp.HiddenUKSubSchemaInfoPrompt"], applicationModel.Description.Label);
           }
           else
           {
              base.ShowHiddenDataSetTypesInSourceMessage(hiddenDataSetTypes, applicationModel);
           }
        }

       protected override bool HasDomainDBExtension()
       {
           string originalFileName = this.FileName;
           // The match is case-sensitive, so only ".imp" is stripped. GetFileNameWithoutExtension
           // also drops the directory; for example, "C:\d\net.mdb.imp" becomes "net.mdb" for the
           // base check, and the original name is then restored.
           if (Path.GetExtension(originalFileName) == ".imp")
               this.FileName =  Path.GetFileNameWithoutExtension(originalFileName);
           bool foundIt = base.HasDomainDBExtension();
           this.FileName = originalFileName;
           return foundIt; 
       }

       protected override Guid FeatureTrackingMark
       {
           get { return FeatureTrackingGUIDs.FileImportDatabase; }
       }

       private  WaterEditorFormModelFactory WaterEditorFormModelFactory { get; set; }
    }
}
