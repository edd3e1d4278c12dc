using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
	/// <summary>
	/// This is like a clipboard or like an electronic algorithm for copying data
	/// from one field to another.  The unit will be specified by the mapping field
	/// so that the source is always from the source field whatever that measures
	/// in and the destination will always measure in whatever units the
	/// cross-sectional data class prefers.
	/// </summary>
	public abstract class FieldMap
	{
		private int _SourceElementType;
		private int _ElementType;
		private IField _sourceField;
		private IEditField _Field;
		private IDictionary _sourceData;
		private string _sourceFieldLabel;
		private string _FieldLabel;
		
		public FieldMap(string sourceLabel, string fieldLabel, int sourceElementType,
						int elementType)
		{
			_ElementType = elementType;
			_SourceElementType = sourceElementType;
			_sourceFieldLabel = sourceLabel;
			_FieldLabel = fieldLabel;
		}

		protected abstract IField GetSourceField(IDomainDataSet dataSet);

		protected abstract IEditField GetField(IDomainDataSet dataSet);

		public virtual void RunPreUpdate(IDomainDataSet dataSet)
		{
			_sourceField = GetSourceField(dataSet);
			InitializeSourceData(dataSet);
		}

		public virtual void RunPostUpdate(IDomainDataSet dataSet)
		{
			_Field = GetField(dataSet);
			// Writes go to every element of the destination type; an ID with no source value is
			// written with null, since the dictionary returns null for a missing key.
			HmIDCollection elementIDs = dataSet.SupportElementManager(_ElementType).ElementIDs();
			SetData(elementIDs);
		}

        public virtual void RunPostUpdate(IDomainDataSet dataSet, int id)
        {
            _Field = GetField(dataSet);
            SetData(id);
        }

        protected virtual void InitializeSourceData(IDomainDataSet dataSet)
        {
            // SourceField is set in RunPreUpdate, so this fails if called before it.
            SetSourceData(SourceField.GetValues());
        }

        protected void SetSourceData(IDictionary sourceVals)
        {
            _sourceData = sourceVals;
        }

		protected void SetData(HmIDCollection ids)
		{
			foreach (int currId in ids)
			{
				SetData(currId);
			}
		}

		protected virtual void SetData(int id)
		{
			// A missing source entry gives null, which is then written to the field.
			SetValue(id, _sourceData[id]);
		}

		protected virtual void SetValue(int id, object val)
		{
			_Field.SetValue(id, val);
		}

		protected IField SourceField
		{
			get { return _sourceField; }
			set { _sourceField = value; }
		}

		protected IEditField Field
		{
			get { return _Field; }
			set { _Field = value; }
		}

		protected IDictionary SourceData
		{
			get { return _sourceData; }
		}
		
		protected string SourceFieldLabel
		{
			get { return _sourceFieldLabel; }
		}

		protected string FieldLabel
		{
			get { return _FieldLabel; }
		}

		protected int ElementType
		{
			get { return _ElementType; }
		}

		protected int SourceElementType
		{
			get { return _SourceElementType; }
		}
	}

	/// <summary>
	/// This is a crossFieldMap subclass that lets the client create ModelingElement
	/// fields specfiying a particular ModelingElementType.  This lets the client
	/// use the field maps with common fields like Coordinate, Profile, etc.
	/// If another type of non ModelingElementType is required another subclass
	/// of this class should be created and the ModelingElementField method that
	/// is overriden should return an appropriate IField type.
	///<see cref="FieldMap"alt="FieldMap Class">
	/// </summary>
	public class ModelingElementFieldMap : FieldMap
	{
		private ModelingElementType _modelElementType;

		public ModelingElementFieldMap(string sourceLabel, string label, 
			int sourceElementType, int elementType, ModelingElementType modelElementType)
			: base(sourceLabel, label, sourceElementType, elementType)
		{
			_modelElementType = modelElementType;
		}

		/// <summary>
		/// Gets the source field for the given source label.
		/// </summary>
		/// <param name="dataSet"></param>
		/// <returns></returns>
		protected override IField GetSourceField(IDomainDataSet dataSet)
		{
			return dataSet.FieldManager.ModelingElementField(SourceFieldLabel, _modelElementType,
			                                                 SourceElementType);
		}


		/// <summary>
		/// Gets the field for the given Dataset and Fieldmap.
		/// </summary>
		/// <param name="dataSet">The dataset.</param>
		/// <returns>The destination field.</returns>
		protected override IEditField GetField(IDomainDataSet dataSet)
		{
			// The destination field is looked up with the destination label.
			return (IEditField)dataSet.FieldManager.ModelingElementField(FieldLabel,
			                                                             _modelElementType, ElementType);
		}
	}
}
