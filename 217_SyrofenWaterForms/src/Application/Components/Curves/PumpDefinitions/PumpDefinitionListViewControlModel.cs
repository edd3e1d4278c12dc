/*
 * Drives the list view of pump definitions inside the editor form and builds graphs and reports
 * for the selected definition. The list view editor model comes from the application's
 * WaterEditorModelFactory, which receives the optional transient pump data. Graph requests first
 * commit pending edits. Table-based definition types (volume-flow and depth-flow) reuse their
 * curve table editor's graph, and other types are computed by a PumpDefinitionGraphModel. The
 * outcome is recorded in ErrorMessage. Report creation takes a chart from GraphImageDelegate and
 * passes it, together with a report editor model for the current position and the owning editor
 * form model, to PumpDefinitionReportFormModel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Application.EngineeringLibraries;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Drawing.Control.Application;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Application;

namespace Syrofen.Water.Forms.Application.Components.Curves.PumpDefinitions {

    public class PumpDefinitionListViewControlModel : WaterListViewControlModelBase,
        ISynchronizableListViewUserControlModelEx {
        #region Fields

        GraphImageDelegate m_delegateGraphImage;
        /// <summary>
        /// Written by PumpDefinitionGraphModel(). It is null when no row is selected, empty for
        /// table-based types, and otherwise the computed graph model's message, whether or not
        /// computation succeeded.
        /// </summary>
        string m_stringErrorMessage;
        /// <summary>
        /// The owning editor form model, passed on to every report form this control creates.
        /// </summary>
        PumpDefinitionEditorFormModel pumpDefinitionEditorFormModel;
        Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions.ITransientPumpDefinitionData m_itransientPumpDefinitionData;
        bool m_boolSupportsEfficiency = true;
        bool m_boolSupportsNPSH = true;

        #endregion

        #region Constructors

        public PumpDefinitionListViewControlModel( IApplicationModel aapplicationModel,
            PumpDefinitionEditorFormModel pumpDefinitionEditorFormModel, Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions.ITransientPumpDefinitionData itransientPumpDefinitionData, bool supportsEfficiency, bool supportsNPSH )
            : base( "PumpDefinitionListViewControlModel", aapplicationModel ) {
            m_boolSupportsEfficiency = supportsEfficiency;
            m_boolSupportsNPSH = supportsNPSH;
            this.pumpDefinitionEditorFormModel = pumpDefinitionEditorFormModel;
            m_itransientPumpDefinitionData = itransientPumpDefinitionData;
        }

        #endregion

        #region UserControlModel Overrides

        /// <summary>
        /// Commits the list editor model's pending edits before base completion, so the values a
        /// user has typed are stored.
        /// </summary>
        public override void Ok() {
            ListViewEditorModel.Commit();
            base.Ok();
        }

        #endregion

        #region ListViewControlModelBase Overrides

        /// <summary>
        /// Resolves the element ID at the given list position and opens the report built for it.
        /// </summary>
        public override void ShowDetailedReport( int aintPosition ) {
            PumpDefinitionReportFormModel reportFormModel = ( PumpDefinitionReportFormModel )NewReportFormModel(
                PumpDefinitionListViewEditorModel.ElementIdAt( aintPosition ) );
            reportFormModel.OpenReport();
        }

        public override void ShowGraph( int aintPosition,
            Object[] aobjectData ) {
        }

        #endregion

        #region Public methods

        public IGraphModel PumpDefinitionGraphModel() {
            // Force commit so we get the latest combined f(q) curve.
            m_stringErrorMessage = null;
            PumpDefinitionListViewEditorModel.Commit();

            // A negative position means no definition is selected. The method returns null while
            // ErrorMessage stays null.
            if ( PumpDefinitionListViewEditorModel.Position < 0 ) {
                return null;
            }

            IBindingFieldDefinition pumpDefinitionTypeField = PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed( "PumpDefinitionType" );
            // The chosen type decides whether the graph comes from a stored curve table or from a
            // computed pump curve.
            PumpDefinitionTypeEnum pumpDefinitionType = ( PumpDefinitionTypeEnum )pumpDefinitionTypeField.Value;

            switch ( pumpDefinitionType ) {
                // Volume-flow definitions graph their flow-volume curve table directly. Nothing is
                // computed, so the error message is set to empty.
                case PumpDefinitionTypeEnum.VolumeFlow:
                    CollectionDomainFieldDefinition flowVolumeCurveField = ( CollectionDomainFieldDefinition )PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed( "PumpFlowVolumeCurve" );
                    PumpFlowVolumeCurveTableEditorModel flowVolumeCurveTableEditorModel = ( PumpFlowVolumeCurveTableEditorModel )flowVolumeCurveField.GetValue( PumpDefinitionListViewEditorModel.ElementId );
                    m_stringErrorMessage = string.Empty;
                    return flowVolumeCurveTableEditorModel.GraphModel();

                // Both depth-flow types share the flow-depth curve table and its graph.
                case PumpDefinitionTypeEnum.DepthFlow:
                case PumpDefinitionTypeEnum.DepthFlowVariableSpeed:
                    CollectionDomainFieldDefinition flowDepthCurveField = ( CollectionDomainFieldDefinition )PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed( "PumpFlowDepthCurve" );
                    PumpFlowDepthCurveTableEditorModel flowDepthCurveTableEditorModel = ( PumpFlowDepthCurveTableEditorModel )flowDepthCurveField.GetValue( PumpDefinitionListViewEditorModel.ElementId );
                    m_stringErrorMessage = string.Empty;
                    return flowDepthCurveTableEditorModel.GraphModel();
            }

            // All remaining types are computed. The efficiency flag given at construction is
            // passed in, along with the selected element ID.
            PumpDefinitionGraphModel graphModel = PumpDefinitionListViewEditorModel.NewPumpDefinitionGraphModel( this.SupportsEfficiency );

            // On success the model is returned with any message it produced. On failure only the
            // message is kept and null is returned, so callers should check ErrorMessage when the
            // result is null.
            if ( graphModel.Compute( PumpDefinitionListViewEditorModel.ElementId ) ) {
                m_stringErrorMessage = graphModel.ErrorMessage;
                return graphModel;
            }
            else {
                m_stringErrorMessage = graphModel.ErrorMessage;
            }

            return null;
        }

        /// <summary>
        /// For table-based types there is no best-efficiency-point calculation, so the method
        /// returns NaN. Callers must test for that with double.IsNaN, because NaN never compares
        /// equal to itself. Other types delegate to a new graph model for the selected element.
        /// </summary>
        public double ComputeMaximumBEPFlow() {
            IBindingFieldDefinition pumpDefinitionTypeField = PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed( "PumpDefinitionType" );
            PumpDefinitionTypeEnum pumpDefinitionType = ( PumpDefinitionTypeEnum )pumpDefinitionTypeField.Value;

            switch ( pumpDefinitionType ) {
                case PumpDefinitionTypeEnum.VolumeFlow:
                case PumpDefinitionTypeEnum.DepthFlow:
                case PumpDefinitionTypeEnum.DepthFlowVariableSpeed:
                    return double.NaN;
            }

            PumpDefinitionGraphModel graphModel = PumpDefinitionListViewEditorModel.NewPumpDefinitionGraphModel( this.SupportsEfficiency );
            return graphModel.ComputeMaximumBEPFlow( PumpDefinitionListViewEditorModel.ElementId );
        }

        #endregion

        #region ISynchronizableListViewUserControlModel Members

        /// <summary>
        /// Builds a new ImageList of four icons on every call. Only the second icon is the synced
        /// variant, and the other three are the plain pump curve icon.
        /// </summary>
        public override ImageList GetSynchronizationImageList( IContainer components ) {
            ImageList imageList = new ImageList();
            imageList.Images.Add( ( Icon )Syrofen.Support.Support.GraphicResourceManager.Current[ "pumpcurve" ] );
            imageList.Images.Add( ( Icon )Syrofen.Support.Support.GraphicResourceManager.Current[ "pumpcurvesynced" ] );
            imageList.Images.Add( ( Icon )Syrofen.Support.Support.GraphicResourceManager.Current[ "pumpcurve" ] );
            imageList.Images.Add( ( Icon )Syrofen.Support.Support.GraphicResourceManager.Current[ "pumpcurve" ] );
            return imageList;
        }

        #endregion

        #region Overrides of ListViewControlModelBase

        /// <summary>
        /// Only the pump definition library is offered when this list works with engineering
        /// libraries.
        /// </summary>
        public override string[] StandardEngineeringLibraryTypes {
            get { return new string[] { "PumpDefinitionLibrary" }; }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Casts the base editor model, which GetListViewEditorModel creates as a pump definition
        /// list view editor model.
        /// </summary>
        public PumpDefinitionListViewEditorModel PumpDefinitionListViewEditorModel {
            get { return ( PumpDefinitionListViewEditorModel )ListViewEditorModel; }
        }

        /// <summary>
        /// Set by the view to supply the chart control. Report creation casts the chart control it
        /// returns to LineChartControl and passes its Chart and GraphModel into the report.
        /// </summary>
        public GraphImageDelegate GraphImageDelegate {
            get { return m_delegateGraphImage; }
            set { m_delegateGraphImage = value; }
        }

        public string ErrorMessage {
            get { return m_stringErrorMessage; }
        }

        public bool SupportsEfficiency {
            get { return m_boolSupportsEfficiency; }
        }

        public bool SupportsNPSH {
            get { return m_boolSupportsNPSH; }
        }

        #endregion

        #region DomainListViewControlModelBase Overrides

        /// <summary>
        /// Goes through the graphical application model's editor model factory and passes the
        /// transient data, so the list editor model knows about it when transient data exists.
        /// </summary>
        protected override IListViewEditorModel GetListViewEditorModel() {
            return (( WaterEditorModelFactory )
                (( GraphicalApplicationModel )ApplicationModel).EditorModelFactory).NewPumpDefinitionListViewEditorModel(m_itransientPumpDefinitionData);
        }

        protected override SyrofenFormModel NewGenericGraphViewerFormModel( string astringLabel,
            IDomainElementEditorModel aeditormodelDomain ) {
            return null;
        }

        /// <summary>
        /// NewReportEditorModel is called a second time here only to read the element label for the
        /// report title. Both editor models are built from the list's current position.
        /// </summary>
        protected override SyrofenFormModel NewReportFormModel() {
            LineChartControl chartControl = null;
            if ( GraphImageDelegate != null ) {
                chartControl = ( LineChartControl )GraphImageDelegate();
            }

            SyrofenFormModel formModel = new PumpDefinitionReportFormModel( ApplicationModel, NewReportEditorModel(), pumpDefinitionEditorFormModel,
                Syrofen.Support.Support.TextManager.Current[ "PumpDefinitionReportTitle", NewReportEditorModel().ElementLabel ],
                chartControl.Chart, chartControl.GraphModel, MeasureStringDelegate );
            return formModel;
        }

        protected override SyrofenFormModel NewReportFormModel( int aintElementId ) {
            LineChartControl chartControl = null;
            if ( GraphImageDelegate != null ) {
                chartControl = ( LineChartControl )GraphImageDelegate();
            }

            SyrofenFormModel formModel = new PumpDefinitionReportFormModel( ApplicationModel, NewReportEditorModel(), pumpDefinitionEditorFormModel,
                Syrofen.Support.Support.TextManager.Current[ "PumpDefinitionReportTitle", NewReportEditorModel().ElementLabel ],
                chartControl.Chart, chartControl.GraphModel, MeasureStringDelegate );
            return formModel;
        }

        /// <summary>
        /// Forwards the transient data so that definitions handled through the engineering library
        /// editor carry the same transient data as this list.
        /// </summary>
        protected override Syrofen.Water.Forms.Application.EngineeringLibraries.WaterEngineeringLibraryEditorFormModel NewWaterEngineeringLibraryEditorFormModel( string[] astringEngineeringLibraryTypes, bool isReadOnly, EngineeringLibraryExplorerTreeNodeType[] engineeringLibTreeNodeTypes, bool useBatchMode )
        {
            return new WaterEngineeringLibraryEditorFormModel( DomainApplicationModel, isReadOnly, astringEngineeringLibraryTypes, engineeringLibTreeNodeTypes, useBatchMode, m_itransientPumpDefinitionData );
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Builds the report editor model for the row at the list editor model's current position,
        /// together with the transient data.
        /// </summary>
        IReportEditorModelEx NewReportEditorModel() {
            return (( WaterEditorModelFactory )
                (( GraphicalApplicationModel )ApplicationModel).EditorModelFactory).NewPumpDefinitionReportEditorModel(ListViewEditorModel.Position, m_itransientPumpDefinitionData);
        }

        #endregion
    }
}
