using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Steema.TeeChart;

namespace Syrofen.Drawing.Control.Application
{
   /// <summary>
   /// The report form model for the Detailed Reports.  Provides access to the 
   /// report for the element type <see cref="DetailedReport"/> and 
   /// <see cref="IGraphElement"/>.
   /// </summary>
   public class GraphicalDetailedReportFormModel : ReportFormModelBase
   {
      /// <summary>
      /// Chart rendered into the report. It is null for reports without a graph.
      /// </summary>
      private TChart m_tchartGraphImage;

      /// <summary>
      /// Initializes a new instance of the GraphicalDetailedReportFormModel class.
      /// This class is used for all Detailed Reports that don't have a graph. 
      /// </summary>
      /// <param name="aapplicationModel">ApplicationModel</param>
      /// <param name="elementTypeId">The type Id of the element.  The type must be a <see cref="IGraphElement"/> or a <see cref="DetailedReport"/>.</param>
      /// <param name="elementId">The element Id of the element.  The type must be a <see cref="IGraphElement"/> or a <see cref="DetailedReport"/>.</param>
      /// <param name="title">The title of the report.</param>
      /// <param name="isSupportElement">Indicates if the element exists in the Supporting data or not.</param>
      public GraphicalDetailedReportFormModel( IApplicationModel aapplicationModel, int elementTypeId, int elementId, string title, bool isSupportElement, MeasureStringDelegate measureStringDelegate )
         : 
         this( aapplicationModel, elementTypeId, elementId, title, isSupportElement, null, measureStringDelegate )
      {
      }

      /// <summary>
      /// Initializes a new instance of the GraphicalDetailedReportFormModel class. 
      /// </summary>
      /// <param name="aapplicationModel">ApplicationModel</param>
      /// <param name="elementTypeId">The type Id of the element.  The type must be a <see cref="IGraphElement"/> or a <see cref="DetailedReport"/>.</param>
      /// <param name="elementId">The element Id of the element.  The type must be a <see cref="IGraphElement"/> or a <see cref="DetailedReport"/>.</param>
      /// <param name="title">The title of the report.</param>
      /// <param name="isSupportElement">Indicates if the element exists in the Supporting data or not.</param>
      /// <param name="graphImage">The image of the graph element.</param>
      public GraphicalDetailedReportFormModel( IApplicationModel aapplicationModel, int elementTypeId, int elementId, string title, bool isSupportElement, TChart graphImage, MeasureStringDelegate measureStringDelegate )
         : base( "GraphicalDetailedReportFormModel", aapplicationModel, elementTypeId, elementId, title )
      {
         // The graph image may be null, for example when the constructor without a chart is used.
         m_tchartGraphImage = graphImage;
         m_boolIsSupportElement = isSupportElement;
         m_measureStringDelegate = measureStringDelegate;

         // Both the report title and the form title take the same value.
         ReportTitle = title;
         Title = title;
      }

      /// <summary>
      /// Gets the site neutral HelpKeyword (HelpID), which maps to entries in the ApplicationHelpIDFile.
      /// </summary>
      /// <value>The help topic ID.</value>
      public override string HelpKeyword
      {
         get
         {
            // Help topic key for this form. Changing it changes which help entry opens.
            return "35078";
         }
      }

      protected override IReportEditorModelEx ReportEditorModelFor( int elementTypeId, int elementId )
      {

         // A domain element is resolved against the current project; a support element is resolved
         // without one. ApplicationModel must be an IProjectApplicationModel and a
         // GraphicalApplicationModel; otherwise the `as` result is null and the member access
         // fails, or the cast throws.
         if( !IsSupportElement )
         {
            IProject isProject = ( ApplicationModel as IProjectApplicationModel ).ProjectManager.CurrentProject;
            return ( ( GraphicalApplicationModel )ApplicationModel ).EditorModelFactory.GetDomainReportEditorModelFor( elementTypeId, elementId, isProject );
         }
         else
         {
            return ( ( GraphicalApplicationModel )ApplicationModel ).EditorModelFactory.GetSupportReportEditorModelFor( elementTypeId, elementId );
         }
      }

      protected override IReportModel ReportFor( int elementTypeId )
      {
         // Forwards the possibly null graph image, together with the editor model resolved above,
         // to the generic detailed report.
         return ( ( GraphicalApplicationModel )ApplicationModel ).ReportFormModelFactory.GenericDetailedReportFor( elementTypeId, ElementId, ReportEditorModel, IsSupportElement, MeasureStringDelegate, GraphImage );
      }

      private bool IsSupportElement
      {
         get
         {
            return m_boolIsSupportElement;
         }
      }

      private TChart GraphImage
      {
         get
         {
            return m_tchartGraphImage;
         }
      }

      private MeasureStringDelegate MeasureStringDelegate
      {
         get
         {
            return m_measureStringDelegate;
         }
      }

      bool m_boolIsSupportElement = false;
      private MeasureStringDelegate m_measureStringDelegate;
   }
}
