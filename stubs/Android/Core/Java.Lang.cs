// Stand-in for Java.Lang (Android host): the base object of every bound Java type, the Java
// exceptions, boxed values and char sequences, and a small reflection layer over .NET types.
using System;
using System.Reflection;
using System.Threading;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>
    /// Base of every bound Java type. Each instance gets its own handle, so the handle can be used
    /// as an identity the way the app does on a device.
    /// </summary>
    public class Object : IJavaObject, IDisposable
    {
        private static long lastHandle = 0;

        public Object()
        {
            Handle = new IntPtr(Interlocked.Increment(ref lastHandle));
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            // The ownership argument is ignored, and a zero handle gets a fresh counter value,
            // whereas Xamarin.Android uses JniHandleOwnership to take over or release the JNI
            // reference.
            Handle = handle != IntPtr.Zero ? handle : new IntPtr(Interlocked.Increment(ref lastHandle));
        }

        public IntPtr Handle { get; private set; }

        public Class Class
        {
            get { return Class.FromType(GetType()); }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This Dispose releases nothing and Handle keeps its value, whereas Xamarin.Android drops
        /// the Java reference and sets Handle to IntPtr.Zero.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Wraps a .NET value in its Java box: strings, booleans, numbers; Java objects pass through.
        /// </summary>
        internal static Object FromValue(object value)
        {
            if (value == null || value is Object)
            {
                return (Object)value;
            }
            if (value is string)
            {
                return new String((string)value);
            }
            if (value is bool)
            {
                return new Boolean((bool)value);
            }
            if (value is int)
            {
                return new Integer((int)value);
            }
            if (value is long)
            {
                return new Long((long)value);
            }
            // A float becomes a Double here, whereas Java boxes the value of a float field as a
            // Float.
            if (value is double || value is float)
            {
                return new Double(Convert.ToDouble(value));
            }
            // Values of type char, short and byte end up in this wrapper instead of a Character,
            // Short or Byte box.
            return new JavaObjectWrapper(value);
        }

        /// <summary>
        /// Unwraps a Java box into a value that fits the .NET type.
        /// </summary>
        internal static object ToValue(Object value, Type targetType)
        {
            if (value == null || targetType.IsInstanceOfType(value))
            {
                return value;
            }
            object raw = value is String ? value.ToString()
                : value is Boolean ? ((Boolean)value).BooleanValue()
                : value is Integer ? ((Integer)value).IntValue()
                : value is Long ? ((Long)value).LongValue()
                : value is Double ? ((Double)value).DoubleValue()
                : value is JavaObjectWrapper ? ((JavaObjectWrapper)value).Value
                : (object)value;
            if (raw != null && !targetType.IsInstanceOfType(raw) && raw is IConvertible)
            {
                // Convert.ChangeType also narrows and parses, for example a long into an int field
                // or the string "5" into an int, which Java reflection refuses with
                // IllegalArgumentException; a FormatException or OverflowException from it reaches
                // the caller of Field.Set as a .NET exception.
                raw = Convert.ChangeType(raw, targetType);
            }
            return raw;
        }

        public static implicit operator Object(string value)
        {
            return value == null ? null : new String(value);
        }
    }

    /// <summary>
    /// Holds a .NET object that has no Java box of its own.
    /// </summary>
    internal class JavaObjectWrapper : Object
    {
        public JavaObjectWrapper(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }

        public override string ToString()
        {
            return Value?.ToString();
        }
    }

    public interface ICharSequence : IJavaObject
    {
        int Length();

        char CharAt(int index);

        string ToString();
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string value;

        public String(string value)
        {
            this.value = value ?? "";
        }

        public int Length()
        {
            return value.Length;
        }

        public char CharAt(int index)
        {
            return value[index];
        }

        public override string ToString()
        {
            return value;
        }

        public override bool Equals(object obj)
        {
            return obj is String && ((String)obj).value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }

    public sealed class Boolean : Object
    {
        public static readonly Boolean True = new Boolean(true);
        public static readonly Boolean False = new Boolean(false);

        private readonly bool value;

        public Boolean(bool value)
        {
            this.value = value;
        }

        public bool BooleanValue()
        {
            return value;
        }

        public override string ToString()
        {
            return value ? "true" : "false";
        }

        public override bool Equals(object obj)
        {
            return obj is Boolean && ((Boolean)obj).value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public static explicit operator bool(Boolean value)
        {
            return value.value;
        }
    }

    public sealed class Integer : Object
    {
        private readonly int value;

        public Integer(int value)
        {
            this.value = value;
        }

        public int IntValue()
        {
            return value;
        }

        public override string ToString()
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            return obj is Integer && ((Integer)obj).value == value;
        }

        public override int GetHashCode()
        {
            return value;
        }
    }

    public sealed class Long : Object
    {
        private readonly long value;

        public Long(long value)
        {
            this.value = value;
        }

        public long LongValue()
        {
            return value;
        }

        public override string ToString()
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            return obj is Long && ((Long)obj).value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }

    public sealed class Double : Object
    {
        private readonly double value;

        public Double(double value)
        {
            this.value = value;
        }

        public double DoubleValue()
        {
            return value;
        }

        public override string ToString()
        {
            // Whole numbers print without a fraction, so 1.0 gives "1", unlike Java's
            // Double.toString, which gives "1.0".
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            // double.Equals counts 0.0 and -0.0 as equal, while Java's Double.equals does not; NaN
            // equals NaN in both.
            return obj is Double && ((Double)obj).value.Equals(value);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }

    public interface IRunnable : IJavaObject
    {
        void Run();
    }

    /// <summary>
    /// The Java class of an object, over its .NET type.
    /// </summary>
    public sealed class Class : Object
    {
        private const BindingFlags DeclaredMembers = BindingFlags.Public | BindingFlags.NonPublic
            | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;

        private Class(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }

        public string Name
        {
            // This is the .NET full name, not the Java class name that Class.getName gives on a
            // device.
            get { return Type.FullName; }
        }

        public static Class FromType(Type type)
        {
            return new Class(type);
        }

        /// <summary>
        /// A field declared on this class itself; throws NoSuchFieldException as Java does.
        /// </summary>
        public Reflect.Field GetDeclaredField(string name)
        {
            FieldInfo field = Type.GetField(name, DeclaredMembers);
            if (field == null)
            {
                throw new NoSuchFieldException(name);
            }
            return new Reflect.Field(field);
        }

        /// <summary>
        /// A method declared on this class itself with these parameter types; throws
        /// NoSuchMethodException as Java does.
        /// </summary>
        public Reflect.Method GetDeclaredMethod(string name, params Class[] parameterTypes)
        {
            Type[] types = parameterTypes == null ? Type.EmptyTypes : Array.ConvertAll(parameterTypes, t => t.Type);
            MethodInfo method = Type.GetMethod(name, DeclaredMembers, null, types, null);
            if (method == null)
            {
                throw new NoSuchMethodException(name);
            }
            return new Reflect.Method(method);
        }

        public override string ToString()
        {
            return "class " + Name;
        }

        public override bool Equals(object obj)
        {
            return obj is Class && ((Class)obj).Type == Type;
        }

        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }
    }

    #region "Exceptions"
    public class Throwable : System.Exception, IJavaObject
    {
        private static long lastHandle = 0;

        public Throwable()
            : this(null, (Throwable)null)
        {
        }

        public Throwable(string message)
            : this(message, (Throwable)null)
        {
        }

        public Throwable(Throwable cause)
            : this(cause?.ToString(), cause)
        {
        }

        public Throwable(string message, Throwable cause)
            : base(message, cause)
        {
            Handle = new IntPtr(Interlocked.Increment(ref lastHandle));
        }

        /// <summary>
        /// The handle argument is ignored, and a fresh counter value is used instead.
        /// </summary>
        public Throwable(IntPtr handle, JniHandleOwnership transfer)
            : this()
        {
        }

        public IntPtr Handle { get; private set; }

        public Class Class
        {
            get { return Class.FromType(GetType()); }
        }

        /// <summary>
        /// Writes the exception and its stack to the standard error, as the device log does.
        /// </summary>
        public void PrintStackTrace()
        {
            Console.Error.WriteLine(ToString());
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message)
            : base(message)
        {
        }

        public Exception(Throwable cause)
            : base(cause)
        {
        }

        public Exception(string message, Throwable cause)
            : base(message, cause)
        {
        }

        public Exception(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException()
        {
        }

        public RuntimeException(string message)
            : base(message)
        {
        }

        public RuntimeException(string message, Throwable cause)
            : base(message, cause)
        {
        }
    }

    public class ReflectiveOperationException : Exception
    {
        public ReflectiveOperationException(string message)
            : base(message)
        {
        }

        public ReflectiveOperationException(string message, Throwable cause)
            : base(message, cause)
        {
        }
    }

    public class NoSuchFieldException : ReflectiveOperationException
    {
        public NoSuchFieldException(string message)
            : base(message)
        {
        }
    }

    public class NoSuchMethodException : ReflectiveOperationException
    {
        public NoSuchMethodException(string message)
            : base(message)
        {
        }
    }

    public class IllegalAccessException : ReflectiveOperationException
    {
        public IllegalAccessException(string message)
            : base(message)
        {
        }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message)
            : base(message)
        {
        }
    }

    public class ClassCastException : RuntimeException
    {
        public ClassCastException(string message)
            : base(message)
        {
        }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message)
            : base(message)
        {
        }
    }
    #endregion
}

