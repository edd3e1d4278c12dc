/*
 * Helpers that build a bare JID string and single-value XData form fields.
 */
using Matrix.Xmpp.XData;

namespace Bentley.Collaboration.Core.Utilities
{
    public static class Utility
    {
		public static string GetFullyQualifiedUserJID(string userName, string server)
		{
			return userName + "@" + server;
		}

		public static Field GetField(string var, FieldType type, string value)
		{
			Field field = new Field();
			field.Var = var;
			field.Type = type;
			// Each field gets exactly one value.
			field.AddValue(value);
			return field;
		}
	}
}
