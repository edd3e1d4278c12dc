/*
 * Schema update step that, after the update, sets the Tc compute type to true for catchments whose
 * runoff method is one of the three SCS variants, separately in every hydrologic alternative. For
 * each alternative, both fields are pointed at it, a SQL filter on the runoff method field selects
 * the matching catchment IDs, and the flag is written for each of them. Nothing happens before the
 * update.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Domain.DataObjects;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.SUDA
{
    public class SUDATcInputFixer : SchemaUpdaterBase
    {
        public SUDATcInputFixer(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(new SchemaVersion(8, 11, 4, 34), dataSetType, progressIndicator)
        {
        }

        public override void RunPreUpdate(IDomainDataSet dataSet)
		{
		}

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            UpdateTcComputeType(dataSet);
        }

        protected void UpdateTcComputeType(IDomainDataSet domainDataSet)
        {
            IDomainElementManager catchmentManager = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);

            // Field and alternative manager are looked up by name here, not by numeric type id as
            // in the catchment map.
            IField runoffMethod = domainDataSet.FieldManager.AlternativeField("RunoffMethodType", "Hydrologic", "Catchment");
            IEditField computeTypeField = domainDataSet.FieldManager.AlternativeField("TcComputeType", "Hydrologic", "Catchment") as IEditField;

            ModelingElementCollection hydAlts = domainDataSet.AlternativeManager("Hydrologic").Elements();

            for (int i = 0; i < hydAlts.Count; i++)
            {
                // Both fields must be switched to this alternative before filtering and writing,
                // so that the selection and the writes apply to this alternative only.
                IAlternative hydAlt = hydAlts[i] as IAlternative;

                ((IAlternativeField)runoffMethod).ActiveAlternativeID = hydAlt.Id;
                ((IAlternativeField)computeTypeField).ActiveAlternativeID = hydAlt.Id;

                FilterContextCollection filterCollection = new FilterContextCollection();
                // The filter compares the field name with each enum's integer value, giving three
                // OR-ed clauses of the form "<field name> = <value>".
                filterCollection.AdditionalFilterSQL = runoffMethod.Name + " = " + ((int)RunoffMethodType.SCSNVelocity).ToString() + " OR " +
                                                       runoffMethod.Name + " = " + ((int)RunoffMethodType.SCSTParams).ToString() + " OR " +
                                                       runoffMethod.Name + " = " + ((int)RunoffMethodType.SCSVelocity).ToString();
                // Registers the field under the same name the SQL uses, so the filter text can be
                // tied to that field.
                filterCollection.AdditionalFilterStringToFieldsMap.Add(runoffMethod.Name, runoffMethod);

                // The using block disposes the ID collection after each alternative; if the result
                // is not an HmIDCollection, the as cast gives null, which the check below skips.
                using (HmIDCollection scsCatchmentIDs = catchmentManager.SelectElementIDs(new SortContextCollection(), filterCollection) as HmIDCollection)
                {
                    if (scsCatchmentIDs != null && scsCatchmentIDs.Count > 0)
                    {
                        // Catchments with other runoff methods are not selected and keep their
                        // current compute type.
                        for (int x = 0; x < scsCatchmentIDs.Count; x++)
                        {
                            ((IEditDomainElementField)computeTypeField).SetValue(scsCatchmentIDs[x], true, 0);
                        }
                    }
                }
            }
        }
    }
}