namespace Java.Lang.Reflect
{
    /// <summary>
    /// A field of a class; private fields need Accessible as in Java.
    /// </summary>
    public sealed class Field : Java.Lang.Object
    {
        private readonly FieldInfo fieldInfo;

        internal Field(FieldInfo field)
        {
            this.fieldInfo = field;
        }

        public bool Accessible { get; set; }

        public string Name
        {
            get { return fieldInfo.Name; }
        }

        public Java.Lang.Object Get(Java.Lang.Object obj)
        {
            CheckAccess();
            return Java.Lang.Object.FromValue(fieldInfo.GetValue(fieldInfo.IsStatic ? null : obj));
        }

        public void Set(Java.Lang.Object obj, Java.Lang.Object value)
        {
            CheckAccess();
            try
            {
                fieldInfo.SetValue(fieldInfo.IsStatic ? null : obj, Java.Lang.Object.ToValue(value, fieldInfo.FieldType));
            }
            catch (ArgumentException e)
            {
                throw new IllegalArgumentException(e.Message);
            }
            catch (InvalidCastException e)
            {
                throw new IllegalArgumentException(e.Message);
            }
        }

        private void CheckAccess()
        {
            if (!Accessible && !fieldInfo.IsPublic)
            {
                throw new IllegalAccessException(fieldInfo.Name);
            }
        }
    }

