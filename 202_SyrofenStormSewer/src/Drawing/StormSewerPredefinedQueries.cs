/*
 * Turns a drawing query type into a set of element ids. ExecuteQuery handles each pump query by
 * filtering the standard pumps on their pump definition's type through GetPumpsOfType. It runs the
 * property-connection query against a scratch data set picked by license platform. Every other
 * query type is passed to the base class. Only the base path can set errorMessage to something
 * other than empty.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.StormSewer.Drawing;
using Syrofen.Mapping;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Drawing
{
    public class StormSewerPredefinedQueries : PredefinedQueries
    {
        public StormSewerPredefinedQueries()
        {

        }

        public override HmIDCollection ExecuteQuery(DrawingQueryType queryType, IDomainProject project,
            int scenarioId, Syrofen.Framework.Support.IQueryParameter[] queryParameters, IMessageHandler messageHandler, IProgressIndicator progressIndicator, out string errorMessage)
        {
            // Handled cases leave the out parameter empty, and the default branch passes it on for
            // the base class to assign.
            errorMessage = string.Empty;

            switch (queryType)
            {
                case DrawingQueryType.Pumps_ConstantSpeed:
                    return GetPumpsOfType(project, PumpDefinitionTypeEnum.ConstantSpeed);
                case DrawingQueryType.Pumps_VariableSpeed:
                    return GetPumpsOfType(project, PumpDefinitionTypeEnum.VariableSpeed);
                case DrawingQueryType.Pumps_StandardPump:
                    return GetPumpsOfType(project, PumpDefinitionTypeEnum.StandardType);
                case DrawingQueryType.Pumps_FixedSpeed:
                   return GetPumpsOfType(project, PumpDefinitionTypeEnum.FixedSpeed);
                case DrawingQueryType.Pumps_OnOffSpeed:
                    return GetPumpsOfType(project, PumpDefinitionTypeEnum.OnOffSpeedControlPump);
                case DrawingQueryType.Pumps_TableData:
                    return GetPumpsOfType(project, PumpDefinitionTypeEnum.TableData);
                case DrawingQueryType.Pumps_UserCurveFunction:
                    return GetPumpsOfType(project, PumpDefinitionTypeEnum.UserCurveFunction);
                case DrawingQueryType.Pumps_VFD:
                    return GetPumpsOfType(project, PumpDefinitionTypeEnum.VFDSpeedControlPump);
                case DrawingQueryType.Pumps_Undefined:
                    return GetPumpsOfType(project, PumpDefinitionTypeEnum.Undefined);
                case DrawingQueryType.PropertyConnectionsNotConnectedToClosestLink:
                    // The connection check uses a platform-specific data set, chosen by whether
                    // the license platform type is ArcGIS (what the data set and query take); both the data set and the query are
                    // disposed after the run.
                    bool isConnect = project.ProjectManager.ApplicationModel.Description.LicensePlatformType ==
                                Syrofen.LicensingFacade.LicensePlatformType.ArcGIS;
                    // The scratch data set is disposed after the query's own using block, so the
                    // query is done with it before it is released.
                    using (IDataSet d = Syrofen.LoadBuilder.Library.PlatformSupportLibrary.NewDataSet(isConnect))
                    {
                       using (PropertyConnectionsNotConnectedToClosestLinkQuery q = new PropertyConnectionsNotConnectedToClosestLinkQuery(project.DomainDataSet, d, isConnect))
                          return q.Execute(messageHandler, progressIndicator);
                    }
                default:
                    // Any query type without a case here, including new enum members, is answered
                    // by the base implementation.
                    return base.ExecuteQuery(queryType, project, scenarioId, queryParameters, messageHandler, progressIndicator, out errorMessage);
            }
        }

        /// <summary>
        /// Reads each standard pump's pump-definition id from the Physical field, then reads that
        /// definition's type from the support element, and keeps the pump when the type matches.
        /// For example, pump 12 points to definition 40, definition 40 has type VariableSpeed, so
        /// 12 is kept only for the VariableSpeed query.
        /// </summary>
        protected HmIDCollection GetPumpsOfType(IDomainProject project, PumpDefinitionTypeEnum pumpDefinitionType)
        {
            IDomainElementManager sm = project.DomainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager);
            ISupportElementManager pm = project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);

            IField f1 = sm.DomainElementField("Physical_PumpDefinitionID", "Physical");
            IField f2 = pm.SupportElementField("PumpDefinitionType");

            HmIDCollection ids = sm.ElementIDs();
            // Sized to the full pump count, because at most every pump can match.
            HmIDCollection results = new HmIDCollection(ids.Count);

            foreach (int id in ids)
            {
                object o = f1.GetValue(id);
                // A pump with no definition id is skipped, so it is never returned, not even for
                // the Undefined query.
                if (o != null)
                {

                    // The unboxing cast assumes the definition-type field returns a boxed int and
                    // throws if it returns null or another type.
                    int pumpDefinitionTypeInteger = (int)f2.GetValue((int)o);
                    if ((int)pumpDefinitionType == pumpDefinitionTypeInteger)
                    {
                        results.Add(id);
                    }
                }
            }

            ids = null;

            return results;
        }

    }

}
