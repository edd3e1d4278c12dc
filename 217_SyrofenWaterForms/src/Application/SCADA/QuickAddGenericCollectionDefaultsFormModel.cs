using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Application.SCADA
{
  /// <summary>
  /// The <b>QuickAddGenericCollectionDefaultsFormModel</b> class, which is a model for a <b>QuickAddGenericCollectionDefaults</b> form.
  /// </summary>
  public class QuickAddGenericCollectionDefaultsFormModel : SyrofenFormModel
  {
    #region Constructors

    /// <summary>
    /// Initializes a new <b>QuickAddGenericCollectionDefaultsFormModel</b> object.
    /// </summary>
    /// <param name="applicationModel"> Application model associated with this form model.</param>
    /// <param name="quickAddCollectionEditorModel"></param>
    /// <param name="initializableDefaultFieldNames"></param>
    /// <param name="bindableDefaultFieldNames"></param>
    /// <param name="defaultFieldValues"></param>
    public QuickAddGenericCollectionDefaultsFormModel(IApplicationModel applicationModel, IElementEditorModel quickAddCollectionEditorModel,
      string[] bindableDefaultFieldNames, string[] initializableDefaultFieldNames, IDictionary<string, object> defaultFieldValues)
      : base("QuickAddGenericCollectionDefaultsFormModel", applicationModel)
    {
      // Stores the inputs only. Unlike the fire demand and pipe break defaults models, no default
      // values are written at construction.
      QuickAddCollectionEditorModel = quickAddCollectionEditorModel;
      BindableDefaultFieldNames = bindableDefaultFieldNames;
      InitializableDefaultFieldNames = initializableDefaultFieldNames;
      DefaultFieldValues = defaultFieldValues;

    }

    #endregion

    #region Public Properties

    public string[] BindableDefaultFieldNames { get; private set; }
    
    public string[] InitializableDefaultFieldNames { get; private set; }
    
    public IDictionary<string, object> DefaultFieldValues { get; private set; }
    
    public IElementEditorModel QuickAddCollectionEditorModel { get; private set; }
    #endregion
  }
}
