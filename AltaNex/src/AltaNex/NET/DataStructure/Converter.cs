using System;
using System.ComponentModel;

namespace AltaNex.NET.DataStructure {
	/// <summary>
	/// Type converter for serializations (ColorConverter etc.).
	/// </summary>
	public static class Converter {

		/// <summary>
		/// Converts the provided value into the desired T (target type).
		/// </summary>
		public static T ChangeType<T>(object value)
		{
			// This uses whatever converter is registered for T, including ones added by
			// RegisterTypeConverter. ConvertFrom throws when the converter cannot handle the
			// value.
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
			return (T)converter.ConvertFrom(value);
		}

		/// <summary>
		/// Register's the provided type converter by adding it to the type descriptor attributes of the provided type.
		/// </summary>
		public static void RegisterTypeConverter<T, TC>() where TC : TypeConverter
		{
			// This registers the converter at run time through TypeDescriptor. It affects only
			// TypeDescriptor lookups for T from then on.
			TypeDescriptor.AddAttributes(typeof(T), new Attribute[] { new TypeConverterAttribute(typeof(TC)) });
		}

	}
}
