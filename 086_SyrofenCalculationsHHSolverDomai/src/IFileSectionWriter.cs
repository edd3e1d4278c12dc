/*
 * Output section that collects output elements, looks them up by UID, and writes itself to a
 * BinaryWriter under a version.
 */
using System;

using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IFileSectionWriter : IFileSection
	{
		void AddOutput(IHHOutputElement output);

		IHHOutputElement GetOutput(object uid);

		void Write(System.IO.BinaryWriter writer);

		int Version
		{
			get;
		}
	}
}
