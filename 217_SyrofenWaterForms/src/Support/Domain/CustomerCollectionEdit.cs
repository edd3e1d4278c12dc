/*
 * Holds one customer's id and a dictionary of object pairs keyed by field, which starts empty and
 * is filled by whoever holds this object.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Domain
{
    public class CustomerCollectionEdit
    {
        public CustomerCollectionEdit(int customerID)
        {
            CustomerID = customerID;
            FieldValues = new Dictionary<IField, KeyValuePair<object, object>>();
        }

        public int CustomerID { get; private set; }
        public IDictionary<IField, KeyValuePair<object, object>> FieldValues { get; private set; }        
    }
}
