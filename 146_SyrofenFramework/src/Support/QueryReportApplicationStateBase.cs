using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using System.IO;
using System.Drawing.Imaging;
using System.Linq;

namespace Syrofen.Framework.Support
{
	/// <summary>
	/// Base for report states. Table and property-grid models come from the editor model factory.
	/// The transient (TRV) queries return empty results here unless a subclass overrides them.
	/// </summary>
	public abstract class QueryReportApplicationStateBase : IQueryReportApplicationState
    {
        #region Constructor(s)
		public QueryReportApplicationStateBase(IDomainApplicationModel domainApplicationModel, 
			IEditorModelFactory editorModelFactory)
        {
            DomainApplicationModel = domainApplicationModel;
            EditorModelFactory = editorModelFactory;
		}
		#endregion Constructor(s)

        #region IQueryReportApplicationState Implementation

        #region IDisposable Implementation
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        /// <summary>
        /// Returns null when the factory's model is not of the requested type, because the result
        /// is converted with "as".
        /// </summary>
        public TPropertyGridEditorModelType QueryPropertyGridEditorModel<TPropertyGridEditorModelType>(DomainElementType domainElementTypeID, int elementID) where TPropertyGridEditorModelType : class, IPropertyGridEditorModel
        {
            return EditorModelFactory.PropertyGridEditorModelFor(domainElementTypeID, elementID) as TPropertyGridEditorModelType;
            
        }

        /// <summary>
        /// Get a domain table editor model (i.e. table editor that is tied directly to a modeling oobject)
        /// </summary>
        /// <typeparam name="TTableModelType">The table editor type you want</typeparam>
        /// <param name="domainElementTypeID">The (modeling) object type that the editor is associated with</param>
        /// <returns>A table editor model of the specified type, assiated with the given object type</returns>
        public virtual TTableModelType QueryDomainTableEditorModel<TTableModelType>(DomainElementType domainElementTypeID) 
            where TTableModelType : class, ITableEditorModel
        {
            // Returns null when the model is not a TTableModelType.
            return EditorModelFactory.GetTableEditorModel(domainElementTypeID) as TTableModelType;
        }

        /// <summary>
        /// Requests a model for a domain table display.
        /// The editor model factory is asked by reflection for an overload taking the element type
        /// as an integer and a table variation flag.  This is specifically to provide the ability
        /// to generate a nonstandard table editor instance.
        /// </summary>
        /// <typeparam name="TTableModelType">Table editor model type</typeparam>
        /// <param name="domainElementTypeID">Numerical domain element type selection.</param>
        /// <param name="isPipeNodeFlexTable">Specialized identifier of table editor variation.</param>
        /// <returns>The table editor model, or null if the factory offers no such overload.</returns>
        public virtual TTableModelType QueryDomainTableEditorModel<TTableModelType>(int domainElementTypeID, bool isPipeNodeFlexTable) where TTableModelType : class, ITableEditorModel
        {
            // The (int, bool) overload is looked up on the runtime type, since IEditorModelFactory
            // need not declare it. A factory without a public overload of that exact signature
            // yields null. A returned model of another type throws InvalidCastException, because
            // this is a hard cast.
            System.Reflection.MethodInfo method = EditorModelFactory.GetType().GetMethod("GetTableEditorModel", new Type[] { typeof(int), typeof(bool) });
            if ( method != null )
            {
                return (TTableModelType)method.Invoke( EditorModelFactory, new object[] { domainElementTypeID, isPipeNodeFlexTable }  );
            }
            return null;
        }

        public virtual TTableModelType QueryFlexTableEditorModel<TTableModelType>(int domainElementTypeID, 
            FlexTableManagerElement flexTable, ITableEditorModel tableEditorModel)
            where TTableModelType : class, ITableEditorModel
        {
            // The flex table's own label names the new model, and each call gets a fresh event
            // channel.
            return EditorModelFactory.NewFlexTableEditorModel(flexTable, flexTable.Label, tableEditorModel,
                domainElementTypeID, new FlexTableDefinitionEventChannel()) as TTableModelType;
        }

