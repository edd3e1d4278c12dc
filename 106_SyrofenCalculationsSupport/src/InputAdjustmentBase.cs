/*
 * Holds one numeric adjustment, an operation code and a value, together with the set of element
 * ids it applies to. The scope is built lazily on first access to SelectionSetIds. A selection set
 * id of 0 gathers every element id of each domain element type the subclass lists; any other id
 * gathers only that selection set's ids for those types. The ids are kept as Hashtable keys, so
 * IsElementWithinAdjustmentScope is a key lookup. AdjustValue applies the operation to a base
 * value supplied by the caller.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Support
{
	#region InputAdjustmentBase class

	/// <summary>
	/// Fundamental representation of an input adjustment.
	/// </summary>
	public abstract class InputAdjustmentBase
	{
		#region Protected members

		protected INumericalEngineInput m_numericalEngineInput;
		protected int m_selectionSetId = 0;
		protected int m_adjustmentOperation = 0;
		protected double m_adjustmentValue = 0.0;
		protected Hashtable m_selectionSetIds;

		#endregion Protected members

		#region Constructors

		public InputAdjustmentBase(INumericalEngineInput numericalEngineInput, int selectionSetId, int adjustmentOperation, double adjustmentValue)
		{
			m_numericalEngineInput           = numericalEngineInput;
			m_selectionSetId                 = selectionSetId;
			m_adjustmentOperation            = adjustmentOperation;
			m_adjustmentValue                = adjustmentValue;
		}

		#endregion Constructors

		#region Abstract members

		protected abstract DomainElementType[] DomainElementTypes
		{
			get;
		}

		#endregion Abstract members

		#region Public methods

		public bool IsElementWithinAdjustmentScope(int elementId)
		{
			return this.SelectionSetIds.Contains(elementId);
		}

		/// <summary>
		/// Operation codes are 0 add, 1 subtract, 2 multiply, 3 divide and 4 replace; any other
		/// code returns baseValue unchanged. Example: operation 1 with value 2.5 turns 10 into 7.5.
		/// </summary>
		public double AdjustValue(double baseValue)
		{
			switch (m_adjustmentOperation)
			{
				// Add scale.
				case 0:
					return m_adjustmentValue + baseValue;
				// Subtract scale.
				case 1:
					return baseValue - m_adjustmentValue;
				// Multiply scale.
				case 2:
					return m_adjustmentValue * baseValue;
				// Divide scale.
				case 3:
					return baseValue / m_adjustmentValue;
				// Replace.
				case 4:
					return m_adjustmentValue;
			}

			return baseValue;
		}

		#endregion Public methods

		#region Public properties

		public int SelectionSetId
		{
			get { return m_selectionSetId; }
		}

		public int AdjustmentOperation
		{
			get { return m_adjustmentOperation; }
		}

		public double AdjustmentValue
		{
			get { return m_adjustmentValue; }
		}

		#endregion Public properties

		#region Protected properties

		protected Hashtable SelectionSetIds
		{
			get
			{
				// The table is built once and cached, so later changes to the engine input or the
				// selection set are not seen by this instance.
				if (m_selectionSetIds == null)
				{
					HmIDCollection allPotentialIds = new HmIDCollection();

					if (m_selectionSetId == 0)
					{
						for (int q = 0; q < this.DomainElementTypes.Length; ++q)
						{
							allPotentialIds.AddRange(m_numericalEngineInput.GetElementIDs(ModelingElementType.DomainElement, (int)this.DomainElementTypes[q]));
						}
					}
					else
					{
						for (int q = 0; q < this.DomainElementTypes.Length; ++q)
						{
							allPotentialIds.AddRange(m_numericalEngineInput.GetSelectionSetIDs(m_selectionSetId, (int)this.DomainElementTypes[q]));
						}
					}

					// The following loop is critical for AddRange on hashtable to work.  Do NOT convert this to AddRange.
					m_selectionSetIds = new Hashtable(allPotentialIds.Count);
					for (int q = 0; q < allPotentialIds.Count; ++q)
					{
						// Hashtable.Add throws if an id is already a key, so each id may appear
						// only once in allPotentialIds.
						m_selectionSetIds.Add(allPotentialIds[q], null);
					}
				}

				return m_selectionSetIds;
			}
		}

		#endregion Protected properties
	}

	#endregion InputAdjustmentBase class
}
