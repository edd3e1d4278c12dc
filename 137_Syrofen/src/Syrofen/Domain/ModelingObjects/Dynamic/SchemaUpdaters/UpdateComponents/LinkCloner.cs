/*
 * Creates a copy of a link element with new end nodes and geometry, and carries per-alternative
 * field values over from the original. The constructor resolves the element manager and the
 * standard fields, then calls the virtual InitializeAlternativeFields, where subclasses register
 * copy maps or fixed-value setters grouped by alternative type. CloneLink adds the new element and
 * writes its label, end nodes and geometry, then walks each registered alternative type and each
 * alternative of that type. The old and new IDs live in fields shared by these steps, so
 * CopyAlternativeData only works once they are set, either by CloneLink or by the OldID and
 * CurrentID setters.
 */
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
	public abstract class LinkCloner
	{
		/// <summary>
		/// Source link of the clone in progress; CloneLink sets it and every alternative copy step
		/// reads it.
		/// </summary>
		int _oldID;
		int _currentID;

		IDomainElementManager _LinkManager;

		IEditField _LabelField;
		IEditField _GeomtryField;
		IEditField _StopIDField;
		IEditField _StartIDField;

		protected class AlternativeFieldMaps
		{
			private IDomainDataSet _DataSet;
			/// <summary>
			/// Maps are grouped by alternative type. A list is created the first time a type is
			/// used, so only types with at least one registration appear as keys.
			/// </summary>
			private Dictionary<AlternativeType, List<AlternativeFieldMap>> _AltFieldsMap = new Dictionary<AlternativeType, List<AlternativeFieldMap>>();

			public AlternativeFieldMaps(IDomainDataSet dataSet)
			{
				_DataSet = dataSet;
			}

			public void AddField(AlternativeType altType, DomainElementType domType, string fieldName)
			{
				IEditField alternativeField = (IEditField)_DataSet.FieldManager.AlternativeField(fieldName, (int)altType, (int)domType, 0);
				GetListForAlternativeType(altType).Add(new AlternativeFieldMap(alternativeField));
			}

			public void AddSetter(AlternativeType altType, DomainElementType domType, string fieldName, object val)
			{
				IEditField alternativeField = (IEditField)_DataSet.FieldManager.AlternativeField(fieldName, (int)altType, (int)domType, 0);
				GetListForAlternativeType(altType).Add(new AlternativeFieldSetter(alternativeField, val));
			}

			/// <summary>
			/// Applies every map registered for the type, in registration order, to one alternative
			/// ID.
			/// </summary>
			public void CopyDataForAlternative(int alternativeID, AlternativeType altType, int oldID, int newID)
			{
				List<AlternativeFieldMap> lst = GetListForAlternativeType(altType);
				foreach (AlternativeFieldMap fmap in lst)
				{
					fmap.SetValue(oldID, newID, alternativeID);
				}
			}

			public List<Syrofen.Domain.AlternativeType> GetSupportedAlternativeTypes()
			{
				return new List<AlternativeType>(_AltFieldsMap.Keys);
			}

			private List<AlternativeFieldMap> GetListForAlternativeType(Syrofen.Domain.AlternativeType altType)
			{
				if (_AltFieldsMap.ContainsKey(altType))
				{
					return _AltFieldsMap[altType];
				}
				else
				{
					List<AlternativeFieldMap> lst = new List<AlternativeFieldMap>();
					_AltFieldsMap.Add(altType, lst);
					return lst;
				}
			}
		}

		AlternativeFieldMaps _FieldMaps;

		public class AlternativeFieldMap
		{
			private IEditField _field;

			public AlternativeFieldMap(IEditField field)
			{
				_field = field;
			}

			/// <summary>
			/// Sets the field's active alternative first, so both the read from oldID and the write
			/// to newID address that alternative's values.
			/// </summary>
			public virtual void SetValue(int oldID, int newID, int alternativeID)
			{
				SetFieldAlternativeID(alternativeID);
				_field.SetValue(newID, _field.GetValue(oldID));
			}

			protected void SetFieldAlternativeID(int altID)
			{
				((IAlternativeField)_field).ActiveAlternativeID = altID;
			}

			protected IEditField Field
			{
				get { return _field; }
			}
		}

		public class AlternativeFieldSetter : AlternativeFieldMap
		{
			protected object _Val;

			public AlternativeFieldSetter(IEditField field, object val)
				: base(field)
			{
				_Val = val;
			}

			/// <summary>
			/// Ignores oldID and writes the stored constant, so the clone gets this value whatever
			/// the source holds.
			/// </summary>
			public override void SetValue(int oldID, int newID, int alternativeID)
			{
				SetFieldAlternativeID(alternativeID);
				Field.SetValue(newID, _Val);
			}
		}

		DomainElementType _domType;

		IDomainDataSet _dataSet;

		public LinkCloner(IDomainDataSet dataSet, DomainElementType domType)
		{
			_dataSet = dataSet;
			_domType = domType;
			_FieldMaps = new AlternativeFieldMaps(dataSet);

			_LinkManager = _dataSet.DomainElementManager((int)_domType);

			// InitializeAlternativeFields runs inside this constructor, so an override executes
			// before any derived constructor body. It cannot rely on state that such a body
			// assigns.
			InitializeStandardFields();
			InitializeAlternativeFields();
		}

		

		private void InitializeStandardFields()
		{
			_StopIDField = (IEditField)_dataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", 2, (int)_domType);
			_StartIDField = (IEditField)_dataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", 2, (int)_domType);
			_GeomtryField = (IEditField)_dataSet.FieldManager.DomainElementField("HMIGeometry", 1, (int)_domType);
			_LabelField = (IEditField)_dataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, (int)_domType);
		}

		public int CloneLink(int linkID, string extender, int startID, int stopID, GeometryPoint[] geometry)
		{
			_oldID = linkID;

			// copy name and domain fields			
			string oldLabel = (string)_LabelField.GetValue(_oldID);
			// For example, label P-7 with extender A gives P-7.A.
			string newLabel = string.Format("{0}.{1}", oldLabel, extender);
			
			// create new link
			_currentID = _LinkManager.Add();

			// Update label
			_LabelField.SetValue(_currentID, newLabel);

			// update linkables
			_StartIDField.SetValue(_currentID, startID);
			_StopIDField.SetValue(_currentID, stopID);

			// Add in new geometry
			SetGeometryData(geometry);

			// copy all alternative data	
			CopyAlternativeData();

			return _currentID;
		}

		private void SetGeometryData(GeometryPoint[] geom)
		{
			_GeomtryField.SetValue(_currentID, geom);
		}

		protected virtual void InitializeAlternativeFields()
		{
			// By default a clone gets a user-defined length of 10.0 in each physical alternative
			// where the source is local. An override that does not call this method replaces both
			// setters.
			AddSetter("Physical_IsUserDefinedLength", AlternativeType.PhysicalAlternative, true);
			AddSetter("Physical_UserDefinedLength", AlternativeType.PhysicalAlternative, 10.0);
		}

		protected void AddField(string field, AlternativeType altType)
		{
			_FieldMaps.AddField(altType, _domType, field);
		}

		protected void AddSetter(string field, AlternativeType altType, object val)
		{
			_FieldMaps.AddSetter(altType, _domType, field, val);
		}

		protected void CopyAlternativeData()
		{
			List<AlternativeType> altTypes = _FieldMaps.GetSupportedAlternativeTypes();
			foreach (AlternativeType altType in altTypes)
			{
				CopyAlternativeData(altType);
			} 
		}

		private void CopyAlternativeData(AlternativeType altType)
		{
			IAlternativeManager altManager = _dataSet.AlternativeManager((int)altType);
			ModelingElementCollection alternatives = altManager.Elements();
			for (int j = 0; j < alternatives.Count; j++)
			{
				IAlternative alternative = (IAlternative)alternatives[j];
				IAlternativeRecord altRecord = alternative.AlternativeRecord((int)_domType);

				// Alternatives where the source link has no local record are skipped, so this code
				// gives the clone no local record or values there.
				if (altRecord.IsLocal(_oldID))
				{
					CopyAlternativeData(altType, alternative.Id, altRecord);
				}
			}
		}
		
		private void CopyAlternativeData(AlternativeType altType, int altID, IAlternativeRecord altRec)
		{
			// Makes the clone local before writing so the values land in this alternative.
			// MakeLocal is skipped if the clone is already local.
			if (!altRec.IsLocal(_currentID))
			{
				altRec.MakeLocal(_currentID);
			}

			_FieldMaps.CopyDataForAlternative(altID, altType, _oldID, _currentID);
		}

		protected int OldID
		{
			get { return _oldID; }
			set { _oldID = value; }
		}

		protected int CurrentID
		{
			get { return _currentID; }
			set { _currentID = value; }
		}
	}
}