        /// <summary>
        /// Built on first use and kept for the life of this instance. Names added to the project's
        /// element types afterwards are not picked up.
        /// </summary>
        private IDictionary<string, string> FieldNameMap { get; set; }

        /// <summary>
        /// Returns false with a localized message when the list is null or empty, or when any name
        /// is unknown. The message lists every unknown name, separated by ", ". Names are split on
        /// commas only and matched exactly, case and surrounding spaces included. For example,
        /// "Flow, Velocity" checks " Velocity" with its leading space.
        /// </summary>
        public bool AreGraphFieldNamesValid(string fieldNames, out string message)
        {
            message = null;
            // Assumes the current project is an IDomainProject; any other kind fails here with a
            // null reference.
            IDomainProject domainProject = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            IDomainDataSet domainDataSet = domainProject.DomainDataSet;

            if ( FieldNameMap == null )
            {
                FieldNameMap = new Dictionary<string, string>();
                // Collects supported fields and result fields from every element type. A name
                // shared by several types is stored once.
                DomainElementTypeCollection domElemTypes = domainDataSet.DomainDataSetType().DomainElementTypes(false);
                for ( int i = 0; i < domElemTypes.Count; i++ )
                {
                    IDomainElementManager listMgr = domainDataSet.DomainElementManager(domElemTypes[i].Id);
                    FieldCollection fields = listMgr.SupportedFields();
                    // Result fields are merged into the same collection, so a graph may name
                    // either kind.
                    fields.AddRange(listMgr.SupportedResultFields());

                    for ( int j = 0; j < fields.Count; j++ )
                    {
                        if ( !FieldNameMap.ContainsKey(fields[j].Name) )
                        {
                            FieldNameMap.Add(fields[j].Name, fields[j].Name);
                        }
                    }
                }
            }

            bool isValidNames = true;
            if ( !String.IsNullOrEmpty(fieldNames) )
            {
                string invalidNames = string.Empty;
                if ( fieldNames.Contains(",") )
                {
                    string[] fieldNamesArray = fieldNames.Split(',');
                    for ( int i = 0; i < fieldNamesArray.Length; i++ )
                    {
                        if ( !FieldNameMap.ContainsKey(fieldNamesArray[i]) )
                        {
                            isValidNames = false;
                            if ( invalidNames.Length > 0 )
                            {
                                invalidNames += ", ";
                            }
                            invalidNames += fieldNamesArray[i];
                        }
                    }
                }
                else if ( !FieldNameMap.ContainsKey(fieldNames) )
                {
                    invalidNames = fieldNames;
                    isValidNames = false;
                }

                if ( !isValidNames )
                {
                    message = TextManager.Current["hf_OneOrMoreFieldNamesInvalid", invalidNames];
                }
            }
            else
            {
                message = TextManager.Current["hf_NoFieldNamesSpecified"];
                isValidNames = false;
            }

            return isValidNames;
        }

        /// <summary>
        /// Used to query time steps for transient models. It should always be called first when the Query
        /// library is queried for transient conditions; the time steps returned are used to lookup a subset of
        /// link and node result time histories for individual graphing. It is also presented to the use in 
        /// order for the user to pick a time step for which to retrieve profile (and other instance-based) data, 
        /// for instance when doing profile graphs and querying the Fire Flow Analysis Query Layers.
        /// </summary>
        /// <param name="scenarioID">The scenario ID of the transient scenario</param>
        public virtual double[] QueryTransientTimeSteps(int scenarioID)
        {
            // The base class has no transient data, so it returns an empty array rather than null.
            return new double[0];
        }

