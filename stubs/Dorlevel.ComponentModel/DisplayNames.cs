// Stand-in for the maker's library Dorlevel.ComponentModel: the display names a property grid shows for enum
// members and properties.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Dorlevel.ComponentModel
{
	/// <summary>The name shown for an enum member or a property.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = false)]
	public class DisplayFiledNameAttribute : Attribute
	{
		public DisplayFiledNameAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; }

		/// <summary>The display name of a member, or its own name when it has none.</summary>
		public static string GetName(MemberInfo member)
		{
			var attribute = member?.GetCustomAttributes(typeof(DisplayFiledNameAttribute), false).FirstOrDefault() as DisplayFiledNameAttribute;
			return attribute != null ? attribute.Name : member?.Name;
		}
	}

	/// <summary>Shows and parses enum members under their DisplayFiledName.</summary>
	public class DisplayEnumElementNameConverter : EnumConverter
	{
		public DisplayEnumElementNameConverter(Type type) : base(type)
		{
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value != null && EnumType.IsInstanceOfType(value))
			{
				var field = EnumType.GetField(Enum.GetName(EnumType, value) ?? string.Empty);
				if (field != null)
				{
					return DisplayFiledNameAttribute.GetName(field);
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string text)
			{
				foreach (var field in EnumType.GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					if (DisplayFiledNameAttribute.GetName(field) == text)
					{
						return field.GetValue(null);
					}
				}
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>Shows an object's properties under their DisplayFiledName in a property grid.</summary>
	public class DisplayFiledNameConverter : ExpandableObjectConverter
	{
		/// <summary>When true, the shown name also carries the property's own name.</summary>
		public static bool GIncludeValiableName { get; set; }

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			var properties = TypeDescriptor.GetProperties(value, attributes, true);
			return new PropertyDescriptorCollection(properties.Cast<PropertyDescriptor>().Select(p => (PropertyDescriptor)new DisplayNamePropertyDescriptor(p)).ToArray());
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		private class DisplayNamePropertyDescriptor : PropertyDescriptor
		{
			private readonly PropertyDescriptor _inner;

			public DisplayNamePropertyDescriptor(PropertyDescriptor inner) : base(inner)
			{
				_inner = inner;
			}

			public override string DisplayName
			{
				get
				{
					var attribute = _inner.Attributes[typeof(DisplayFiledNameAttribute)] as DisplayFiledNameAttribute;
					string name = attribute != null ? attribute.Name : _inner.DisplayName;
					return GIncludeValiableName && attribute != null ? name + " (" + _inner.Name + ")" : name;
				}
			}

			public override Type ComponentType => _inner.ComponentType;
			public override bool IsReadOnly => _inner.IsReadOnly;
			public override Type PropertyType => _inner.PropertyType;
			public override bool CanResetValue(object component) => _inner.CanResetValue(component);
			public override object GetValue(object component) => _inner.GetValue(component);
			public override void ResetValue(object component) => _inner.ResetValue(component);
			public override void SetValue(object component, object value) => _inner.SetValue(component, value);
			public override bool ShouldSerializeValue(object component) => _inner.ShouldSerializeValue(component);
		}
	}
}
