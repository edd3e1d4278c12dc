/*
 * Form model that collects report generators and wraps them into an XtraGenericReportModel. With
 * element identifiers, it builds one generator per identifier from editor models cached by element
 * id. With a single editor model and element id, it builds one generator from that editor model
 * instead. ReportFor adds page breaks and the measuring delegate unless the progress process
 * failed. ShowReport, RunAndOpenReport and Print run GenericReport behind a progress form and
 * always end by disposing this model and closing all managed forms, so an instance serves one run.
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
	public class XtraGenericReportFormModel : ReportFormModelBase
	{
		#region Private Fields

		//Private Fields
		private  ElementIdentifier[] m_identifiers;
		private  IHmIDToObjectDictionary m_editorModelMap;
		private MeasureStringDelegate m_measureStringDelegate;
		/// <summary>
		/// Set by the ProcessFailed handler and never cleared. Once a failure occurs, ReportFor
		/// returns null for this instance.
		/// </summary>
		private  bool m_boolIsCancelled;
    /// <summary>
    /// Set only by the second constructor and returned by ReportEditorModelFor; it is null for the
    /// first.
    /// </summary>
    private IReportEditorModelEx m_reportEditorModel;
		#endregion

		#region Constructors

		//Constructors
    public XtraGenericReportFormModel( string aname, IApplicationModel applicationmodel, ElementIdentifier[] identifiers, string title ) : base(aname, applicationmodel, -1, -1, title)
    {
      m_identifiers = identifiers;
    }
		
    /// <summary>
    /// With this constructor the identifier array stays null, so NewReportGenerators uses the
    /// single-editor-model branch with ElementId.
    /// </summary>
    public XtraGenericReportFormModel( string name, IApplicationModel aapplicationModel, IReportEditorModelEx reportEditorModel, int elementId ) : base(name, aapplicationModel, -1,elementId, string.Empty)
		{
      m_reportEditorModel = reportEditorModel;
		}

    #endregion

    #region Public Methods

    //Public Methods
    public override void Dispose()
		{
			//dispose editor models
			if( m_editorModelMap != null )
			{
				// Cached editor models belong to this form model and are disposed here before the
				// map is cleared.
				IHmIDToObjectDictionaryEnumerator enumerator = EditorModelMap.GetEnumerator();
				while( enumerator.MoveNext())
				{
					((IReportEditorModelEx)enumerator.Value).Dispose();
				}
				EditorModelMap.Clear();
			}
			m_editorModelMap = null;

			base.Dispose();
		}

      public ReportGeneratorCollection RunReport()
      {
          // Returns the generators without wrapping them and without checking IsCancelled, so a
          // partial collection can come back.
          return NewReportGenerators();
      }

      public override void ShowReport()
      {
          try
          {
              // When GenericReport is null nothing is shown, but the finally block still disposes
              // the model and closes the forms.
              if ( GenericReport != null )
              {
                  AppEyeCandy.EyeCandyProgressForm dialog = new AppEyeCandy.EyeCandyProgressForm( GenericReport, ApplicationModel.UserInterface.OwnerWindow );
                  // The report is opened only if running it reports success.
                  if ( GenericReport.RunReport() )
                  {
                      GenericReport.OpenReport();
                  }
              }
          }
          finally
          {
              // Runs even when an exception escapes, so this instance is disposed after one use.
              Dispose();
              AppEyeCandy.FormManager.Current.CloseAll();
          }
      }
      public override void RunAndOpenReport()
      {
          try
          {
              if ( GenericReport != null )
              {
                  AppEyeCandy.EyeCandyProgressForm dialog = new AppEyeCandy.EyeCandyProgressForm( GenericReport, ApplicationModel.UserInterface.OwnerWindow );
                  GenericReport.RunAndOpenReport(false );
              }
          }
          finally
          {
              Dispose();
              AppEyeCandy.FormManager.Current.CloseAll();
          }
      }

      public void Print()
    {
     try
      {
        if( GenericReport != null )
        {
          AppEyeCandy.EyeCandyProgressForm dialog = new AppEyeCandy.EyeCandyProgressForm( GenericReport, ApplicationModel.UserInterface.OwnerWindow );
          if( GenericReport.RunReport() )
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
      // Ignores both arguments and returns the editor model from the second constructor, or null.
      return m_reportEditorModel;
    }

    protected override IReportModel ReportFor( int elementTypeId )
		{
			XtraGenericReportModel model = null;
			// Generators are built before the cancellation check. On failure they are discarded
			// and null is returned.
			ReportGeneratorCollection reportGenCollection = NewReportGenerators();

			if( !IsCancelled)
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
		  // This handler sets IsCancelled; it is detached again in the finally block.
		  progress.ProcessFailed += new ExceptionEventHandler(Progress_ProcessFailed);
			AppEyeCandy.EyeCandyProgressForm dialog = new AppEyeCandy.EyeCandyProgressForm( progress, ApplicationModel.UserInterface.OwnerWindow );
			// Capacity is one per identifier, or 1 for the single-editor-model path.
			ReportGeneratorCollection reportGenCollection = new ReportGeneratorCollection(ElementIdentifiers != null ? ElementIdentifiers.Length : 1);

			try
			{

				progress.ProgressValue = 0;
				progress.ProgressDescription = TextManager.Current[ "retrievingElementData" ];

				reportGenCollection.Label = Title;
        if (ElementIdentifiers != null)
        {
          for (int i = 0; i < ElementIdentifiers.Length; i++)
          {
            ElementIdentifier identifier = ElementIdentifiers[i];
            // The cache is keyed by element id, so a repeated id reuses its editor model but still
            // adds another generator.
            if (!EditorModelMap.Contains(identifier.ID))
            {
              EditorModelMap[identifier.ID] = ((DomainApplicationModel)DomainApplicationModel).EditorModelFactory.GetDomainReportEditorModelFor(identifier.ElementTypeID, identifier.ID);
            }
            IReportEditorModelEx editorModel = (IReportEditorModelEx)EditorModelMap[identifier.ID];
            reportGenCollection.Add(editorModel.NewReportGenerator(identifier.ID));
            progress.ProgressValue = MathLibrary.ComputePercentage(i, ElementIdentifiers.Length);

            // Cancellation is checked after the current element's generator is added, so the
            // collection may be partial.
            if (IsCancelled)
            {
              break;
            }
          }
        }
        else
        {
          // Path for the second constructor: one generator from the base's ReportEditorModel for
          // ElementId.
          reportGenCollection.Add(ReportEditorModel.NewReportGenerator(ElementId));
          progress.ProgressValue = 100;
        }

				progress.ProgressValue = 100;
				// The dialog is closed here only on success; the finally block closes all managed
				// forms either way.
				dialog.Close();

			}
			finally
			{
				progress.ProcessFailed -= new ExceptionEventHandler(Progress_ProcessFailed);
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
				// Created lazily, which lets Dispose test the field for null without creating an
				// empty map.
				if( m_editorModelMap == null)
				{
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
		private void Progress_ProcessFailed( object sender, ExceptionEventArgs e)
		{
			IsCancelled = true;
		}
		#endregion
	}
}
