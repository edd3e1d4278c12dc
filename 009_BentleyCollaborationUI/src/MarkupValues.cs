using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

namespace Bentley.Collaboration.UI
{
    /// <summary>
    /// What the markup compiler does for the hand-built InitializeComponent methods of the panel's
    /// .xaml files (no markup compiler runs here): a property takes a value written as text through
    /// its type's converter, a binding is set on a property by name, and a child goes where its
    /// parent keeps children.
    /// </summary>
    internal static class MarkupValues
    {
        public static void Set(object target, string propertyName, string text)
        {
            PropertyInfo property = target.GetType().GetProperty(propertyName);
            object value = text;
            if (property.PropertyType != typeof(string) && property.PropertyType != typeof(object))
            {
                TypeConverter converter = TypeDescriptor.GetConverter(property.PropertyType);
                value = converter.ConvertFromInvariantString(text);
            }
            property.SetValue(target, value, null);
        }

        public static void Bind(DependencyObject target, string propertyName, Binding binding)
        {
            FieldInfo field = null;
            for (Type type = target.GetType(); type != null && field == null; type = type.BaseType)
            {
                field = type.GetField(propertyName + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
            }
            BindingOperations.SetBinding(target, (DependencyProperty)field.GetValue(null), binding);
        }

        public static void AddChild(object parent, object child)
        {
            if (parent is Panel)
                ((Panel)parent).Children.Add((UIElement)child);
            else if (parent is ItemsControl)
                ((ItemsControl)parent).Items.Add(child);
            else if (parent is ContentControl)
                ((ContentControl)parent).Content = child;
            else if (parent is Decorator)
                ((Decorator)parent).Child = (UIElement)child;
            else if (parent is Popup)
                ((Popup)parent).Child = (UIElement)child;
            else
                ((IAddChild)parent).AddChild(child);
        }

        public static void AddText(object parent, string text)
        {
            if (parent is TextBlock)
                ((TextBlock)parent).Text = text;
            else if (parent is ContentControl)
                ((ContentControl)parent).Content = text;
            else
                ((IAddChild)parent).AddText(text);
        }
    }
}
