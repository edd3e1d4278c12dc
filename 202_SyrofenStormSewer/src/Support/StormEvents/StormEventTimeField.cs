/*
 * A time field whose values sit in the inherited Values dictionary, keyed by index and read or
 * written directly. SetValues with an int count generates evenly stepped times from Start and
 * Step. When Start is positive, a zero entry is added in front.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.StormEvents
{
    public class StormEventTimeField : TimeField
    {
        #region Constructors

        public StormEventTimeField() : base()
        {
        }

        #endregion

        #region IField methods

        public override object GetValue(int elementID)
        {
            return this.Values[elementID];
        }

        public override double GetDoubleValue(int id)
        {
            // The stored value must be a boxed double for this cast.
            return (double)this.Values[id];
        }

        public override void SetValue(int elementID, object value)
        {
            this.Values[elementID] = value;
        }

        public override IDictionary GetValues()
        {
            return this.Values;
        }

        public override void SetValues(SetValuesOperation operation, object val)
        {
            // Values that are not an int are ignored entirely.
            if (val is int)
            {
                int intVal = (int)val;

                // A pending Reset wipes the existing values. Reset is cleared at the end, so a
                // later call overwrites entries without clearing.
                if (this.Reset == true)
                {
                    this.Values.Clear();
                }
                this.AuthorizedCount = intVal;

                // For example, count 3, Start 5 and Step 10 give AuthorizedCount 4 and the values
                // {0:0, 1:5, 2:15, 3:25}. Start 0 with the same step gives {0:0, 1:10, 2:20} and a
                // count of 3.
                if ((this.Start > 0.0))
                {
                    this.AuthorizedCount += 1;
                    this.SetValue(0, 0.0);
                }

                for (int index = 0; index < intVal; index++)
                {
                    if ((this.Start > 0.0))
                    {
                        this.SetValue((index + 1), ((this.Step * index) + this.Start));
                    }
                    else
                    {
                        this.SetValue(index, ((this.Step * index) + this.Start));
                    }
                }

                this.Reset = false;
            }
        }
        #endregion
    }
}
