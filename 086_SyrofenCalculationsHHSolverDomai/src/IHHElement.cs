/*
 * Base solver element: disposable, with an editable label, a form type, an owner ID and an ID.
 */
using System;
using Syrofen.Domain;


namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IHHElement : Syrofen.Support.Support.IEditLabeled, IDisposable
	{
		DataType FormType
		{
			get;
		}

		int OwnerID
		{
			get;
		}

		int ID
		{
			get;
		}


	}
}
