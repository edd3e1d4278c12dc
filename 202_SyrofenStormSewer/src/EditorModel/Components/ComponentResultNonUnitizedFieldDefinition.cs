/*
 * Reads a non-time-variant result for one element from a numerical engine's result connection. The
 * element id and the parent id come from delegates given at construction. GetFieldValue uses the
 * row id when there is no parent delegate and makes sure results for that parent are open. It
 * returns the stored value, or a localized not-available text when there are no results or the
 * read throws.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Components
{
	/// <summary>
	/// Summary description for ComponentResultNonUnitizedFieldDefinition.
	/// </summary>
	public class ComponentResultNonUnitizedFieldDefinition : ResultNonTimeVariantFieldDefinitionBase
	{
		/// <summary>
		/// Invoked on every read with no null check, so it must be supplied at construction.
		/// </summary>
		private Syrofen.Support.Support.ElementIdDelegate m_elementIdDelegate;
		/// <summary>
		/// May be null; ParentID then yields -1, which GetFieldValue replaces with the row id it
		/// was given.
		/// </summary>
		private Syrofen.Support.Support.ElementIdDelegate m_parentIDDelegate;

		public ComponentResultNonUnitizedFieldDefinition(IElementEditorModel editorModel, IResultNonTimeVariantField resultField, IScenarioManager scenarioManager, ElementIdDelegate elementIdDelegate, ElementIdDelegate parentIDDelegate)
			: base(editorModel, resultField, scenarioManager)
		{
			m_elementIdDelegate = elementIdDelegate;
			m_parentIDDelegate = parentIDDelegate;
		}

		protected override object GetFieldValue(int aid)
		{
			int iElementID = ElementID;
			int iParentID = ParentID;

			if (iParentID == -1)
			{
				iParentID = aid;
			}
			IResultDataConnection irdc = ScenarioManager.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection;

			// The connection for this parent is closed first and reopened when inactive, and only
			// then is HasResults asked.
			irdc.Close(iParentID);
			if (!irdc.IsActive(iParentID))
			{
				irdc.Open(iParentID);
			}

			if (irdc.HasResults(iParentID))
			{
				try
				{
					object obj = ResultNonTimeVariantField.GetValue(iElementID, iParentID);
					return obj;
				}
				catch (Exception x)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetFieldValue", x.ToString());
					return DefaultNullValue();
				}
			}
			else
			{
				return DefaultNullValue();
			}
		}

		protected override object DefaultNullValue()
		{
			return TextManager.Current["notAvailable_short"];
		}

		private int ElementID
		{
			get
			{
				return m_elementIdDelegate();
			}
		}

		private int ParentID
		{
			get
			{
				if (m_parentIDDelegate != null)
				{
					return m_parentIDDelegate();
				}
				else
				{
					return -1;
				}
			}
		}
	}
}
