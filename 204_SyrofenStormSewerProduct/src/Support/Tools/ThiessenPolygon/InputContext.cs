using System;

using Syrofen.Domain;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Tools
{
	/// <summary>
	/// What the Thiessen polygon wizard works on (its caller is OpenThiessenPolygonAction):
	/// the owner window, the load builder's data tools, the node managers whose elements get a
	/// polygon, the drawing's selection and the coordinate display unit.
	/// </summary>
	public class InputContext
	{
		public InputContext(IntPtr ownerWindowHandle, IDataTools dataTools, IDomainElementManager[] nodeManagers,
			ElementIdentifier[] selectedElements, LengthUnit lengthUnit)
		{
			OwnerWindowHandle = ownerWindowHandle;
			DataTools = dataTools;
			NodeManagers = nodeManagers;
			SelectedElements = selectedElements;
			LengthUnit = lengthUnit;
		}

		public IntPtr OwnerWindowHandle { get; private set; }
		public IDataTools DataTools { get; private set; }
		public IDomainElementManager[] NodeManagers { get; private set; }
		public ElementIdentifier[] SelectedElements { get; private set; }
		public LengthUnit LengthUnit { get; private set; }
	}
}
