using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.DataExchange{
	public abstract class CrossElementCollectionDataTransformationBase : DataTransformationBase {
			#region Fields
		/// <summary>
		/// Caps how many alternatives are kept in the FIFO cache.
		/// </summary>
		private const int MAXCACHEDALTERNATIVECOUNT=10;
		private IDictionary m_crossElementFieldListManagerDic;
		private IDictionary m_fieldsDic;
		private IDictionary m_transfDic;							//we are having more than one track at target.
		private Queue       m_alternativesCached;
		private bool		m_displayUnitsAssigned=false;

		#endregion

		/// <summary>
		/// The per-alternative list managers, fields and transforms are kept in hashtables and
		/// reused across calls.
		/// </summary>
		public CrossElementCollectionDataTransformationBase ( IField field, IDictionary fieldAttributes, DataExchangeBase importer )
			: base( field, fieldAttributes, importer ) {
			//Remember all alternatives
			this.m_crossElementFieldListManagerDic=new Hashtable();
			this.m_fieldsDic=new Hashtable();
			this.m_transfDic=new Hashtable();
			this.m_alternativesCached=new Queue();
		}

		/// <summary>
		/// sourceValue is an IList of rows, each an object[] whose columns follow the "fields"
		/// list. The rows are added to the element's part of the cross-element collection in the
		/// target alternative that the field is set to, and the field's value for the element is
		/// returned.
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue) {
			IList rows=(IList)sourceValue;
			IAlternativeField alternativeField=(IAlternativeField)m_field;
			int alternativeID=alternativeField.ActiveAlternativeID;

			ICrossElementFieldListManager listManager=(ICrossElementFieldListManager)m_crossElementFieldListManagerDic[alternativeID];
			IField[] fields=(IField[])m_fieldsDic[alternativeID];
			if (listManager==null){
				// The oldest alternative's list manager is let go once more than
				// MAXCACHEDALTERNATIVECOUNT are held.
				if (m_alternativesCached.Count>=MAXCACHEDALTERNATIVECOUNT){
					object oldest=m_alternativesCached.Dequeue();
					m_crossElementFieldListManagerDic.Remove(oldest);
					m_fieldsDic.Remove(oldest);
				}
				listManager=m_importer.DomainDataSet.DomainElementManager(alternativeField.DomainElementType.Id).CrossElementFieldListManager(
					m_field.Name, alternativeField.AlternativeType.Name, alternativeID, new SortContextCollection(), new FilterContextCollection());
				m_crossElementFieldListManagerDic[alternativeID]=listManager;
				m_alternativesCached.Enqueue(alternativeID);
				fields=null;
			}

			IList fieldList=(IList)m_fieldAttributes["fields"];
			if (fields==null){
				fields=new IField[fieldList.Count];
				for (int n=0; n<fieldList.Count; n++){
					object fieldIDorName=((Pair)fieldList[n]).First;
					fields[n]=listManager.Field((fieldIDorName as string) ?? ((IField)fieldIDorName).Name);
				}
				m_fieldsDic[alternativeID]=fields;
			}

			listManager.ActiveElementID=context.ElementID;
			CollectionDataTransformationContext cellContext=new CollectionDataTransformationContext(context.OldElementID,context.ElementID,-1);
			for (int m=0; rows!=null && m<rows.Count; m++){
				object[] data=(object[])rows[m];
				int index=listManager.Add();
				cellContext.Index=index;
				for (int n=0; n<fields.Length; n++){
					IDictionary columnAttributes=(IDictionary)((Pair)fieldList[n]).Second;
					IDataTransformation transf=(IDataTransformation)m_transfDic[n];
					if (transf==null){
						transf=m_importer.GetDataTransformation(fields[n],columnAttributes);
						m_transfDic[n]=transf;
					}
					if (!columnAttributes.Contains("readonly")){
						((IEditField)fields[n]).SetValue(index,transf.TransformValue(cellContext,n<data.Length ? data[n] : null));
					}
				}
			}
			return m_field.GetValue(context.ElementID);
		}
	}

}
