/*
 * A list of TR55 subareas whose five-argument Add builds a Tr55Subarea and appends it through the
 * list's own Add.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Worksheets
{
	public class Tr55SubareaCollection : List<ITr55Subarea>, ITr55SubareaCollection
	{
		#region Constructor

		public Tr55SubareaCollection() {}

		#endregion

		#region Methods

		public void Add(string descr, double area, double cn, double tc, double tt)
		{
			this.Add(new Tr55Subarea(descr, area, cn, tc, tt));
		}

		#endregion
	}
}
