/*
 * Edits a catchment's Tc data list and reports on it. The list view model is taken from the
 * collection field's value when the object is built. Both OpenReport and Ok first end the pending
 * edit, write the list back into the collection field, and open a new edit. OpenReport then prints
 * the list as a table, applying the given sort and filter only to non-enumerated collections. Ok
 * briefly registers the collection field with the parent editor model so its Commit includes the
 * list. NewTcCommands builds one command per Tc method member, ordered by enumeration value, each
 * calling back into AddTc.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using System;
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.Collections.Common;
using Syrofen.StormSewer.Support.Domain;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.StormSewer.Application.Editors
{
    // The Tc methods as the storm-sewer domain (139) numbers them, as ITcCommand and TcCommandItem take them.
    using TcMethodTypeEnum = Syrofen.Domain.StormSewer.TcMethodTypeEnum;
    public class TcDataListEditorUserControlModel : SyrofenUserControlModel, ITcCommand
    {
        #region Fields (3)

        private IDomainElementEditorModel m_editorModel;
        private CollectionDomainFieldDefinition m_cfd;

        #endregion Fields

        #region Constructors (1)
        public TcDataListEditorUserControlModel(IApplicationModel aapplicationModel, IDomainElementEditorModel editorModel, CollectionDomainFieldDefinition tcDataListCollectionFieldDefinition) :
            base("TcDataListEditorUserControlModel", aapplicationModel)
        {
            m_editorModel = editorModel;
            m_cfd = tcDataListCollectionFieldDefinition;
            // The collection field's value must already implement IListViewEditorModel when this
            // runs, otherwise the cast throws.
            m_listViewEditorModel =
                (IListViewEditorModel)CollectionDomainFieldDefinition.Value;
        }
        #endregion Constructors

        private IListViewEditorModel m_listViewEditorModel;

        private IDomainElementEditorModel ParentEditorModel
        {
            get { return m_editorModel; }
        }

        public IListViewEditorModel ListViewEditorModel
        {
            get
            {
                return m_listViewEditorModel;
            }
        }

        public CollectionElementTableEditorModelBase TcDataList
        {
            get
            {
                // The list view model must also be a CollectionElementTableEditorModelBase;
                // OpenReport, Ok and AddTc all go through this cast.
                return (CollectionElementTableEditorModelBase)ListViewEditorModel;
            }
        }

        #region SyrofenUserControlModel Members

        /// <summary>
        /// Prints the Tc list through a single report section; the parent window hosts the progress
        /// form, and the sort and filter arrays only matter for non-enumerated collections.
        /// </summary>
        public void OpenReport(object aobjectParent, TableEditorSortContext[] sortContexts, TableEditorFilterContext[] filterContexts)
        {

            // End the edit on the underlying data store
            TcDataList.EndEdit();

            // Push the temp data store back into the control.
            // The temp data store being the 'CFD's existing DataStore (set 
            // on instantiation of the CFD.
            this.CollectionDomainFieldDefinition.Value = TcDataList;

            // Commit everything.
            TcDataList.BeginEdit();

            // The generator takes the list's name, the collection field label as title, and the
            // parent editor model's position.
            IReportGenerator generator = new XtraReportGenerator(TcDataList.Name, this.CollectionDomainFieldDefinition.Label, 0, this.CollectionDomainFieldDefinition.EditorModel.Position);
            ITableReportSection generatorSection = null;

            ITableEditorModel data = (ITableEditorModel)this.CollectionDomainFieldDefinition.Value;

            // Enumerated collections get a section of their own and ignore the sort and filter
            // arguments.
            if (TcDataList.CollectionType == CollectionType.Enumerated)
            {

                generatorSection = new XtraReportEnumeratedCollectionSection(TcDataList.Name, TcDataList.Label, generator, data);
            }
            else
            {
                // Sorting and filtering are applied to the data itself, so they stay in effect on
                // it after the report is done.
                if (data is ISelectableTableEditorModel)
                {
                    ISelectableTableEditorModel sem = (ISelectableTableEditorModel)data;
                    sem.SortContext = sortContexts;
                    sem.FilterContext = filterContexts;
                    sem.ApplySortFilter();
                }

                generatorSection = new XtraReportCollectionSection(TcDataList.Name, TcDataList.Label, generator, data);
            }

            // Column widths in characters are only used when a measuring delegate has been
            // supplied.
            generatorSection.UseColumnWidthInCharacters = MeasureStringDelegate != null;
            generatorSection.UsePosition = true;
            generator.ReportSections.Add(generatorSection);

            ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();
            reportGenerators.Add(generator);

            using (XtraGenericReportModel reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators))
            {
                
                EyeCandyProgressForm form = new EyeCandyProgressForm(reportModel,
                    aobjectParent == null ? DomainApplicationModel.UserInterface.OwnerWindow : aobjectParent);

                try
                {
                    // A delegate already on the report model is kept; ours is only used when it
                    // has the expected delegate type.
                    if (reportModel.MeasureStringDelegate == null && MeasureStringDelegate != null && MeasureStringDelegate is MeasureStringDelegate)
                    {
                        reportModel.MeasureStringDelegate = MeasureStringDelegate as MeasureStringDelegate;
                    }

                    if (reportModel.RunReport())
                    {
                        reportModel.OpenReport();
                    }
                }
                finally
                {
                    // Closes the progress form and any other managed forms whether the report
                    // succeeded, failed or threw.
                    FormManager.Current.CloseAll();
                }
            }
            m_listViewEditorModel = null;

            // Reloads the list view model from the collection field, since the field's value was
            // written back before the report ran.
            m_listViewEditorModel =
    (IListViewEditorModel)this.CollectionDomainFieldDefinition.Value;
        }

        public void OpenReport(object aobjectParent)
        {
            // Reports the list with empty sort and filter contexts.
            OpenReport(aobjectParent, new TableEditorSortContext[] { }, new TableEditorFilterContext[] { });
        }

        public override void Ok()
        {
            // End the edit on the underlying data store
            TcDataList.EndEdit();

            // Push the temp data store back into the control.
            // The temp data store being the 'CFD's existing DataStore (set 
            // on instantiation of the CFD.s
            this.CollectionDomainFieldDefinition.Value = TcDataList;

            // Commit everything.
            TcDataList.BeginEdit();

            /// The ICommitModel.UserCommittedEdits property needs to be set to true.
            /// Instead of adding a property you have the local control change the collection
            /// field to the new value, which magically commits changes and sets the isdirty() true.
            ((IElementEditorModel)this.CollectionDomainFieldDefinition.EditorModel).FieldDefinitions.Add(this.CollectionDomainFieldDefinition);
            // This runs while the collection field is registered with the parent editor model, so
            // the commit covers the Tc list; the field is removed again right after.
            this.CollectionDomainFieldDefinition.EditorModel.Commit();
            ((IElementEditorModel)this.CollectionDomainFieldDefinition.EditorModel).FieldDefinitions.Remove(this.CollectionDomainFieldDefinition);
            // Let stains know we want to commit
            base.Ok();
        }

        #endregion

        /// <summary>
        /// TcDataList must be a TcDataListCollectionTableEditorModel, otherwise the cast throws;
        /// the return value is whatever that model's AddTc returns.
        /// </summary>
        public int AddTc(Syrofen.Domain.StormSewer.TcMethodTypeEnum tcMethod)
        {
            return ((TcDataListCollectionTableEditorModel)TcDataList).AddTc(tcMethod);
        }

        /// <summary>
        /// Reads the allowed Tc method types from the "TcMethodType" field of an empty Catchment
        /// "TcDataList" list and wraps each one as a command, with this model as its target.
        /// </summary>
        public virtual IList<ICommandItem> NewTcCommands()
        {
            // 14 is only the starting capacity; the list grows if there are more members.
            IList<ICommandItem> list = new List<ICommandItem>(14);

            IDomainDataSet dataSet = ((IDomainProject)
                DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;

            ICollectionField tcDataListCollectionField =
                (ICollectionField)dataSet.FieldManager.DomainElementField("TcDataList", "Hydrologic", "Catchment");

            ICollectionFieldListManager manager =
                tcDataListCollectionField.GetEmptyCollectionFieldListManager();

            IDomainField tcTypeField = (IDomainField)manager.Field("TcMethodType");

            IEnumeratedTypeMember[] tcTypeEnums =
            tcTypeField.FieldType.GetEnumeratedTypeMembers();

            // Get sorted order based on the EnumeratedTypeMember values.
            int[] keys = new int[tcTypeEnums.Length];

            for (int j = 0; j < tcTypeEnums.Length; j++)
            {
                keys[j] = tcTypeEnums[j].EnumerationValue;
            }

            // Sorts the members in step with their values; members with values 3, 1 and 2 end up
            // ordered 1, 2, 3, and the commands are added in that order.
            Array.Sort(keys, tcTypeEnums);

            for (int i = 0; i < tcTypeEnums.Length; i++)
            {
                // Each member's enumeration value is cast to TcMethodTypeEnum, and its label
                // becomes the command text.
                list.Add(new TcCommandItem((TcMethodTypeEnum)tcTypeEnums[i].EnumerationValue, tcTypeEnums[i].Label, this));
            }

            return list;
        }

        /// <summary>
        /// Held as object; OpenReport checks for null and for the MeasureStringDelegate type before
        /// using it.
        /// </summary>
        public object MeasureStringDelegate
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
        private object m_measureStringDelegate;

        private CollectionDomainFieldDefinition CollectionDomainFieldDefinition
        {
            get { return m_cfd; }
        }
    }
}
