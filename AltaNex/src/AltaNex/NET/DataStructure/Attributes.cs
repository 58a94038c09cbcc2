using System;
using System.ComponentModel;
using System.Reflection;

namespace AltaNex.NET.DataStructure
{
    #region Enum attributes

    /// <summary>
    /// The Dutch text shown for an enum value (read by GetDescription).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class | AttributeTargets.Enum, AllowMultiple = false)]
    public class EnumDescriptionAttribute : Attribute
    {
        public EnumDescriptionAttribute(string descriptionArg)
        {
            Description = descriptionArg;
        }

        public string Description { get; private set; }
    }

    /// <summary>
    /// Marks an enum value the user may choose in the editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class UserChoosableAttribute : Attribute
    {
    }

    /// <summary>
    /// Places an enum value in a group: Value is the group's name, EnumValue the parsed group value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class EnumGroupAttribute : Attribute
    {
        public EnumGroupAttribute(Type groupTypeArg, string valueArg)
        {
            GroupType = groupTypeArg;
            Value = valueArg;
            EnumValue = Enum.Parse(groupTypeArg, valueArg);
        }

        public Type GroupType { get; private set; }
        public string Value { get; private set; }
        public object EnumValue { get; private set; }
    }

    /// <summary>
    /// The maximum number of actions of this type in one cell.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class MaximumAllowed : Attribute
    {
        public MaximumAllowed(int maximumArg)
        {
            Maximum = maximumArg;
        }

        public int Maximum { get; private set; }
    }

    /// <summary>
    /// The character a key gives without and with shift.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class KeyboardInformationAttribute : Attribute
    {
        public KeyboardInformationAttribute(string unshiftedArg, string shiftedArg)
        {
            Unshifted = unshiftedArg;
            Shifted = shiftedArg;
        }

        public string Unshifted { get; private set; }
        public string Shifted { get; private set; }
    }

    /// <summary>
    /// The cell spacing that belongs to a fixed grid size; without a value the default spacing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class CellSpacingAttribute : Attribute
    {
        public const int DefaultCellSpacing = 4;

        public CellSpacingAttribute()
            : this(DefaultCellSpacing)
        {
        }

        public CellSpacingAttribute(int cellSpacingArg)
        {
            CellSpacing = cellSpacingArg;
        }

        public int CellSpacing { get; private set; }
    }

    /// <summary>
    /// The file extension of a picture or wave format.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class ExtensionAttribute : Attribute
    {
        public ExtensionAttribute(string extensionArg)
        {
            Extension = extensionArg;
        }

        public string Extension { get; private set; }
    }

    /// <summary>
    /// The resource image key of a format.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class ImageKeyAttribute : Attribute
    {
        public ImageKeyAttribute(string imageKeyArg)
        {
            ImageKey = imageKeyArg;
        }

        public string ImageKey { get; private set; }
    }

    /// <summary>
    /// Marks a value that a T3 supports.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class T3Attribute : Attribute
    {
    }

    /// <summary>
    /// Marks a value that a T3 ToGo supports.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class ToGoAttribute : Attribute
    {
    }

    /// <summary>
    /// A tool tip text for a value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class ToolTipAttribute : Attribute
    {
        public ToolTipAttribute(string toolTipArg)
        {
            ToolTip = toolTipArg;
        }

        public string ToolTip { get; private set; }
    }

    /// <summary>
    /// Describes what kind of model class a class is.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ClassDescriptionAttribute : Attribute
    {
        public enum ClassDescription
        {
            Empty,
            Document,
            Page,
            Cell,
            Element,
            Action
        }

        public ClassDescriptionAttribute(ClassDescription descriptionArg)
        {
            Description = descriptionArg;
        }

        public ClassDescription Description { get; private set; }
    }

    #endregion Enum attributes

    #region Property grid attributes

    /// <summary>
    /// An attribute that depends on the value of another property of the component: Evaluate
    /// gives TrueAttribute when that property equals Value, else FalseAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class DependsOnPropertyAttribute : Attribute
    {
        public DependsOnPropertyAttribute(string propertyNameArg, object valueArg, Attribute trueAttributeArg, Attribute falseAttributeArg)
        {
            PropertyName = propertyNameArg;
            Value = valueArg;
            TrueAttribute = trueAttributeArg;
            FalseAttribute = falseAttributeArg;
        }

        public string PropertyName { get; private set; }
        public object Value { get; private set; }
        public Attribute TrueAttribute { get; private set; }
        public Attribute FalseAttribute { get; private set; }

        public Attribute Evaluate(object componentArg)
        {
            PropertyInfo pi = componentArg.GetType().GetProperty(PropertyName);
            object current = pi == null ? null : pi.GetValue(componentArg, null);
            return Equals(current, Value) ? TrueAttribute : FalseAttribute;
        }
    }

    /// <summary>
    /// A property descriptor over a PropertyInfo with its own set of attributes.
    /// </summary>
    public class PropertyInfoDescriptor : PropertyDescriptor
    {
        private readonly PropertyInfo _property;

        public PropertyInfoDescriptor(PropertyInfo propertyArg, Attribute[] attributesArg)
            : base(propertyArg.Name, attributesArg)
        {
            _property = propertyArg;
        }

        public override Type ComponentType { get { return _property.DeclaringType; } }
        public override bool IsReadOnly { get { return !_property.CanWrite || Attributes.Contains(ReadOnlyAttribute.Yes); } }
        public override Type PropertyType { get { return _property.PropertyType; } }
        public override bool CanResetValue(object componentArg) { return false; }
        public override object GetValue(object componentArg) { return _property.GetValue(componentArg, null); }
        public override void ResetValue(object componentArg) { }
        public override void SetValue(object componentArg, object valueArg) { _property.SetValue(componentArg, valueArg, null); OnValueChanged(componentArg, EventArgs.Empty); }
        public override bool ShouldSerializeValue(object componentArg) { return false; }
    }

    #endregion Property grid attributes
}
