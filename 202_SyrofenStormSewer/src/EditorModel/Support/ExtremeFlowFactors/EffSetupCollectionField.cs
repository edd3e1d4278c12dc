using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Forms.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Support.ExtremeFlowFactors
{
    /// <summary>
    /// The EffSetupCollectionField serves a similar purpose to the NestedCollectionDomainField (or SoilsDomainField), except it acts upon ExtremeFlowFactorSetup
    /// objects instead of Soils.  However, the function of this field is fundamentally different from the NestedCollectionDomainField; rather then create a "derivative copy"
    /// of an object lazily (only when an attempt at an edit was made), this field creates new tables as soon as the table is accessed via GetValue() (as long as the table has not already been fixed during this session).  
    /// 
    /// Creating a new table has two steps.  The first step is to accurately populate the table with all appropriate unit load ids.
    /// However, this operation cannot be done without user intervention (at the present), as in order to determine which row should be taken when duplicates are found, the user must be invovled.  Thus, the second step is to make sure that appropriate duplicate handling occurs
    /// when GetValue() is called.  
    /// 
    /// </summary>
    public class EffSetupCollectionField : IEditField
    {
        /// <summary>
        /// Ids whose setup table has already been repaired in the lifetime of this field; repair
        /// and duplicate prompts run at most once per id.
        /// </summary>
        private System.Collections.Generic.HashSet<int> _ItemsWhichHaveBeenUpdated =    new System.Collections.Generic.HashSet<int>();
        /// <summary>
        /// Id of the element being repaired, kept so HandleDupes can pass it to the duplicate form
        /// during FixUpCollection.
        /// </summary>
        private int _CurrentID;
        private IEditField _SourceField;
        private IModelingElementManager _UnitLoadManager;
        public EffSetupCollectionField(IEditField sourceField, IModelingElementManager unitLoadMannager)
        {
            _SourceField = sourceField;
            _UnitLoadManager = unitLoadMannager;
        }        
        public string Category
        {
            get
            {
                return _SourceField.Category;
            }
            set
            {
                _SourceField.Category = value;
            }
        }
        public object DefaultValue
        {
            get { return _SourceField.DefaultValue; }
        }
        public Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get { return FieldDataType.AnyType; }
        }
        public int Id
        {
            get { return _SourceField.Id; }
        }
        public string Label
        {
            get
            {
                return _SourceField.Label;
            }
            set
            {
                _SourceField.Label = value;
            }
        }
        public string Name
        {
            get { return _SourceField.Name; }
        }
        public string Notes
        {
            get
            {
                return _SourceField.Notes;
            }
            set
            {
                _SourceField.Notes = value;
            }
        }
        public object GetValue(int id)
        {            
          // Ids already handled bypass the repair and return the stored table directly.
          if (_ItemsWhichHaveBeenUpdated.Contains(id))
          {
              return _SourceField.GetValue(id);
          }

            _CurrentID = id;
            // The source value for this id is expected to be an ICollectionFieldListManager; any
            // other type makes this cast throw.
            ICollectionFieldListManager cflm = (ICollectionFieldListManager)_SourceField.GetValue(id);
            ExtremeFlowFactorSetupFixerUpper flip = new ExtremeFlowFactorSetupFixerUpper(HandleDupes);
            // Repair is checked against every unit load id currently known to the unit load
            // manager, and may show a modal dialog through HandleDupes.
            flip.FixUpCollection(cflm, GetUnitLoadIDs());
           
            // The repaired table is written back through the source field before the id is
            // flagged, so a failure during repair leaves the id unflagged and retried on the next
            // read.
            SetValue(id, cflm);
            
            _ItemsWhichHaveBeenUpdated.Add(id); //flag as processed, so it isn't updated every time the field is accessed.

            return cflm;
        }

        private System.Collections.Generic.IList<ExtremeFlowFactorSetupFixerUpper.ExtremeFlowSetupRow>  HandleDupes(System.Collections.Generic.IList<IGrouping<int?, ExtremeFlowFactorSetupFixerUpper.ExtremeFlowSetupRow>> rowGroups)
        {
            // One row is kept per duplicate group, in the order the groups arrive.
            List<ExtremeFlowFactorSetupFixerUpper.ExtremeFlowSetupRow> rows = new List<ExtremeFlowFactorSetupFixerUpper.ExtremeFlowSetupRow>();

            foreach (IGrouping<int?, ExtremeFlowFactorSetupFixerUpper.ExtremeFlowSetupRow> g in rowGroups)
            {
                ExtremeFlowFactorSetupDuplicateHandlerForm ef = new ExtremeFlowFactorSetupDuplicateHandlerForm(_CurrentID, g, _UnitLoadManager.DomainDataSet);
                // The dialog is modal, so each duplicate group blocks until the user picks a row
                // for it.
                ef.ShowDialog();
                rows.Add(ef.GetSelectedRow());
                // Dispose is skipped if GetSelectedRow throws, since no try/finally surrounds it.
                ef.Dispose();
            }

            return rows;
        }

        private int[] GetUnitLoadIDs()
        {
            return _UnitLoadManager.ElementIDs().ToArray();
        }        
        public System.Collections.IDictionary GetValues()
        {
            // Bulk reads and writes are not supported; values are read and set one id at a time.
            throw new System.NotSupportedException();
        }
        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            throw new System.NotSupportedException();
        }
        public void SetValue(int id, object value)
        {
            _SourceField.SetValue(id, value);          
        }
        public void SetValues(SetValuesOperation operation, object value)
        {
            throw new System.NotSupportedException();
        }
    }
}
