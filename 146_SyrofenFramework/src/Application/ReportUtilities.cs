/*
 * Declares the report contracts. The first is a disposable form model with StartReport and
 * EndReport calls and access to its report editor model and report. The second is a factory that
 * builds reports from element ids, field definitions, editor models or table models. The third is
 * a small interface for printing or previewing a set of element ids. Factory methods return
 * IReportModel when only the report is wanted, and SyrofenFormModel when a form is to host it.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Specifies the contract for a report form model.
    /// </summary>
    public interface IReportFormModel : IDisposable
    {
        /// <summary>
        /// StartReport and EndReport come as a pair. Because the interface is also IDisposable, its
        /// owner should Dispose it once the report is finished.
        /// </summary>
        void StartReport();
        void EndReport();
        string Title { get; set; }
        string ReportTitle { get; set; }
        Syrofen.Framework.Adapting.IReportEditorModelEx ReportEditorModel { get; }
        IReportModel GenericReport { get; }
        string HelpKeyword { get; }
    }

    /// <summary>
    /// Specifies the contract for creating reports and report form models.
    /// </summary>
    public interface IReportFormModelFactory
    {
        void ShowReport(DockingManagerType dockingManagerType, object ownerWindow, params object[] additionalParameters);
        /// <summary>
        /// measureStringDelegate and graphImage are typed as object, so the compiler does not check
        /// what is passed. The implementation must cast them to what it expects.
        /// </summary>
        IReportModel GenericDetailedReportFor(int elementTypeID, int id, Syrofen.Framework.Adapting.IReportEditorModelEx areportEditorModel, bool isSupportElement, object measureStringDelegate, object graphImage);
        IReportModel GenericDetailedReportFor(Syrofen.Framework.Adapting.IFieldDefinition fieldDefinition, int position);
        IReportModel GenericDetailedReportFor(Syrofen.Framework.Adapting.IFieldDefinition fieldDefinition, int position, string reportTitle);
        IReportModel GenericDetailedReportFor(Syrofen.Framework.Adapting.IReportEditorModel reportEditorModel, string reportTitle, int position, object graphImage);
        IReportModel BasicTabularReportFor(Syrofen.Framework.Adapting.ITableEditorModel tableModel, string reportTitle, object measureStringDelegate);
        /// <summary>
        /// This overload takes a non-generic IList of field definitions, so its element type is not
        /// checked at compile time.
        /// </summary>
        IReportModel GenericDetailedReportFor(IList fieldDefinitions, string reportTitle);
        SyrofenFormModel NewCollectionDetailedReportFormModel(Syrofen.Framework.Adapting.CollectionDomainFieldDefinition collectionFieldDefinition, int position);
        SyrofenFormModel NewCollectionDetailedReportFormModel(Syrofen.Framework.Adapting.CollectionDomainFieldDefinition collectionFieldDefinition, int position, string title, string reportTitle);
        SyrofenFormModel NewCollectionGravphViewerFormModel(string label, Syrofen.Framework.Adapting.CollectionElementTableEditorModelBase tableModel);
        SyrofenFormModel NewGenericReportFormModel(IReportModel reportModel);
        SyrofenFormModel NewGenericReportFormModel(IReportModel reportModel, string reportTitle, string title);
    }

    /// <summary>
    /// Specifies the contract for printing reports of elements.
    /// </summary>
    public interface IReportInteraction
    {
        void PrintPreview(HmIDCollection ids);
        void Print(HmIDCollection ids);
    }
}
