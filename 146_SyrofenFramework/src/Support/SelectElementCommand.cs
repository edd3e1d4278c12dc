/*
 * Command that passes its stored reference field to the supplied delegate when executed. Both
 * Execute overloads ignore any argument and always pass Field.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Framework.Support
{
	/// <summary> Select an element </summary>
	/// <include file='Documentation\code_comments.xml' path='//class[@name="SelectElementCommand"]/overview/*'/>
	public class SelectElementCommand : SimpleCommand
	{
        #region ' Constructors '
        public SelectElementCommand(ReferenceField field, ObjectCommandDelegate aobjectcommandelegate)
            : base(aobjectcommandelegate)
		{
            // The delegate is kept here so that Execute can call it with Field rather than with
            // whatever object a caller passes.
            this.CommandDelegate = aobjectcommandelegate;
            Field = field;
		}
        #endregion

        #region ' Public Methods '
        public override void Execute()
        {
            CommandDelegate(Field);
        }

        public override void Execute(object aobject)
        {
            CommandDelegate(Field);
        }
        #endregion     

        #region ' Private Properties '
        private ReferenceField Field { get; }
        private ObjectCommandDelegate CommandDelegate { get; }
        #endregion
    }
}
