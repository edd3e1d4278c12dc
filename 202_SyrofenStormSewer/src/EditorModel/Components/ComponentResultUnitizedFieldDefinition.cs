/*
 * Reads a single, non-time-varying result value for one element from the "PondPackNumericalEngine"
 * result connection and turns it into display text. The element ID and the optional parent ID come
 * from delegates given at construction, so every read uses whatever those delegates return at that
 * moment. The parent ID, or the caller's ID when there is no parent, is the key used to open the
 * connection and check it for results.
 */
using System;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.StormSewer.EditorModel.Components 
{
	public class ComponentResultUnitizedFieldDefinition : UnitizedResultNonTimeVariantFieldDefinitionBase
	{
		ElementIdDelegate m_elementIdDelegate;
		ElementIdDelegate m_parentIDDelegate;

		public ComponentResultUnitizedFieldDefinition(IElementEditorModel editorModel, IResultNonTimeVariantField resultField, 
			IScenarioManager scenarioManager, NumericFormatter nf, ElementIdDelegate elementIdDelegate, ElementIdDelegate parentIDDelegate) :
			base(editorModel, resultField, scenarioManager, nf) 
		{
			m_elementIdDelegate = elementIdDelegate;
			m_parentIDDelegate = parentIDDelegate;
		}
		/// <summary>
		/// Gets the field value.
		/// </summary>
		/// <param name="aid"></param>
		/// <returns></returns>
		protected override object GetFieldValue(int aid) {
			int elementID = ElementID;
			int parentElementID = ParentID;
			
			// If element has no parent, parentElementID will be -1.  Just pass the element ID in that case.
			if (parentElementID == -1)
			{
				// Example: with no parent delegate, ParentID is -1, so a call with aid 42 opens
				// and queries results under key 42, while the element ID still comes from its
				// delegate.
				parentElementID = aid;
			}
			
			IResultDataConnection dataConnection = ScenarioManager.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection;
			
			// If there's already been an engine run and we forgot to close..
			dataConnection.Close(parentElementID);
			
			// The connection is closed before this check, so the key is reopened here instead of
			// reusing an open connection.
			if(!dataConnection.IsActive(parentElementID)) {
				dataConnection.Open(parentElementID);
			}
			
			
			if(!dataConnection.HasResults(parentElementID)) {
				return this.DefaultNullValue();
			}

			try {
				// Get value
				object result = ResultNonTimeVariantField.GetValue(elementID, parentElementID);
				
				object localizedResult;
				
				// Null means No Available Value
				if ((result is double) && (!double.IsNaN((double) result))) {
						localizedResult = NumericConversionHandler.ViewStringFromStorageDouble((double) result);
				} else {
					localizedResult = TextManager.Current["notAvailable_short", ""]; 
				}
				return localizedResult;
			}
			catch(Exception ex) {
				// Any failure while reading or converting is traced and shown as the not-available
				// text instead of being thrown to the caller.
				TraceLibrary.WriteLine(HmTraceLevel.Release, this,"GetFieldValue",ex.ToString());
				return DefaultNullValue();			}
		}

		protected override object DefaultNullValue() {
			return TextManager.Current["notAvailable_short"];
		}

		int ElementID
		{
			get { return m_elementIdDelegate(); }
		}

		int ParentID
		{
			// A missing parent delegate is reported as -1, which GetFieldValue replaces with its
			// own argument.
			get { return m_parentIDDelegate == null ? -1 : m_parentIDDelegate(); }
		}
	}
}
