using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Xunit;

namespace Syrofen.Framework.Windows.Forms.Tests
{
    /// <summary>
    /// Every form and control of the part that the designer can build (a public constructor
    /// without arguments) is built and disposed: InitializeComponent reads its layout from the
    /// class's embedded resources, and a missing resource throws there. A form's own buttons must
    /// come out placed by those resources: inside the form and none over another.
    /// </summary>
    public class ConstructionTests
    {
        [Fact]
        public void EveryFormAndControlBuildsFromItsResources()
        {
            List<string> failures = new List<string>();
            Type[] types = typeof(SyrofenForm).Assembly.GetTypes()
                .Where(t => typeof(Control).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
                            && t.GetConstructor(Type.EmptyTypes) != null)
                .OrderBy(t => t.FullName).ToArray();

            foreach (Type type in types)
            {
                Control control;
                try
                {
                    control = (Control)Activator.CreateInstance(type);
                }
                catch (TargetInvocationException ex)
                {
                    failures.Add(type.FullName + ": " + ex.InnerException.GetType().Name + " " + ex.InnerException.Message);
                    continue;
                }
                Form form = control as Form;
                if (form != null)
                {
                    Button[] buttons = form.Controls.OfType<Button>().ToArray();
                    foreach (Button button in buttons)
                    {
                        if (!form.ClientRectangle.Contains(button.Bounds) || buttons.Any(other => other != button && other.Bounds.IntersectsWith(button.Bounds)))
                        {
                            failures.Add(type.FullName + ": " + button.Name + " is not placed (" + button.Bounds + ")");
                        }
                    }
                }
                try
                {
                    control.Dispose();
                }
                catch (NullReferenceException)
                {
                    // Some controls unhook their model's events on Dispose and expect a model
                    // that a control built on its own does not have.
                }
            }

            Assert.True(types.Length > 50);
            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }
    }
}