        public virtual TGraphModelTableType QueryTRVProfileDataTable<TGraphModelTableType>(int scenarioID, int profileID, 
            int graphType, double timeStepInSeconds, int timeStepIndex) where TGraphModelTableType : class, ITableEditorModel
        {
            return null;
        }

        public virtual TGraphModelType QueryTRVTimeHistoryGraphModel<TGraphModelType>(int scenarioID, int piepID, 
            int nodeID, int graphType, out Stream graphSettings, 
            HmIDCollection additionalScenarioIDs) where TGraphModelType : class, IGraphModel
        {
            // The out parameter must be assigned even though no graph is produced.
            graphSettings = null;
            return null;
        }

        public virtual TGraphModelTableType QueryTRVTimeHistoryTableModel<TGraphModelTableType>(int scenarioID, int piepID, 
            int nodeID, int graphType, HmIDCollection additionalScenarioIDs) where TGraphModelTableType : class, ITableEditorModel
        {
            return null;
        }

        public abstract TGraphModelType QueryGraphModel<TGraphModelType>(String graphPath) where TGraphModelType : class,
            IGraphModel;
        public abstract TGraphModelType QueryElementGraphModel<TGraphModelType>(int elementID, int scenarioID, string fieldname) where TGraphModelType : class,
            IGraphModel;
        public abstract TGraphModelTableType QueryDataTable<TGraphModelTableType>(IGraphModel graphModel) where TGraphModelTableType : class,
            ITableEditorModel;

        /// <summary>
        /// Get a graphing model based on TRV Time History with a node as selected element
        /// </summary>
        public virtual TGraphModelType QueryTRVExtendedNodeGraphModel<TGraphModelType>(int scenarioID, int nodeID, int graphType,
            out Stream graphSettings, HmIDCollection additionalScenarioIDs) where TGraphModelType : class, IGraphModel
        {
            graphSettings = null;
            return null;
        }

        public virtual TGraphModelTableType QueryTRVExtendedNodeTableModel<TGraphModelTableType>(int scenarioID, int nodeID, int graphType,
            HmIDCollection additionalScenarioIDs) where TGraphModelTableType : class, ITableEditorModel
        {
            return null;
        }

		public abstract TTableModelType QueryPressurePipeInventory<TTableModelType>(int scenarioID) 
			where TTableModelType : class, ITableEditorModel;
        public abstract TTableModelType QueryPressurePipeInventory<TTableModelType>(int scenarioID, int shape)
            where TTableModelType : class, ITableEditorModel;
        public abstract TTableModelType QueryConduitInventory<TTableModelType>(int scenarioID, int shape)
            where TTableModelType : class, ITableEditorModel;
        public abstract ITableModelType QueryLateralInventory<ITableModelType>(int scenarioID) where ITableModelType : class,
            ITableEditorModel;
        public abstract bool IsSymbologyDefinitionValid(string symbologydefinition);
        #endregion

        #region Protected Methods
        protected IDomainApplicationModel DomainApplicationModel
        {
            get;
            private set;
        }

		protected IEditorModelFactory EditorModelFactory { get; private set; }

		/// <summary>
		/// A scenario with results at exactly one time step is drawn as a bar chart. No results, or
		/// several steps, give a line chart.
		/// </summary>
		protected ChartType GetChartType(int scenarioID)
		{
			IDomainProject domainProject = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			INumericalEngine mainEngine = domainDataSet.NumericalEngine(domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());

			if ( mainEngine.ResultDataConnection.HasResults(scenarioID) )
			{
				double[] timeSteps = mainEngine.ResultDataConnection.TimeStepsInSeconds(scenarioID);
				if ( timeSteps.Length == 1 )
				{
					return ChartType.Bar;
				}
			}
			return ChartType.Line;
		}

		/// <summary>
		/// Subclasses override this to release resources; Dispose() always passes true.
		/// </summary>
		protected virtual void Dispose(bool disposing) { }

		#endregion Protected Methods
    }
}
