/*
 * Base for maps that copy a source subarea collection into the catchment SubareaCollection field
 * during a schema update, one hydrologic alternative and catchment at a time. Once
 * SetPostSchemaUpdateDataSet has bound the hydrologic fields of the post-update data set, each
 * SetCollection call points those fields at the collection's active alternative and finds the
 * catchment's total area. It then copies only non-empty collections that the subclass's
 * MeetsCondition accepts. While copying, each subarea area is turned into a percent of that total,
 * and afterwards the area definition type is set to Advanced or Basic according to
 * IsCurrentlyComplex.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.SUDA
{
	public abstract class SubareaCollectionMapBase : DynamicAlternatorCollectionFieldMap
	{
		private const int HydrologicAlternativeType = 7;

		/// <summary>
		/// Total area of the catchment being copied, set by FindArea; ProcessValue divides by it
		/// for every subarea row.
		/// </summary>
		private double _CurrentArea;

        private IDomainDataSet _PostSchemaUpdateDataSet;

        private IAlternativeField _RunoffMethodField;
        private IAlternativeField _AreaDefTypeField;
        private IAlternativeField _UseScaledAreaField;
        private IField _ScaledAreaField;
        private IAlternativeField _UserDefinedAreaField;
        private IAlternativeField _SubareaCollectionField;

        /// <summary>
        /// Source collection size recorded on every SetCollection call, including empty ones.
        /// </summary>
        private int _SubAreaCount;

        public SubareaCollectionMapBase(string sourceCollection) : base(sourceCollection, "SubareaCollection")
        {
            // The abstract call runs the subclass override before the subclass constructor body,
            // so that override can rely only on state set by field initializers.
            InitializeFieldMaps();
		}

        protected abstract void InitializeFieldMaps();

        /// <summary>
        /// Must be called before SetCollection; until then every field bound here is null.
        /// </summary>
        public void SetPostSchemaUpdateDataSet(IDomainDataSet dataSet)
        {
            _PostSchemaUpdateDataSet = dataSet;

            InitializePostDevelopedFields();

            // The scaled area field is bound to the catchment element field and read in square
            // feet through its working unit.
            _ScaledAreaField = _PostSchemaUpdateDataSet.FieldManager.DomainElementField("HMIGeometryScaledArea", (int)ModelingElementType.DomainElement, (int)DomainElementType.CatchmentElementManager);
            ((IUnitizedField)_ScaledAreaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;
        }

        protected virtual void InitializePostDevelopedFields()
        {
            _RunoffMethodField = GetAlternativeField("RunoffMethodType");
            _AreaDefTypeField = GetAlternativeField("AreaDefinitionType");
            _UseScaledAreaField = GetAlternativeField("Hydrologic_UseScaledArea");
            _UserDefinedAreaField = GetAlternativeField("Hydrologic_Area");
            _SubareaCollectionField = GetAlternativeField("SubareaCollection");
        }

        /// <summary>
        /// Virtual so subclasses can switch more fields as well; the subarea collection field is
        /// not switched here.
        /// </summary>
        protected virtual void SetHydAltID(int hydID)
        {
            _RunoffMethodField.ActiveAlternativeID = hydID;
            _AreaDefTypeField.ActiveAlternativeID = hydID;
            _UserDefinedAreaField.ActiveAlternativeID = hydID;
            _UseScaledAreaField.ActiveAlternativeID = hydID;
        }

        /// <summary>
        /// Looks up a catchment field of the hydrologic alternative type on the post-update data
        /// set; the as cast gives null when the field is not an IAlternativeField.
        /// </summary>
        protected IAlternativeField GetAlternativeField(string fieldName)
        {
            return _PostSchemaUpdateDataSet.FieldManager.AlternativeField(fieldName, HydrologicAlternativeType, (int)DomainElementType.CatchmentElementManager) as IAlternativeField;
        }

        public override void SetCollection(ICollectionFieldListManager fromCollection, IField collectionField, int toElementID)
        {
            // The target collection field's active alternative decides which alternative every
            // hydrologic field reads and writes for this element.
            SetHydAltID(((IAlternativeField)collectionField).ActiveAlternativeID);

            // The area is found before the copy because ProcessValue needs it for each row.
            FindArea(toElementID);

            _SubAreaCount = fromCollection.Count;
            // Empty collections and catchments the subclass rejects are left untouched, including
            // their area definition type.
            if (_SubAreaCount > 0 && MeetsCondition(toElementID))
            {
                base.SetCollection(fromCollection, collectionField, toElementID);
                if (IsCurrentlyComplex(toElementID))
                {
                    ((IEditField)_AreaDefTypeField).SetValue(toElementID, (int)AreaDefinitionTypeEnum.Advanced);
                }
                else
                {
                    ((IEditField)_AreaDefTypeField).SetValue(toElementID, (int)AreaDefinitionTypeEnum.Basic);
                }
            }
        }

        /// <summary>
        /// Only the area column triggers work: it writes the percent column for the same row and
        /// leaves val unchanged. Example: an area of 2.5 with a total of 10.0 gives 25. A total of
        /// zero or less writes 0.0 instead of dividing.
        /// </summary>
        protected override void ProcessValue(int index, string field, ICollectionFieldListManager toCollection, ref object val)
        {
            if (field == "SubareaCollection_Area")
            {
                IEditField perCol = toCollection.Field("SubareaCollection_PercentOfTotalArea") as IEditField;

                if (_CurrentArea > 0)
                {
                    perCol.SetValue(index, ((double)val / _CurrentArea) * 100);
                }
                else
                {
                    perCol.SetValue(index, 0.0);
                }
            }
        }

        protected abstract bool MeetsCondition(int elementID);
        protected abstract bool IsCurrentlyComplex(int elementID);

        /// <summary>
        /// Uses the scaled geometry area when the catchment's use-scaled flag is true, otherwise
        /// the user-entered hydrologic area; the casts require stored bool and double values.
        /// </summary>
        private void FindArea(int elementID)
        {
            if ((bool)_UseScaledAreaField.GetValue(elementID))
            {
                _CurrentArea = (double)_ScaledAreaField.GetValue(elementID);
            }
            else
            {
                _CurrentArea = (double)_UserDefinedAreaField.GetValue(elementID);
            }
        }

        /// <summary>
        /// These read-only properties give subclasses the bound fields and the per-call area and
        /// subarea count.
        /// </summary>
        protected IAlternativeField RunoffMethodField
		{
			get
			{
				return _RunoffMethodField;
			}
		}
		protected IAlternativeField AreaDefField
		{
			get
			{
				return _AreaDefTypeField;
			}
		}
		protected IAlternativeField UseScaledAreaField
		{
			get
			{
				return _UseScaledAreaField;
			}
		}
		protected IField ScaledAreaField
		{
			get
			{
				return _ScaledAreaField;
			}
		}
		protected IAlternativeField UserDefinedAreaField
		{
			get
			{
				return _UserDefinedAreaField;
			}
		}
		protected double CurrentArea
		{
			get
			{
				return _CurrentArea;
			}
		}
		protected int SubAreaCount
		{
			get
			{
				return _SubAreaCount;
			}
		}
	}
}
