using System;
using System.Collections;
using System.ComponentModel;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;



namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Base editor model for one alternative's system records. It exposes the fields for reporting,
    /// but it has no element results report by default.
    /// </summary>
    public abstract class SystemAlternativeRecordEditorModelBase : DomainElementEditorModelBase, IReportEditorModelEx
    {
        #region Construction

        /// <summary>
        /// Constructor for SystemAlternativeRecordEditorModelBase.
        /// </summary>
        /// <param name="astringName">Editor Model name. <see cref="SystemAlternativeRecordEditorModelBase.Name"/></param>
        /// <param name="amanagerModeling">Modeling element manager so we can get a valid current project in base class constructor.</param>
        /// <param name="anpm">Numeric Presentation manager for unit conversions.</param>
        /// <param name="achannel">Domain event channel so other editor models can be updated when items change.</param>
        /// <param name="aundomanager">Undo manager so editor model can do Undo/Redo.</param>
        /// <param name="aalternative">Alternative that this editor model represents.</param>
        /// <param name="aapplicationmodel">Application model.</param>
        /// <param name="aintPosition">Keep track of position at time the editor model was created.</param>
        public SystemAlternativeRecordEditorModelBase(string astringName, IModelingElementManager amanagerModeling, NumericPresentationManager anpm,
            DomainElementEventChannel achannel, UndoManager aundomanager, IAlternative aalternative, IApplicationModel aapplicationmodel, int aintPosition)
            : base(astringName, aalternative.AlternativeTypeID, amanagerModeling, anpm, achannel, aundomanager, (IDomainProject)((IDomainApplicationModel)aapplicationmodel).ProjectManager.CurrentProject)
        {
            this.Alternative = aalternative;
            this.ApplicationModel = aapplicationmodel;
            // Field definitions are built before Position is set. Alternative and ApplicationModel
            // are assigned first because derived initialization may use them.
            InitializeFieldDefinitions();
            this.Position = aintPosition;
        }

        #endregion

        #region IReportEditorModelEx Implementation

        public virtual IReportGenerator NewReportGenerator(int elementId)
        {
            // No per-element report by default. Derived classes override this to supply one.
            return new NullReportGenerator();
        }

        public virtual Syrofen.Framework.Support.ReportSectionCollection NewElementResultsReportSection(Syrofen.Support.Support.HmIDCollection ids)
        {
            return new Syrofen.Framework.Support.ReportSectionCollection();
        }

        public virtual string ElementLabel
        {
            get { return this.Alternative.Label; }
        }

        public virtual string ReportTypeKey
        {
            get { return Name; }
        }

        public virtual IList ReportFieldDefinitions()
        {
            // Reports use the same field definitions as the editor, so they always stay in step.
            return FieldDefinitions;
        }

        public virtual Syrofen.Framework.Support.FormControlDefinitions.IControlDefinitionsSet Formattorama
        {
            get { return null; }
        }

        #endregion

        #region Protected Properties and Methods

        protected IEditField SystemRecordFieldNamed(string astringName)
        {
            // The cast throws InvalidCastException if the named system record field is not
            // editable.
            return (IEditField)Alternative.SystemRecordField(astringName);
        }

        protected IEditField AttributeNamed(string astringName)
        {
            return SystemRecordFieldNamed(astringName);
        }

        #endregion

        #region Implementation

        protected void OnSingleSelectionStarted()
        {
            if (this.SingleSelectionStarted != null)
            {
                this.SingleSelectionStarted(this, EventArgs.Empty);
            }
        }

        protected void OnSingleSelectionEnded()
        {
            if (this.SingleSelectionEnded != null)
            {
                this.SingleSelectionEnded(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Properties

        public event EventHandler SingleSelectionStarted;
        public event EventHandler SingleSelectionEnded;

        protected IAlternative Alternative { get; }

        protected IApplicationModel ApplicationModel { get; }
        #endregion
    }
}
