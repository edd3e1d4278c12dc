/*
 * Represents one predefined drawing query in the query tree. It holds the node data (id, label,
 * parent, expansion, notes), the query type and a parameter list, and it runs the query through
 * the feature manager. A blocking Execute returns the IDs, while a callback Execute hands them to
 * a QueryResultsDelegate. When parameters exist, both forms show a QueryParametersForm built by
 * CreateFieldsFromParameters, and the form's Closed handler records whether it was canceled; in
 * the callback form that handler also runs the query, using context stored in fields. Read and
 * Write persist the element as XML attributes plus one child element per parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.User;

using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Application;

namespace Syrofen.Mapping.Support
{
    public class DrawingQueryElement : IQueryElementNodeModel, IStorageElement
    {
        public DrawingQueryElement()
            : this(null)
        {
        }

        /// <summary>
        /// Leaves id -1, type Unknown and parent -1, so Execute returns or reports no result until
        /// DrawingQueryType is set.
        /// </summary>
        public DrawingQueryElement(IFeatureManager featureManager)
            : this(featureManager, -1, DrawingQueryType.Unknown, false, string.Empty, -1)
        {
        }

        public DrawingQueryElement(IFeatureManager featureManager, int id, DrawingQueryType drawingQueryType, bool expanded, string label, int parentId)
            : this(featureManager, id, drawingQueryType, expanded, label, parentId, string.Empty)
        {
        }

        public DrawingQueryElement(IFeatureManager featureManager, int id, DrawingQueryType drawingQueryType, bool expanded, string label, int parentId, string notes)
        {
            m_featureManager    = featureManager;
            m_id                = id;
            m_notes             = notes;
            m_drawingQueryType  = drawingQueryType;
            m_expanded          = expanded;
            m_label             = label;
            m_parentId          = parentId;
        }

        /// <summary>
        /// True when Parameters holds any entry, even one that is not an IQueryParameter and would
        /// be skipped when fields are built.
        /// </summary>
        public bool IsParameterized { get { return Parameters.Count > 0; } }

        #region QueryElement Members

        public int Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string LabelKey
        {
            get { return m_stringLabelKey; }
            set { m_stringLabelKey = value; }
        }

        public string Notes
        {
            get { return m_notes; }
            set { m_notes = value; }
        }

        public DrawingNavigatorQuerySet DrawingNavigatorQuerySet
        {
            set
            {
                m_DrawingNavigatorQuerySet = value;
            }
        }

        /// <summary>
        /// Always reports Predefined and ignores assignments, including the one made in Read.
        /// </summary>
        public QueryElementManagerType QueryElementManagerType
        {
            get
            {
                return QueryElementManagerType.Predefined;
            }
            set
            {
            }
        }

        public bool Expanded
        {
            get { return m_expanded; }
            set { m_expanded = value; }
        }

        public string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        public int ParentId
        {
            get { return m_parentId; }
            set { m_parentId = value; }
        }

        public QueryNodeType QueryNodeType
        {
            get { return m_queryNodeType; }
            set { m_queryNodeType = value; }
        }
        #endregion

        #region INamable Members

        public string Name
        {
            get { return "DrawingQueryElement"; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        /// <summary>
        /// Fixed at 1 and ignores assignments; this is separate from the version number that Read
        /// receives.
        /// </summary>
        public int Version
        {
            get { return 1; }
            set { }
        }
        #endregion
        #region IDomainElementTypeIdentifiable Members

        public string DomainElementTypeLabel
        {
            get { return TextManager.Current["DrawingQueryElement_multiple"]; }
        }

        public int DomainElementTypeId
        {
            get { return -1; }
        }
        #endregion

        #region Public properties

        public DrawingQueryType DrawingQueryType
        {
            get { return m_drawingQueryType; }
            set { m_drawingQueryType = value; }
        }

        public IFeatureManager FeatureManager
        {
            get { return m_featureManager; }
            set { m_featureManager = value; }
        }

        /// <summary>
        /// Untyped list: Write treats every entry as IStorageAtom, while field building keeps only
        /// IQueryParameter entries.
        /// </summary>
        public System.Collections.IList Parameters
        {
            get { return m_parameters; }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Array passed to ExecuteDrawingQuery; it is refreshed only as a side effect of
        /// CreateFieldsFromParameters, through Fields or the parameter branch of Execute.
        /// </summary>
        IQueryParameter[] QueryParameters
        {
            get { return m_QueryParameters; }
        }
        #endregion

        #region IStorageElement Members

        /// <summary>
        /// Each read rebuilds the field list and also overwrites m_QueryParameters with the
        /// parameters it used.
        /// </summary>
        public IList Fields
        {
            get { return CreateFieldsFromParameters(out m_QueryParameters); }
        }

        public QueryElementManagerType DefaultQueryElementManagerType
        {
            get { return m_typeQueryElementManagerType; }
            set { m_typeQueryElementManagerType = value; }
        }

        #endregion

        #region IDrawingQueryElement Members

        /// <summary>
        /// Blocking run that returns null with a null error message when there is no feature
        /// manager, the type is Unknown, or the parameter form is canceled; otherwise it returns
        /// whatever ExecuteDrawingQuery returns, along with that call's error message.
        /// </summary>
        public HmIDCollection Execute(IDomainProject project, NumericPresentationManager numericPresentationManager, IMessageHandler messageHandler, out string errorMessage)
        {
            errorMessage = null;

            if (FeatureManager == null || DrawingQueryType == DrawingQueryType.Unknown)
            {
                return null;
            }

            // The owner window may be null, and that decides below whether the parameter form is
            // shown with ShowDialog or as an owned form.
            IWin32Window owner = project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow as IWin32Window;

            IProgressIndicator progressIndicator = null;

            // With progress support, a cancelable progress form is handed to the feature manager
            // and closed in finally; without it, a NullProgressIndicator is passed and the
            // animation form is shown instead.
            if (m_supportsProgress == true)
            {
                ProgressIndicatorForm progressIndicatorForm = new ProgressIndicatorForm(false, owner);
                progressIndicatorForm.CanCancel = true;
                progressIndicator = progressIndicatorForm;
            }
            else
            {
                progressIndicator = new NullProgressIndicator();
            }

            if (Parameters.Count > 0)
            {
                // Rebuilds the fields and m_QueryParameters from the same parameter objects, so
                // the array passed to the query matches the fields shown in the form.
                IList fields = CreateFieldsFromParameters(out m_QueryParameters);
                QueryParametersFormModel queryParametersFormModel = new QueryParametersFormModel(project.ProjectManager.ApplicationModel, fields, numericPresentationManager);
                QueryParametersForm queryParametersForm = new QueryParametersForm(queryParametersFormModel);
                // This path stores no result delegate, so the handler normally just records the
                // closed and canceled flags that the loop below reads.
                queryParametersForm.Closed += new EventHandler(this.queryParametersForm_Closed);

                if (owner == null)
                {
                    queryParametersForm.ShowDialog();
                }
                else
                {
                    if (owner is Form)
                    {
                        queryParametersForm.Owner = owner as Form;
                    }
                    // The owner is disabled while the parameter form is shown through the form
                    // library.
                    Framework.Windows.Forms.Library.FormLibrary.DisableOwnerWindow(owner);
                    Framework.Windows.Forms.Library.FormLibrary.Show(queryParametersForm, owner);
                }

                m_QueryParametersClosed = false;
                // Pumps Windows messages until the Closed handler sets the flag; the method does
                // not continue until then.
                while (m_QueryParametersClosed == false)
                {
                    System.Windows.Forms.Application.DoEvents();
                }

                // m_QueryParametersCanceled starts true and is set by the handler from the form's
                // DialogResult; only a result other than Cancel runs the query.
                if (m_QueryParametersCanceled == false)
                {
                    try
                    {
                        if (m_supportsProgress == false)
                        {
                            StartAnimation(TextManager.Current["ExecutingDrawingQuery"]);
                        }

                        return FeatureManager.ExecuteDrawingQuery(DrawingQueryType, project, numericPresentationManager, QueryParameters, messageHandler, progressIndicator, out errorMessage);
                    }
                    finally
                    {
                        // Closes the progress form whether the query returns or throws.
                        if (progressIndicator != null && progressIndicator is ProgressIndicatorForm)
                        {
                            (progressIndicator as ProgressIndicatorForm).Close();
                        }

                        if (m_supportsProgress == false)
                        {
                            StopAnimation();
                        }
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // Without parameters the query runs at once; QueryParameters is then whatever
                // array the last field build produced, or null if none has happened.
                try
                {
                    if (m_supportsProgress == false)
                    {
                        StartAnimation(TextManager.Current["ExecutingDrawingQuery"]);
                    }

                    return FeatureManager.ExecuteDrawingQuery(DrawingQueryType, project, numericPresentationManager, QueryParameters, messageHandler, progressIndicator, out errorMessage);
                }
                finally
                {
                    if (progressIndicator != null && progressIndicator is ProgressIndicatorForm)
                    {
                        (progressIndicator as ProgressIndicatorForm).Close();
                    }

                    if (m_supportsProgress == false)
                    {
                        StopAnimation();
                    }
                }
            }
        }

        /// <summary>
        /// Callback run where a null delegate means nothing happens at all. Otherwise the delegate
        /// receives the IDs and error message, or null and an empty string when there is no feature
        /// manager or the type is Unknown.
        /// </summary>
        public void Execute(IDomainProject project, NumericPresentationManager numericPresentationManager, IMessageHandler messageHandler, QueryResultsDelegate queryResultsDelegate)
        {
            if (queryResultsDelegate == null)
            {
                return;
            }

            string errorMessasge = String.Empty;

            if (FeatureManager == null || DrawingQueryType == DrawingQueryType.Unknown)
            {
                queryResultsDelegate(null, errorMessasge);
                return;
            }

            IWin32Window owner = project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow as IWin32Window;

            IProgressIndicator progressIndicator = null;

            if(m_supportsProgress == true)
            {
                ProgressIndicatorForm progressIndicatorForm = new ProgressIndicatorForm(false, owner);
                progressIndicatorForm.CanCancel = true;
                progressIndicator = progressIndicatorForm;
            }
            else
            {
                progressIndicator = new NullProgressIndicator();
            }

            // Context saved for queryParametersForm_Closed, which runs the query after the
            // parameter form closes and then clears these fields.
            m_project = project;
            m_numericPresentationManager = numericPresentationManager;
            m_messageHandler = messageHandler;
            m_progressIndicator = progressIndicator;

            if (Parameters.Count > 0)
            {
                IList fields = CreateFieldsFromParameters(out m_QueryParameters);
                QueryParametersFormModel queryParametersFormModel = new QueryParametersFormModel(project.ProjectManager.ApplicationModel, fields, numericPresentationManager);
                QueryParametersForm queryParametersForm = new QueryParametersForm(queryParametersFormModel);
                queryParametersForm.Closed += new EventHandler(this.queryParametersForm_Closed);

                // Storing the delegate is what makes the Closed handler run the query and report
                // the results.
                m_queryResultsDelegate = queryResultsDelegate;

                if (owner == null)
                {
                    queryParametersForm.ShowDialog();
                }
                else
                {
                    if (owner is Form)
                    {
                        queryParametersForm.Owner = owner as Form;
                    }
                    Framework.Windows.Forms.Library.FormLibrary.DisableOwnerWindow(owner);
                    Framework.Windows.Forms.Library.FormLibrary.Show(queryParametersForm, owner);
                }

                m_QueryParametersClosed = false;
                // Returns before the form closes, so the results arrive later through the handler.
                return;
            }

            try
            {
                if (m_supportsProgress == false)
                {
                    StartAnimation(TextManager.Current["ExecutingDrawingQuery"]);
                }

                // The returned IDs and error message go straight to the delegate; the progress
                // form and animation are cleaned up in finally even if the query throws.
                HmIDCollection IDs = FeatureManager.ExecuteDrawingQuery(DrawingQueryType, project, numericPresentationManager, QueryParameters, messageHandler, progressIndicator, out errorMessasge);

                if(queryResultsDelegate != null)
                {
                    queryResultsDelegate(IDs, errorMessasge);
                }
            }
            finally
            {
                if (progressIndicator != null && progressIndicator is ProgressIndicatorForm)
                {
                    (progressIndicator as ProgressIndicatorForm).Close();
                }

                if (m_supportsProgress == false)
                {
                    StopAnimation();
                }
            }
        }

        public void Validate(IDomainProject project, NumericPresentationManager numericPresentationManager)
        {
        }

        #endregion

        #region IStorageAtom Members

        /// <summary>
        /// Missing attributes fall back to defaults: Id keeps its current value, ParentId becomes
        /// -1, the type becomes Unknown and progress is off. For versions above 5, the label and
        /// notes come from the text manager using LabelKey; older streams store Label and Notes
        /// directly.
        /// </summary>
        public void Read(IStorageReadStream stream, int version)
        {
            IStorageXmlReadStream inStream = stream as IStorageXmlReadStream;

            int defaultId = Id;

            Id = inStream.ReadIntAttribute("Id", defaultId);

            if (version > 5)
            {
                LabelKey = inStream.ReadStringAttribute("LabelKey", string.Empty);
                // For a LabelKey of X, the label is looked up under Query_X.
                Label = TextManager.Current["Query_" + LabelKey];
            }
            else
            {
                Label = inStream.ReadStringAttribute("Label", string.Empty);
            }

            ParentId     = inStream.ReadIntAttribute("ParentId", -1);
            QueryNodeType = (QueryNodeType)inStream.ReadIntAttribute("QueryNodeType", (int)QueryNodeType.DrawingQuery);
            Expanded     = inStream.ReadBooleanAttribute("Expanded", false);

            QueryElementManagerType = (QueryElementManagerType)inStream.ReadIntAttribute("QueryElementManagerType", (int)QueryElementManagerType.Predefined);
            DrawingQueryType = (DrawingQueryType)inStream.ReadIntAttribute("DrawingQueryType", (int)DrawingQueryType.Unknown);

            SupportsProgress = inStream.ReadBooleanAttribute("SupportsProgress", false);

            if (version > 5)
            {
                Notes = TextManager.Current["QueryDescr_" + LabelKey];

                // If the looked-up description contains '#', the label is used as the notes
                // instead.
                if (Notes.Contains("#") == true)
                {
                    Notes = Label;
                }
            }
            else
            {
                Notes = inStream.ReadStringAttribute("Notes", string.Empty);
            }

            // Parameters are appended to the existing list, which is not cleared first.
            int numberOfParameters = inStream.ReadIntAttribute("NumberOfParameters", 0);

            if (numberOfParameters > 0)
            {
                // Moves to the first child node; each parameter then reads itself, and the stream
                // advances to the next node.
                inStream.NextContentNode();

                for (int count = 0; count < numberOfParameters; count++)
                {
                    IStorageAtom queryParameter = new QueryParameter();
                    queryParameter.Read(stream, version);
                    Parameters.Add(queryParameter);
                    inStream.NextContentNode();
                }
            }
        }

        /// <summary>
        /// Writes LabelKey but not Label or Notes, so a Read with a version above 5 rebuilds both
        /// from the text manager. Each parameter is wrapped in its own QueryParameter element after
        /// the NumberOfParameters attribute.
        /// </summary>
        public void Write(IStorageWriteStream stream)
        {
            IStorageXmlWriteStream outStream = stream as IStorageXmlWriteStream;
            outStream.WriteAttribute("Id", Id);
            outStream.WriteAttribute("LabelKey", LabelKey);
            outStream.WriteAttribute("ParentId", ParentId);
            outStream.WriteAttribute("QueryNodeType", (int)QueryNodeType);
            outStream.WriteAttribute("Expanded", Expanded);
            outStream.WriteAttribute("QueryElementManagerType", (int)QueryElementManagerType);
            outStream.WriteAttribute("DrawingQueryType", (int)DrawingQueryType);
            outStream.WriteAttribute("SupportsProgress", SupportsProgress);
            outStream.WriteAttribute("NumberOfParameters", Parameters.Count);

            if (Parameters.Count > 0)
            {
                for (int count = 0; count < Parameters.Count; count++)
                {
                    outStream.WriteStartElement("QueryParameter");
                    // Every entry is treated as IStorageAtom here.
                    IStorageAtom queryParameter = Parameters[count] as IStorageAtom;
                    queryParameter.Write(stream);
                    outStream.WriteEndElement();
                }
            }
        }
        #endregion
        #region IPostReadable Members

        public void PostRead()
        {
        }
        #endregion

        #region Public method
        /// <summary>
        /// Appends without checking for duplicates; IsParameterized becomes true after the first
        /// call.
        /// </summary>
        public void AddParameter(IQueryParameter parameter)
        {
            Parameters.Add(parameter);
        }
        #endregion
        
        #region Private properties
        bool SupportsProgress
        {
            get
            {
                return m_supportsProgress;
            }

            set
            {
                m_supportsProgress = value;
            }
        }
        #endregion
        
        #region Private methods

        /// <summary>
        /// Records that the form closed and whether its DialogResult was Cancel. Only when a
        /// callback run has stored its delegate and context does the handler go on to run the query
        /// or report null with an empty string.
        /// </summary>
        private void queryParametersForm_Closed(object sender, EventArgs e)
        {
            m_QueryParametersClosed = true;

            if ((sender as SyrofenForm).DialogResult == DialogResult.Cancel)
            {
                m_QueryParametersCanceled = true;
            }
            else
            {
                m_QueryParametersCanceled = false;
            }

            if (m_queryResultsDelegate != null && m_project != null && m_numericPresentationManager != null && m_messageHandler != null)
            {
                if (m_QueryParametersCanceled == false)
                {
                    try
                    {
                        if (m_supportsProgress == false)
                        {
                            StartAnimation(TextManager.Current["ExecutingDrawingQuery"]);
                        }

                        string errorMessage;
                        HmIDCollection IDs = FeatureManager.ExecuteDrawingQuery(DrawingQueryType, m_project, m_numericPresentationManager, QueryParameters, m_messageHandler, m_progressIndicator, out errorMessage);
                        m_queryResultsDelegate(IDs, errorMessage);
                    }
                    finally
                    {
                        if (m_progressIndicator != null && m_progressIndicator is ProgressIndicatorForm)
                        {
                            (m_progressIndicator as ProgressIndicatorForm).Close();
                        }

                        // Clearing the stored context means a later close does not repeat the run.
                        m_queryResultsDelegate = null;
                        m_project = null;
                        m_numericPresentationManager = null;
                        m_messageHandler = null;
                        m_progressIndicator = null;

                        if (m_supportsProgress == false)
                        {
                            StopAnimation();
                        }
                    }

                }
                else
                {
                    // A canceled form still calls the delegate, with null IDs and an empty
                    // message.
                    try
                    {
                        m_queryResultsDelegate(null, string.Empty);
                    }
                    finally
                    {
                        m_queryResultsDelegate       = null;
                        m_project                    = null;
                        m_numericPresentationManager = null;
                        m_messageHandler             = null;
                        m_progressIndicator          = null;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one field per IQueryParameter entry and returns the matching parameters, in the
        /// same order, through queryParameters; other entries are skipped. For example, entries p1,
        /// x, p2, where x is not an IQueryParameter, give two fields and the array p1, p2.
        /// </summary>
        IList CreateFieldsFromParameters(out IQueryParameter[] queryParameters)
        {
            ArrayList queryParametersArray = new ArrayList(Parameters.Count);

            IList queryParameterFields = new ArrayList(Parameters.Count);

            for (int count = 0; count < Parameters.Count; count++)
            {
                IQueryParameter queryParameter = Parameters[count] as IQueryParameter;

                if (queryParameter != null)
                {
                    queryParameterFields.Add(QueryParameterFieldFactory.Current.NewQueryParameterField(queryParameter));
                    queryParametersArray.Add(queryParameter);
                }
            }

            queryParameters = (IQueryParameter[])queryParametersArray.ToArray(typeof(IQueryParameter));

            return queryParameterFields;
        }

        /// <summary>
        /// Shows the animation form only if none is open, so repeated calls reuse one form;
        /// DoEvents lets it paint before the query runs on this thread.
        /// </summary>
        void StartAnimation(string currentTask)
        {
            if (m_processanimationform == null)
            {
                m_processanimationform = new ProcessAnimationForm(null, currentTask);

                m_processanimationform.StartPosition = FormStartPosition.CenterScreen;

                ShowAnimationForm();

                m_processanimationform.Cursor = Cursors.WaitCursor;

                System.Windows.Forms.Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                m_processanimationform.BringToFront();
                m_processanimationform.Refresh();
            }
        }

        void ShowAnimationForm()
        {
            Framework.Windows.Forms.Library.FormLibrary.Show(m_processanimationform, null, FormStartPosition.CenterScreen);
        }

        /// <summary>
        /// Closes and forgets the form so the next StartAnimation makes a new one; a call with no
        /// open form does nothing.
        /// </summary>
        void StopAnimation()
        {
            if (m_processanimationform != null)
            {
                m_processanimationform.Close();
                Cursor.Current = Cursors.Default;
                System.Windows.Forms.Application.DoEvents();
                m_processanimationform = null;
            }
        }
        #endregion

        #region Private fields
        int m_id;
        string m_stringLabelKey;
        string m_notes;
        bool m_expanded;
        /// <summary>
        /// Defaults to DrawingQuery, matching the default that Read uses.
        /// </summary>
        QueryNodeType m_queryNodeType = QueryNodeType.DrawingQuery;
        string m_label;
        int m_parentId;
        DrawingQueryType m_drawingQueryType;
        IFeatureManager m_featureManager;
        /// <summary>
        /// Created once and never replaced, so Parameters always returns the same list.
        /// </summary>
        IList m_parameters = new ArrayList();
        QueryElementManagerType m_typeQueryElementManagerType;
        IQueryParameter[] m_QueryParameters;
        ProcessAnimationForm m_processanimationform;
        DrawingNavigatorQuerySet m_DrawingNavigatorQuerySet;
        /// <summary>
        /// Set false around showing the parameter form and true by the Closed handler.
        /// </summary>
        bool m_QueryParametersClosed = false;
        /// <summary>
        /// Starts true, so a run counts as canceled until a close reports otherwise.
        /// </summary>
        bool m_QueryParametersCanceled = true;
        bool m_supportsProgress = false;
        /// <summary>
        /// Pending callback context for the parameter form; the handler clears these five fields
        /// after it runs.
        /// </summary>
        QueryResultsDelegate m_queryResultsDelegate;
        IDomainProject m_project;
        NumericPresentationManager m_numericPresentationManager;
        IMessageHandler m_messageHandler;
        IProgressIndicator m_progressIndicator;
        #endregion
    }
}
