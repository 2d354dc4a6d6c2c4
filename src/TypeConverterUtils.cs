using System;
using System.Globalization;
using System.ComponentModel;

namespace dalraRa.Common
{
    public class TypeConverterUtils
    {
        /// <summary>
        /// Converts the value to <typeparamref name="T"/> if the conversion is possible.
        /// Supports type conversion using <see cref="IConvertible"/> or <see cref="TypeConverter"/>.
        /// </summary>
        /// <typeparam name="T">Target type</typeparam>
        /// <param name="value">Input value</param>
        /// <param name="result"><typeparamref name="T"/> input value; otherwise <c>default(T)</c>.</param>
        /// <returns><c>true</c> if conversion succeeded; otherwise <c>false</c>.</returns>
        /// <seealso cref="TryConvertTo&lt;T&gt;(object, out T?)"/>
        public static bool TryConvertTo<T>(object value, out T result)
        {
            if (value is T) {
                result = (T)value;
                return true;
            }

            if (value == null) {
                result = default(T);
                // Null converts only to reference types; for value types it fails with default(T).
                return !typeof (T).IsValueType;
            }

            return TryConvertNonNull(value, out result);
        }

        /// <summary>
        /// Converts the value to <typeparamref name="T"/> if the conversion is possible.
        /// Supports type conversion using <see cref="IConvertible"/> or <see cref="TypeConverter"/>.
        /// </summary>
        /// <typeparam name="T">Target type</typeparam>
        /// <param name="value">Input value</param>
        /// <param name="result"><typeparamref name="T"/> input value; otherwise <c>default(T)</c>.</param>
        /// <returns><c>true</c> if conversion succeeded; otherwise <c>false</c>.</returns>
        /// <seealso cref="TryConvertTo&lt;T&gt;(object, out T)"/>
        public static bool TryConvertTo<T>(object value, out T? result)
            where T : struct
        {
            // For nullable targets null is a successful conversion to an empty value.
            if (value == null) {
                result = default(T?);
                return true;
            }

            T unwrapped;
            if (TryConvertNonNull(value, out unwrapped)) {
                result = unwrapped;
                return true;
            }
            result = default(T?);
            return false;
        }

        static bool TryConvertNonNull<T>(object value, out T result)
        {
            IConvertible convertible;
            // Used only when T itself implements IConvertible; unparsable text, a number out of
            // range or a conversion IConvertible lacks (text to an enum) gives false.
            if ((convertible = value as IConvertible) != null
                && typeof (IConvertible).IsAssignableFrom(typeof (T)))
            {
                try {
                    result = (T)convertible.ToType(typeof (T), CultureInfo.InvariantCulture);
                    return true;
                } catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException) {
                    result = default(T);
                    return false;
                }
            }

            // The source type's converter is asked first, then T's converter, for example a Guid's
            // from text; T's converter gives false for a value it cannot read.
            var converter = TypeDescriptor.GetConverter(value.GetType());

            if (converter.CanConvertTo(typeof(T))) {
                result = (T)converter.ConvertTo(value, typeof(T));
                return true;
            }

            converter = TypeDescriptor.GetConverter(typeof(T));
            if (converter.IsValid(value)) {
                result = (T)converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
                return true;
            }

            result = default(T);
            return false;
        }
    }
}