    /// <summary>
    /// A method of a class; private methods need Accessible as in Java.
    /// </summary>
    public sealed class Method : Java.Lang.Object
    {
        private readonly MethodInfo method;

        internal Method(MethodInfo method)
        {
            this.method = method;
        }

        public bool Accessible { get; set; }

        public string Name
        {
            get { return method.Name; }
        }

        public Java.Lang.Object Invoke(Java.Lang.Object obj, params Java.Lang.Object[] args)
        {
            if (!Accessible && !method.IsPublic)
            {
                throw new IllegalAccessException(method.Name);
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                // Missing arguments become null and extra ones are dropped, whereas Java throws
                // IllegalArgumentException when the argument count is wrong; a null for a
                // value-type parameter reaches the method as a zeroed value through
                // MethodBase.Invoke.
                values[i] = args != null && i < args.Length ? Java.Lang.Object.ToValue(args[i], parameters[i].ParameterType) : null;
            }
            try
            {
                return Java.Lang.Object.FromValue(method.Invoke(method.IsStatic ? null : obj, values));
            }
            catch (TargetInvocationException e)
            {
                // The method's own Throwable is rethrown directly, where Java wraps it in an
                // InvocationTargetException.
                if (e.InnerException is Throwable)
                {
                    throw e.InnerException;
                }
                throw new RuntimeException(e.InnerException?.Message, null);
            }
        }
    }
}
