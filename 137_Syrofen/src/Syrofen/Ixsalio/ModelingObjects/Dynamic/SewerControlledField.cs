/*
 * Supplies the sewer-specific part of a ControlledField: the element type ids that controls can
 * act on, the number of type-id parameters the controlled-element queries take, and the loading of
 * the then and else element-id dictionaries for one control set.
 * InitializeControlledIDDictionaries fills a parameter dictionary, runs two named queries through
 * the pressure junction element manager, and stores each query's ElementID column in
 * ThenDictionary and ElseDictionary.
 */
namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Syrofen.Support.Support;
    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.ModelingObjects.Dynamic;
    using Syrofen.Domain.ModelingObjects.Water;

    public class SewerControlledField : ControlledField
    {
        #region Constructor

        public SewerControlledField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
        }

        #endregion

        #region Overrides

        protected override int[] GetControlledElementTypeIDs()
        {
            // Three ids, each later passed as a string query parameter; with six parameter slots,
            // slots 4 to 6 are filled with DBNull.
            return new int[] { 14, 68, 72 };
        }

        protected override int NumberOfTypeIDParamsInControlledQuery
        {
            get { return 6; }
        }

        protected override void InitializeControlledIDDictionaries(object id)
        {
            IFieldCollectionDataReader thenActionReader = null;
            IFieldCollectionDataReader elseActionReader = null;
            try
            {
                IDomainElementManager _manager = DomainDataSet.DomainElementManager((int)DomainElementType.PressureJunctionElementManager);
                FieldTypeCollection fieldCol = new FieldTypeCollection();
                fieldCol.Add(DomainDataSet.DomainDataSetType().ModelingElementType(ModelingElementType.DomainElement).ModelingElementFieldType("ElementID"));
                int[] typeIDs = GetControlledElementTypeIDs();
                IDictionary _dictionary = new Hashtable();
                _dictionary.Add("[@ControlSetID]", id);
                // Fills parameters 1 up to the smaller of the id count and 6: with the ids here,
                // "[@DomainElementTypeID1]" to "[@DomainElementTypeID3]" get "14", "68" and "72".
                for (int i = 0; i < Math.Min(typeIDs.Length, NumberOfTypeIDParamsInControlledQuery); i++)
                {
                    _dictionary.Add("[@DomainElementTypeID" + (i + 1) + "]", typeIDs[i].ToString());
                }
                // Starts after the last filled slot, so for three ids it adds slots 4, 5 and 6;
                // with six or more ids it adds nothing.
                for (int i = typeIDs.Length; i < NumberOfTypeIDParamsInControlledQuery; i++)//sometimes less queries speciffied after upgrade to new database structure.
                {
                    _dictionary.Add("[@DomainElementTypeID" + (i + 1) + "]", DBNull.Value);
                }
                // Both queries use the same field collection, holding only the domain-element
                // ElementID field type, and the same parameter dictionary.
                thenActionReader = _manager.GetDataReader("HMIIdahoControl_ThenActionElementIDsQueryDef", fieldCol, _dictionary);
                ThenDictionary = thenActionReader.GetValues("ElementID");

                elseActionReader = _manager.GetDataReader("HMIIdahoControl_ElseActionElementIDsQueryDef", fieldCol, _dictionary);
                ElseDictionary = elseActionReader.GetValues("ElementID");
            }
            catch (Exception exp)
            {
                // Rethrows as a plain Exception with the same message and the original as inner
                // exception; the readers are still closed in finally.
                throw new Exception(exp.Message, exp);
            }
            finally
            {
                // Either reader may still be null if the failure came before it was opened, hence
                // each check; the else reader is opened only after the then reader has been read.
                if (thenActionReader != null)
                {
                    thenActionReader.Close();
                    thenActionReader.Dispose();
                }

                if (elseActionReader != null)
                {
                    elseActionReader.Close();
                    elseActionReader.Dispose();
                }
            }
        }
        #endregion
    }
}
