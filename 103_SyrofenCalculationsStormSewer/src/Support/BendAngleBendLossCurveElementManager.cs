/*
 * Keeps bend angle and loss coefficient pairs in an untyped ArrayList behind the IListManager
 * members. Add returns the list index of the new element, and Delete removes by that same
 * position, so each delete shifts the indexes of all later elements down by one.
 */
#region Namespaces

using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

#endregion

namespace Syrofen.Calculations.StormSewer.Support
{
    public class BendAngleBendLossCurveElementManager : IListManager
    {
        IList m_listBendAngleBendLoss;

        public BendAngleBendLossCurveElementManager()
        {
            m_listBendAngleBendLoss = new ArrayList();
        }

        public int Add()
        {
            return Elements.Add(new BendAngleBendLossCurveElement());
        }

        public int Add(double bendAngle, double bendLossCoefficient)
        {
            return Elements.Add(new BendAngleBendLossCurveElement(bendAngle, bendLossCoefficient));
        }

        public void Delete(int id)
        {
            Elements.RemoveAt(id);
        }

        /// <summary>
        /// No field metadata exists for these elements, so any caller that asks for it gets a
        /// NotSupportedException.
        /// </summary>
        public FieldCollection SupportedFields()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the stored list itself, so items added through it bypass the typed Add
        /// overloads.
        /// </summary>
        public IList Elements
        {
            get
            {
                return m_listBendAngleBendLoss;
            }
        }

        public int Count
        {
            get
            {
                return Elements.Count;
            }
        }
    }
}
