/*
 * Holds a message string for a user control model; the message is set at construction and can be
 * read or replaced through Message.
 */
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;

namespace Syrofen.StormSewer.Application
	{
	public class TextboxMessageUserControlModel : SyrofenUserControlModel
		{
		#region Constructors (2) 

		/// <summary>
		/// Starts with an empty message.
		/// </summary>
		public TextboxMessageUserControlModel(string name, IApplicationModel applicationModel)
			: this(name, string.Empty, applicationModel)
			{
			}

		public TextboxMessageUserControlModel(string name, string message, IApplicationModel applicationModel)
			: base(name, applicationModel)
			{
			m_Message = message;
			}

		#endregion Constructors 

		#region Properties (1) 

		public string Message
			{
			get
				{
                return (m_Message);
				}
			set
				{
                m_Message = value;
				}
			}

		#endregion Properties 

		#region Fields (1) 

		/// <summary>
		/// Set by the constructor and by Message; it is null if a caller passes null.
		/// </summary>
		private string m_Message;

		#endregion Fields 
		} //lend class
	} //lend namespace
