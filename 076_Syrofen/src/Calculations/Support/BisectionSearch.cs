namespace Syrofen.Calculations.Support
{
	/// <summary>
	/// Finds the two neighbouring indexes of an ascending array that bracket a value.
	/// </summary>
	public class BisectionSearch
	{
		/// <summary>
		/// Exact match gives index1 == index2. A value outside the range stays clamped to the end
		/// pair, so for {1,2,3}, a goal of 5 gives 1 and 2. With one element both indexes are 0. An
		/// empty array throws.
		/// </summary>
		public static void GetIndexes(double[] sortedArray, double goalValue, out int index1, out int index2 )
		{
			//Initalize indices to 0 and n-1 and set variable to false
			index1  = 0;
			index2  = sortedArray.Length-1;
			bool bncheck = false;
			//Enter the while loop while index2-index1>1 and while bncheck is false
			while (!bncheck)
			{
				double value1 = sortedArray[index1];
				double value2 = sortedArray[index2];
				//calculate new index (n1+n2)/2 and get new value
				int newIndex = (index2+index1) / 2;
				double newValue = sortedArray[newIndex];
				//if goal value is less move the upper index (index2) down to the middle
				if ( goalValue < newValue ) 
				{
					index2 = newIndex;
				}
				//if goal value is more move the lower index (index1) up to the middle
				else if (goalValue > newValue)
				{
					index1 = newIndex;
				}
				//if goal value is equal to the value at the middle make indices equal and set bncheck to true
				else if (goalValue == newValue)
				{
					index1 = newIndex;
					index2 = newIndex;
				}				
				//Stop when upper and lower indices are only one apart, or if they are equal
				if (index2 - index1 <= 1) bncheck = true;
				//Stop when goal value is NaN
				if ( double.IsNaN(goalValue) ) bncheck = true;
			}
		}
	}
}
