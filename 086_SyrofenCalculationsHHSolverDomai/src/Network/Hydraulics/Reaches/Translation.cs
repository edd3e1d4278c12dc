/*
 * Reach that stores a single Translate value. Its constructor tags it with data type FRMCHNTRANS
 * and reach kind Translation, and it does no computing itself.
 */
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Network.Hydraulics.Reaches
{
    public class Translation : ReachBase, INetworkReachTranslation
    {
        #region Constructors 

        public Translation(int ownerId, int id)
			:base(DataType.FRMCHNTRANS, ownerId, id, ReachTypeEnum.Translation)
		{
		}

		#endregion //Constructors

		#region Properties

		public double Translate { get; set; }

		#endregion //Properties
	}     
}
