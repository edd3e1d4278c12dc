/*
 * Keeps an ordered list of time-of-concentration methods and sums their segment times into a
 * composite time with a lower bound. Write stores every method's type tag first and then each
 * method's own data. Read rebuilds the list through the AddTcMethod factory, lets each method read
 * its data, and then swaps it for a TcMethodResult snapshot. The typed Add helpers all go through
 * the same factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration
{
	public class TimeOfConcentrationCollection : List<ITcMethod>, ITimeOfConcentrationCollection
	{
		#region constructors

		public TimeOfConcentrationCollection()
			: base()
		{
		}

		#endregion

		// Binary serialization does not support inheritance -- Serialize manually.
		#region Write/Read
		public void Write(BinaryWriter writer, long location)
		{
			writer.Write(base.Count);
			for (int i = 0; i < base.Count; i++)
			{
				// All type tags come before any method data, so Read can create every object
				// before reading its fields.
				writer.Write((int)base[i].TcMethod);
			}

			for (int i = 0; i < base.Count; i++)
			{
				// The concrete methods shown here ignore the location argument, so -1 carries no
				// meaning for them.
				base[i].Write(writer, -1);
			}

			writer.Write(CompositeTc);
		}

		public void Read(BinaryReader reader, long location)
		{
			// Read appends to the list yet addresses items from index 0, so it expects an empty
			// collection.
			int numberOfItems = reader.ReadInt32();
			for (int i = 0; i < numberOfItems; i++)
			{
				TcMethodTypeEnum temp = (TcMethodTypeEnum)reader.ReadInt32();
				AddTcMethod(temp);
			}

			for (int i = 0; i < numberOfItems; i++)
			{
				base[i].Read(reader, reader.BaseStream.Position);
				ITcMethodResult result = new TcMethodResult(base[i].TcMethod);
				base[i].Read(result);
				// Each created method is replaced by a result object carrying its stored inputs
				// and segment results, so after Read the list no longer holds the method classes
				// the factory built.
				base[i] = result;
			}

			CompositeTc = reader.ReadDouble();
		}

		#endregion
		/// <summary>
		/// Each method is computed before its TcSegment is read, and segments add in list order.
		/// Example: segments 0.1 and 0.05 with minimum 0.25 give 0.25. An empty list gives the
		/// minimum whenever it is above 0.
		/// </summary>
		public void Compute(double minimum)
		{
			CompositeTc = 0;
			foreach (ITcMethod method in this)
			{
				method.Compute();
				CompositeTc += method.TcSegment;
			}

			if (CompositeTc < minimum)
				CompositeTc = minimum;
		}

		public IList<IUserNotification> Validate(int elementTypeId, int id, int scenarioId)
		{
			List<IUserNotification> notifications = new List<IUserNotification>();

			//There needs to be at least one TC method in the collection
			if (Count == 0)
			{
				// The empty-list error is raised with element type 3; elementTypeId is only passed
				// to the per-method checks.
				notifications.Add(new CalculationUserNotification(3, NotificationLevel.Error,
					HHSolverValidationMessages.TableNoItems.ToString(),
					StormwaterConstants.SourceFileForValidation, id, string.Empty, scenarioId,
					new object[] { 1, TextManager.Current[SharedLabels.TcDataList].ToLowerInvariant() }, new Unit[] { Unit.None, Unit.None }, new string[2]));
			}
			else
			{
				//Validate existing tc methods
				for (int i = 0; i < Count; i++)
					notifications.AddRange(base[i].Validate(elementTypeId, id, scenarioId));
			}

			return notifications;
		}

		/// <summary>
		/// Any type without its own case, UserDefined included, becomes a UserDefinedTcMethod. The
		/// new method is appended to the list before it is returned.
		/// </summary>
		public ITcMethod AddTcMethod(TcMethodTypeEnum tcMethodType)
		{
			ITcMethod tcMethod = null;
			switch (tcMethodType)
			{
				case TcMethodTypeEnum.Bransby:
					{
						tcMethod = new BransbyWilliamsTcMethod();
						break;
					}
				case TcMethodTypeEnum.Carter:
					{
						tcMethod = new CarterTcMethod();
						break;
					}
				case TcMethodTypeEnum.Eagleson:
					{
						tcMethod = new EaglesonTcMethod();
						break;
					}
				case TcMethodTypeEnum.EspeyWinslow:
					{
						tcMethod = new EspeyWinslowTcMethod();
						break;
					}
				case TcMethodTypeEnum.FAA:
					{
						tcMethod = new FAATcMethod();
						break;
					}
				case TcMethodTypeEnum.Friends:
					{
						tcMethod = new FriendsTcMethod();
						break;
					}
				case TcMethodTypeEnum.KerbyHathaway:
					{
						tcMethod = new KerbyHathawayTcMethod();
						break;
					}
				case TcMethodTypeEnum.Kinematic:
					{
						tcMethod = new KinematicTcMethod();
						break;
					}
				case TcMethodTypeEnum.KirpichPA:
					{
						tcMethod = new KirpichPATcMethod();
						break;
					}
				case TcMethodTypeEnum.KirpichTN:
					{
						tcMethod = new KirpichTNTcMethod();
						break;
					}
				case TcMethodTypeEnum.LengthVelocity:
					{
						tcMethod = new LengthAndVelocityTcMethod();
						break;
					}
				case TcMethodTypeEnum.SCSLag:
					{
						tcMethod = new SCSLagTcMethod();
						break;
					}
				case TcMethodTypeEnum.TR55ChannelFlow:
					{
						tcMethod = new TR55ChannelFlowTcMethod();
						break;
					}
				case TcMethodTypeEnum.TR55ShallowConc:
					{
						tcMethod = new TR55ShallowConcTcMethod();
						break;
					}
				case TcMethodTypeEnum.TR55SheetFlow:
					{
						tcMethod = new TR55SheetFlowTcMethod();
						break;
					}
				case TcMethodTypeEnum.Wallingford:
					{
						tcMethod = new WallingfordTcMethod();
						break;
					}
				case TcMethodTypeEnum.Hec22ShallowConc:
					{
						tcMethod = new Hec22ShallowConcTcMethod();
						break;
					}
				case TcMethodTypeEnum.Hec22Sheet:
					{
						tcMethod = new Hec22SheetTcMethod();
						break;
					}
				case TcMethodTypeEnum.Hec22ChannelFlow:
					{
						tcMethod = new Hec22ChannelFlowTcMethod();
						break;
					}
				default:
					{
						tcMethod = new UserDefinedTcMethod();
						break;
					}
			}

			if (tcMethod != null)
				Add(tcMethod);

			return tcMethod;
		}

		/// <summary>
		/// Each helper adds through AddTcMethod and casts with 'as', so it returns null if the
		/// created object lacks the interface while the object still stays in the list.
		/// </summary>
		public IBransbyWilliamsTcMethod AddBransbyWilliams()
		{
			return AddTcMethod(TcMethodTypeEnum.Bransby) as IBransbyWilliamsTcMethod;
		}

		public ICarterTcMethod AddCarter()
		{
			return AddTcMethod(TcMethodTypeEnum.Carter) as ICarterTcMethod;
		}

		public IEaglesonTcMethod AddEagleson()
		{
			return AddTcMethod(TcMethodTypeEnum.Eagleson) as IEaglesonTcMethod;
		}

		public IEspeyWinslowTcMethod AddEspeyWinslow()
		{
			return AddTcMethod(TcMethodTypeEnum.EspeyWinslow) as IEspeyWinslowTcMethod;
		}

		public IFAATcMethod AddFAA()
		{
			return AddTcMethod(TcMethodTypeEnum.FAA) as IFAATcMethod;
		}

		public IFriendsTcMethod AddFriends()
		{
			return AddTcMethod(TcMethodTypeEnum.Friends) as IFriendsTcMethod;
		}

		public IHec22ShallowConcTcMethod AddHec22ShallowConcTcMethod()
		{
			return AddTcMethod(TcMethodTypeEnum.Hec22ShallowConc) as IHec22ShallowConcTcMethod;
		}

		public ITR55ChannelFlowTcMethod AddHec22ChannelFlowTcMethod()
		{
			return AddTcMethod(TcMethodTypeEnum.Hec22ChannelFlow) as ITR55ChannelFlowTcMethod;
		}

		public IHec22SheetTcMethod AddHec22SheetTcMethod()
		{
			return AddTcMethod(TcMethodTypeEnum.Hec22Sheet) as IHec22SheetTcMethod;
		}

		public IKerbyHathawayTcMethod AddKerbyHathaway()
		{
			return AddTcMethod(TcMethodTypeEnum.KerbyHathaway) as IKerbyHathawayTcMethod;
		}

		public IKinematicTcMethod AddKinematicWave()
		{
			return AddTcMethod(TcMethodTypeEnum.Kinematic) as IKinematicTcMethod;
		}

		public IKirpichTcMethod AddKirpichPA()
		{
			return AddTcMethod(TcMethodTypeEnum.KirpichPA) as IKirpichTcMethod;
		}

		public IKirpichTcMethod AddKirpichTN()
		{
			return AddTcMethod(TcMethodTypeEnum.KirpichTN) as IKirpichTcMethod;
		}

		public ILengthAndVelocityTcMethod AddLengthVelocity()
		{
			return AddTcMethod(TcMethodTypeEnum.LengthVelocity) as ILengthAndVelocityTcMethod;
		}

		public ISCSLagTcMethod AddSCSLag()
		{
			return AddTcMethod(TcMethodTypeEnum.SCSLag) as ISCSLagTcMethod;
		}

		public ITR55ChannelFlowTcMethod AddTR55ChannelFlow()
		{
			return AddTcMethod(TcMethodTypeEnum.TR55ChannelFlow) as ITR55ChannelFlowTcMethod;
		}

		public ITR55ShallowConcTcMethod AddTR55ShallowConc()
		{
			return AddTcMethod(TcMethodTypeEnum.TR55ShallowConc) as ITR55ShallowConcTcMethod;
		}

		public ITR55SheetFlowTcMethod AddTR55SheetFlow()
		{
			return AddTcMethod(TcMethodTypeEnum.TR55SheetFlow) as ITR55SheetFlowTcMethod;
		}

		public IUserDefinedTcMethod AddUserDefined()
		{
			return AddTcMethod(TcMethodTypeEnum.UserDefined) as IUserDefinedTcMethod;
		}

		public IWallingfordTcMethod AddWallingford()
		{
			return AddTcMethod(TcMethodTypeEnum.Wallingford) as IWallingfordTcMethod;
		}

		#region ICloneable

		/// <summary>
		/// Each method is cloned through its own Clone; CompositeTc is not copied, so the clone
		/// reports 0 until Compute runs.
		/// </summary>
		public ITimeOfConcentrationCollection Clone()
		{
			ITimeOfConcentrationCollection clone = new TimeOfConcentrationCollection();
			for (int i = 0; i < Count; i++)
			{
				clone.Add(base[i].Clone());
			}

			return clone;
		}

		#endregion

		#region ITimeOfConcentrationCollection Members


		/// <summary>
		/// Set only by Compute and Read.
		/// </summary>
		public double CompositeTc { get; private set; }


		#endregion
	}
}
