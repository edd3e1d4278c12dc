/*
 * Filters pipe statistics elements against shear-stress and velocity thresholds chosen by a
 * criterion parameter, runs an upstream or downstream trace through the application's query
 * wrapper, and reads a node's active-topology flag. The self-cleansing filter first builds a list
 * of field and threshold pairs. It then keeps each statistics element whose values pass every
 * pair. The trace helper turns a query that reports a message into a warning dialog and an empty
 * result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Domain
{
	//---------------------------------------------------------------------------
	/// <summary> PredefinedQueries </summary>
	//---------------------------------------------------------------------------
    public partial class PredefinedQueries : IPredefinedQueries
	{
		#region Predefined Queries

		/// <summary>
		/// The criterion is read from queryParameters[0], the shear-stress threshold from [1] and
		/// the velocity threshold from [2]. An index is read only when the criterion selects it. If
		/// the criterion matches neither branch, filterPairs stays empty and every statistics
		/// element ID is returned.
		/// </summary>
		private HmIDCollection FindSelfCleansingPipes(IDomainDataSet domainDataSet, IQueryParameter[] queryParameters)
		{
			IDomainElementManager domainElementManager = domainDataSet.DomainElementManager((int)ExtendedElementType.IdahoPipeStats);

            IList<KeyValuePair<IField, double>> filterPairs = new List<KeyValuePair<IField, double>>(2);

			if(
				((SelfCleansingPipesCriterion)queryParameters[0].Value == SelfCleansingPipesCriterion.ShearAndVelocity) ||
				((SelfCleansingPipesCriterion)queryParameters[0].Value == SelfCleansingPipesCriterion.ShearStress))
			{
				// Maximum shear stress comes from the IdahoPipeStatistics result field, so the
				// comparison uses computed results rather than input data.
				IField maxShearStressField = domainElementManager.ResultField("IdahoPipeStatistics_MaxShearStress", "IdahoPipeStatistics");
				double maxShearStressValue = (double)queryParameters[1].Value;
                filterPairs.Add(new KeyValuePair<IField, double>(maxShearStressField, maxShearStressValue));
            }

			if(
				((SelfCleansingPipesCriterion)queryParameters[0].Value == SelfCleansingPipesCriterion.ShearAndVelocity) ||
				((SelfCleansingPipesCriterion)queryParameters[0].Value == SelfCleansingPipesCriterion.Velocity))
			{
				IField maxVelocityField = domainElementManager.ResultField("IdahoPipeStatistics_MaxVelocity", "IdahoPipeStatistics");
				double maxVelocityValue = (double)queryParameters[2].Value;
                filterPairs.Add(new KeyValuePair<IField, double>(maxVelocityField, maxVelocityValue));
			}

			HmIDCollection allIdahoPipeStatsIDs = domainElementManager.ElementIDs();
			HmIDCollection ids = new HmIDCollection(allIdahoPipeStatsIDs.Count);

            foreach(int id in allIdahoPipeStatsIDs)
			{
				bool matched = true;

                foreach (KeyValuePair<IField, double> fieldIdValuePair in filterPairs)
				{
                    // The comparison is strictly greater than. With ShearAndVelocity, thresholds
                    // 2.0 and 0.6, a pipe with shear 2.5 and velocity 0.6 is rejected because 0.6
                    // is not above 0.6.
                    if (!((double)fieldIdValuePair.Key.GetValue(id) > fieldIdValuePair.Value))
					{
						matched = false;
						break;
					}
				}
				
				if(matched)
				{
					ids.Add(id);
				}
			}

            return ids;
		}

        /// <summary>
        /// The element ID is wrapped as the single int parameter. The query is run through the
        /// application model's predefined query wrapper rather than this instance.
        /// </summary>
        private HmIDCollection GetTraceUpstreamDownstreamIDs(IDomainProject project, DrawingQueryType drawingQueryType, int elementId)
        {
            IMappingApplicationModel applicationModel = (IMappingApplicationModel)(project.ProjectManager.ApplicationModel);
            IQueryParameter parameter = new QueryParameter(String.Empty, String.Empty, typeof(int), null, String.Empty, String.Empty, elementId);
            IQueryParameter[] parameters = new IQueryParameter[] { parameter };
            IPredefinedQueries predefinedQueries = applicationModel.FactoryModel.PredefinedQueryWrapper;
            string queryResults = null;

            HmIDCollection selection = predefinedQueries.ExecuteQuery(drawingQueryType, project, parameters, null, null, out queryResults);

            // Any message text from the query counts as failure. The user sees the message with
            // the RunValidation prompt appended, and callers get an empty collection instead of a
            // partial selection.
            if (!String.IsNullOrEmpty(queryResults))
            {
                MessageBoxLibrary.ShowWarning(applicationModel.UserInterface.OwnerWindow as IWin32Window, queryResults + " " + TextManager.Current["RunValidation"],
                                              applicationModel.Description.Label);

                return new HmIDCollection();
            }

            return selection;
        }
        #endregion

        /// <summary>
        /// The field is found through the manager for the node's own element type. The stored value
        /// is unboxed straight to bool.
        /// </summary>
        public bool CheckIfNodeIsActive(IDomainDataSet dataSet, int nodeId)
        {
            IField field = dataSet.DomainElementManager(dataSet.DomainElementTypeID(nodeId)).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            return (bool)field.GetValue(nodeId);
        }
	}
}
