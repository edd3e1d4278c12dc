using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange{
	public partial class GenericReferencedIDDataTransformation{
		/// <summary>
		/// A referenced source ID becomes the ID its element was given in the target. A null
		/// reference, or one to an element that was not brought over, gives the default value.
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue) {
			if (sourceValue==null || sourceValue==DBNull.Value){
				return m_defaultValue;
			}
			int assignedID=m_importer.GetAssignedIDForSourceID(Convert.ToInt32(sourceValue));
			return assignedID==0 ? m_defaultValue : assignedID;
		}
	}

	public partial class GenericEnumeratedDataTransformation{
		/// <summary>
		/// A source value becomes the target value of the enum member it is listed under, or of the
		/// "*" member; a value that no member lists passes unchanged.
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue) {
			if (m_enumMembersDic==null || sourceValue==null || sourceValue==DBNull.Value){
				return sourceValue;
			}
			IDictionary memberAttributes=(IDictionary)m_enumMembersDic[sourceValue];
			if (memberAttributes==null && !(sourceValue is string) && !(sourceValue is bool)){
				memberAttributes=(IDictionary)m_enumMembersDic[Convert.ToInt32(sourceValue)];
			}
			if (memberAttributes==null){
				memberAttributes=(IDictionary)m_enumMembersDic["*"];
			}
			return memberAttributes==null ? sourceValue : memberAttributes["targetvalue"];
		}
	}
}
