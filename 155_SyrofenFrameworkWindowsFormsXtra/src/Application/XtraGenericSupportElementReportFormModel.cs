/*
 * Builds report generators for support elements and wraps them into an XtraGenericReportModel,
 * following the same run, print and cleanup flow as the generic form model. Editor models come
 * from GetSupportReportEditorModelFor and are cached by element type id rather than element id.
 * All identifiers of one type therefore share one editor model, which still makes one generator
 * per element id. There is no single-editor-model path: identifiers are required, and
 * ReportEditorModelFor returns null.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using AppEyeCandy = Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Application
{
  public class XtraGenericSupportElementReportFormModel : ReportFormModelBase
  {
    #region Private Fields

    //Private Fields
    private ElementIdentifier[] m_identifiers;
    private IHmIDToObjectDictionary m_editorModelMap;
    private MeasureStringDelegate m_measureStringDelegate;
    /// <summary>
    /// Set by the ProcessFailed handler and never reset, so after a failure ReportFor returns null.
    /// </summary>
    private bool m_boolIsCancelled;
    #endregion

    #region Constructors

    //Constructors
    public XtraGenericSupportElementReportFormModel( string aname, IApplicationModel applicationmodel, ElementIdentifier[] identifiers, string title ) : base( aname, applicationmodel, -1, -1, title )
    {
      m_identifiers = identifiers;
    }

    #endregion

    #region Public Methods

    //Public Methods
    public override void Dispose()
    {
      //dispose editor models
      if ( m_editorModelMap != null )
      {
        // Every cached editor model, one per element type seen, is disposed before the map is
        // cleared.
        IHmIDToObjectDictionaryEnumerator enumerator = EditorModelMap.GetEnumerator();
        while ( enumerator.MoveNext() )
        {
          ( (IReportEditorModelEx)enumerator.Value ).Dispose();
        }
        EditorModelMap.Clear();
      }
      m_editorModelMap = null;

      base.Dispose();
    }
    public ReportGeneratorCollection RunReport()
    {
      // Builds the generators without checking IsCancelled or wrapping them in a report model.
      return NewReportGenerators();
    }

    public override void ShowReport()
    {
      try
      {
        if ( GenericReport != null )
        {
          AppEyeCandy.EyeCandyProgressForm dialog = new AppEyeCandy.EyeCandyProgressForm( GenericReport, ApplicationModel.UserInterface.OwnerWindow );
          if ( GenericReport.RunReport() )
          {
            GenericReport.OpenReport();
          }
        }
      }
      finally
      {
        // Dispose runs before CloseAll, even when running the report throws.
        Dispose();
        AppEyeCandy.FormManager.Current.CloseAll();
      }
    }

    public void Print()
    {
      try
      {
        if ( GenericReport != null )
        {
          AppEyeCandy.EyeCandyProgressForm dialog = new AppEyeCandy.EyeCandyProgressForm( GenericReport, ApplicationModel.UserInterface.OwnerWindow );
          // The report is printed only if running it reports success.
          if ( GenericReport.RunReport() )
          {
            GenericReport.PrintReport();
          }
        }
      }

      finally
      {
        Dispose();
        AppEyeCandy.FormManager.Current.CloseAll();
      }

    }
    #endregion

    #region Base Property

    public override string HelpKeyword
    {

      get
      {
        return "35078";
      }

    }

    #endregion

    #region Public Properties

    //Public Properties
    public MeasureStringDelegate MeasureStringDelegate
    {
      get
      {
        return m_measureStringDelegate;
      }
      set
      {
        m_measureStringDelegate = value;
      }
    }

    #endregion

    #region Protected Methods

    //Protected Methods
    protected override IReportEditorModelEx ReportEditorModelFor( int elementTypeId, int elementId )
    {
      return null;  // Not used here
    }

    protected override IReportModel ReportFor( int elementTypeId )
    {
      XtraGenericReportModel model = null;
      ReportGeneratorCollection reportGenCollection = NewReportGenerators();

      // A failed process discards the generators already built and yields null.
      if ( !IsCancelled )
      {
        model = new XtraGenericReportModel( DomainApplicationModel.ProjectManager.CurrentProject, reportGenCollection );
        model.MeasureStringDelegate = MeasureStringDelegate;
        model.UsePageBreak = true;
      }
      return model;
    }
    #endregion

    #region Private Methods

    private ReportGeneratorCollection NewReportGenerators()
    {
      GenericProcessInProgress progress = new GenericProcessInProgress( Name, string.Empty, true );
      progress.ProcessFailed += new ExceptionEventHandler( Progress_ProcessFailed );
      AppEyeCandy.EyeCandyProgressForm dialog = new AppEyeCandy.EyeCandyProgressForm( progress, ApplicationModel.UserInterface.OwnerWindow );
      // ElementIdentifiers is read without a null check; a null array throws here.
      ReportGeneratorCollection reportGenCollection = new ReportGeneratorCollection( ElementIdentifiers.Length );

      try
      {

        progress.ProgressValue = 0;
        progress.ProgressDescription = TextManager.Current["retrievingElementData"];

        reportGenCollection.Label = Title;
        for ( int i = 0; i < ElementIdentifiers.Length; i++ )
        {
          ElementIdentifier identifier = ElementIdentifiers[i];
          // Keyed by element type. For example, identifiers (type 5, id 10), (type 5, id 11) and
          // (type 7, id 12) create two editor models and three generators.
          if ( !EditorModelMap.Contains( identifier.ElementTypeID ) )
          {
            // The element id passed to the factory belongs to the first element of that type
            // encountered.
            EditorModelMap[identifier.ElementTypeID] = ( (DomainApplicationModel)DomainApplicationModel ).EditorModelFactory.GetSupportReportEditorModelFor( identifier.ElementTypeID, identifier.ID );
          }
          IReportEditorModelEx editorModel = (IReportEditorModelEx)EditorModelMap[identifier.ElementTypeID];
          reportGenCollection.Add( editorModel.NewReportGenerator( identifier.ID ) );
          // Progress is reported from the loop index before the cancellation check, and is forced
          // to 100 after the loop.
          progress.ProgressValue = MathLibrary.ComputePercentage( i, ElementIdentifiers.Length );

          // The check comes after the current generator is added, so a cancelled run leaves a
          // partial collection.
          if ( IsCancelled )
          {
            break;
          }
        }

        progress.ProgressValue = 100;
        dialog.Close();

      }
      finally
      {
        progress.ProcessFailed -= new ExceptionEventHandler( Progress_ProcessFailed );
        AppEyeCandy.FormManager.Current.CloseAll();
      }
      return reportGenCollection;
    }
    #endregion

    #region Private Properties

    //Private Properties
    private ElementIdentifier[] ElementIdentifiers
    {
      get
      {
        return m_identifiers;
      }
    }

    private IHmIDToObjectDictionary EditorModelMap
    {
      get
      {
        if ( m_editorModelMap == null )
        {
          // Created lazily so that Dispose can test the field for null without creating a map.
          m_editorModelMap = new HmIDToObjectHashtable();
        }
        return m_editorModelMap;
      }
    }

    private bool IsCancelled
    {
      get
      {
        return m_boolIsCancelled;
      }
      set
      {
        m_boolIsCancelled = value;
      }
    }

    #endregion

    #region Private Event Methods

    //Private Event Methods
    private void Progress_ProcessFailed( object sender, ExceptionEventArgs e )
    {
      IsCancelled = true;
    }
    #endregion
  }
}
