/*
 * Supplies a fixed count for a named subelement row of the project inventory. It reuses the
 * read-only base field but returns the count passed at construction instead of querying a manager.
 */
using System;
using Syrofen.Domain;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Windows.Forms.Reporting.EditorModel
{
	/// Name:ProjectInventorySubelementFieldDefinition
	/// 
	/// 
	/// Description: 
	///		Provides the field definition for the subelement fields. 
	///		
	/// 
	///	Collaborates with: 
	///		ProjectInventoryFieldDefinitionBase
	///		
	public class ProjectInventorySubelementFieldDefinition : ProjectInventoryFieldDefinitionBase
	{

		public ProjectInventorySubelementFieldDefinition(IDomainDataSet domainDataSet, int elementTypeID, string subelementName, string subelementLabel, int subCount) :base(domainDataSet, elementTypeID)
		{
			m_stringSubelementName=subelementName;
			m_stringSubelementLabel=subelementLabel;
			m_intSubelementCount = subCount;
		}
		
		/// <summary>
		/// Returns the stored count for every position. Because this override never touches
		/// ModelingElementManager, value reads never reach the throwing factory below.
		/// </summary>
		public override object GetValueAt(int aiPosition)
		{
			return m_intSubelementCount;
		}
		
		#region Specializations 
		public override string Name
		{
			get{return m_stringSubelementName;}
		}
		
		public override string Label
		{
			get{return m_stringSubelementLabel;}
		}

		protected override IModelingElementManager GetModelingElementManager()
		{
			// This type has no manager of its own, so any base path that reaches
			// ModelingElementManager throws NotSupportedException.
			throw new System.NotSupportedException("Not supported for this type.");
		}
		#endregion

		#region Member Variables
		private string m_stringSubelementName;
		private string m_stringSubelementLabel;
		private int m_intSubelementCount;
		#endregion
	}
}
