/*
 * Keeps the list of configured load build methods and runs them. Loading walks the "LoadBuild"
 * table. For each row it parses Method into the enum, sets that as the active method so the
 * subclass's NewElement builds the right type, adds the element and lets it initialize from the
 * row. Save asks each element to write its own rows. Run validates a method, builds and disposes
 * its engine, and wraps the engine run in feature tracking. It calls Done on the progress
 * indicator whether the run succeeds, fails validation or throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;

using Syrofen.Domain;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.LoadBuilder.Support;
using Syrofen.Framework.Application;

namespace Syrofen.LoadBuilder.Domain
{
    public abstract class LoadBuilderManagerBase : ElementListManagerBase, IDisconnectedElementManager
    {
        private InputDataContext context;
        private LoadBuilderMethods activeLoadBuilderMethodForNewRuns;
        private int m_product;
        /// <summary>
        /// Fields are keyed by name. InitializeSupportedFields adds only "Label".
        /// </summary>
        private IDictionary fields = new Hashtable();

        public LoadBuilderManagerBase(int capacity, int product)
            : base(capacity)
        {
            m_product = product;
        }

        /// <summary>
        /// Chains to the three-argument constructor with a null context.
        /// </summary>
        public LoadBuilderManagerBase(DataSet ds, int product) :
            this(ds, null, product)
        {
            m_product = product;
        }

        /// <summary>
        /// Starts with a capacity of 32. The context is set before Load runs, so elements
        /// initialized during loading can already reach it.
        /// </summary>
        public LoadBuilderManagerBase(DataSet ds, InputDataContext context, int product)
            : this(32, product)
        {
            m_product = product;
            this.context = context;
            this.Load(ds);
        }

        #region Properties

        public LoadBuilderMethods ActiveLoadBuilderMethodForNewRuns
        {
            get { return activeLoadBuilderMethodForNewRuns; }
            set { activeLoadBuilderMethodForNewRuns = value; }
        }

        public InputDataContext Context
        {
            get { return context; }
        }

        protected int Product
        {
            get { return m_product; }
        }

        public Type ElementType
        {
            get { return null; }
        }

        #endregion
        #region Override Methods

        protected override void InitializeSupportedFields()
        {
            fields.Add("Label", NewLabelAttributeModel());
        }

        protected virtual LoadBuildResult GetNewLoadBuildResult(LoadBuildMethodBase methodRun)
        {
            // Subclasses can override this. The default is a demand result in the method's
            // FlowResultUnit.
            return new LoadBuildDemandResult(methodRun.FlowResultUnit);
        }

        #endregion

        private IField NewLabelAttributeModel()
        {
            return new LoadBuildMethodFieldAccessor("Label", FieldDataType.Text, this);
        }

        private void Load(DataSet ds)
        {
            DataTable lbTable = ds.Tables["LoadBuild"];
            for (int i = 0; i < lbTable.Rows.Count; i++)
            {
                DataRow dr = lbTable.Rows[i];
                string typeName = dr["Method"] as string;
                // Enum.Parse is case-sensitive and throws ArgumentException for an unknown name.
                // After the loop the active method is left at the last row's value.
                this.ActiveLoadBuilderMethodForNewRuns = (LoadBuilderMethods)Enum.Parse(typeof(LoadBuilderMethods), typeName);
                int id = Add();
                ((LoadBuildMethodBase)this.Elements()[id]).Initialize(ds, dr);
            }
        }

        public IField LoadBuilderField(string name)
        {
            // The Hashtable returns null for a name that was never added.
            return (IField)fields[name];
        }

        public LoadBuildResult Run(int aintPosition, InputDataContext acontext,
            IMessageHandler ahandler, IProgressIndicator aprogressIndicator)
        {
            return Run((LoadBuildMethodBase)this.ElementAt(aintPosition), acontext, ahandler, aprogressIndicator);
        }
        
        public LoadBuildResult Run(LoadBuildMethodBase methodRun, InputDataContext context,
            IMessageHandler messageHandler, IProgressIndicator progressIndicator)
        {
            // The result is created before validation, so a method that fails validation returns
            // an empty result object rather than null.
            LoadBuildResult results = GetNewLoadBuildResult(methodRun);
            try
            {
                if (!methodRun.ValidateInput(messageHandler, progressIndicator, context))
                    return results;
                // The engine is disposed after it runs, even if Run throws.
                using (ILoadBuildEngineMethod engine = methodRun.NewInitializedLoadBuildEngine(context))
                {
                    engine.InitializeUserNotifications(messageHandler, progressIndicator);

                    IDictionary<string, string> settings = methodRun.GetLoadBuilderSettings();
                    context.ApplicationModel.LicensedFeatureSet.StartFeatureTracking(((IProjectApplicationModel)context.ApplicationModel).ProjectManager.CurrentProject, FeatureTrackingGUIDs.LoadBuilderRun, settings);
                    engine.Run(results);
                    context.ApplicationModel.LicensedFeatureSet.StopFeatureTracking(((IProjectApplicationModel)context.ApplicationModel).ProjectManager.CurrentProject, FeatureTrackingGUIDs.LoadBuilderRun);
                }
            }
            finally
            {
                // Reached after the early return on failed validation as well as after exceptions.
                progressIndicator.Done();
            }
            return results;
        }

        public void Save(DataSet ds)
        {
            // Each method appends its own rows, so saving twice into one DataSet writes each
            // method twice.
            foreach (LoadBuildMethodBase method in this.Elements())
            {
                method.Save(ds);
            }
        }

        public int Commit()
        {
            return 0;
        }

        public object Add(object[] aarrayArgs)
        {
            return null;
        }
    }
}
