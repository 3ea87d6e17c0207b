using System;
using Java.Lang;
using Class = Java.Lang.Class;
using Exception = Java.Lang.Exception;
using Double = Java.Lang.Double;

namespace Melvovan.AndroidClient.Helpers
{
    /// <summary>
    /// Thin wrappers over Java reflection. Every member swallows Java exceptions and returns null,
    /// so a null result can mean a missing member, a null value or a failed access.
    /// </summary>
    public class ReflectionUtils
    {
        /// <summary>
        /// Get Value of field by user based Java Type.
        /// </summary>
        /// <returns>The field value.</returns>
        /// <param name="javaType">Java type.</param>
        /// <param name="javaObject">Java object.</param>
        /// <param name="fieldName">Field name.</param>
        public static Java.Lang.Object GetFieldValue (Class javaType, Java.Lang.Object javaObject, string fieldName)
        {
            Java.Lang.Object value = null;

            try
            {
                if (javaType != null && javaObject != null)
                {
                    // GetDeclaredField sees only fields declared on javaType itself, not inherited
                    // ones, so pass the declaring class when the field lives on a base type.
                    Java.Lang.Reflect.Field field = javaType.GetDeclaredField(fieldName);

                    if (field != null)
                    {
                        // Making the field accessible is what allows private and protected fields
                        // to be read. Without it Get throws, and the catch turns that into a null
                        // result.
                        field.Accessible = true;
                        value = field.Get(javaObject);
                    }
                }
            }
            catch (Exception)
            {
            }

            return value;
        }

        /// <summary>
        /// Gets the field value.
        /// </summary>
        /// <returns>The field value.</returns>
        /// <param name="javaObject">Java object.</param>
        /// <param name="fieldName">Field name.</param>
        public static Java.Lang.Object GetFieldValue (Java.Lang.Object javaObject, string fieldName)
        {
            Java.Lang.Object value = null;

            try
            {
                if (javaObject != null)
                {
                    // This overload looks only at the runtime class of the object. A field
                    // declared on a superclass is not found, and the call yields null.
                    Java.Lang.Reflect.Field field = javaObject.Class.GetDeclaredField(fieldName);

                    if (field != null)
                    {
                        field.Accessible = true;
                        value = field.Get(javaObject);
                    }
                }
            }
            catch (Exception)
            {
            }

            return value;
        }

        /// <summary>
        /// Sets the field value.
        /// </summary>
        /// <param name="javaObject">Java object.</param>
        /// <param name="fieldName">Field name.</param>
        /// <param name="newValue">New value.</param>
        public static void SetFieldValue (Java.Lang.Object javaObject, string fieldName, Java.Lang.Object newValue)
        {
            try
            {
                if (javaObject != null)
                {
                    // Set only looks at fields declared on the runtime class. A field that is not
                    // found, or a value of the wrong type, leaves the object unchanged with no
                    // signal to the caller.
                    Java.Lang.Reflect.Field field = javaObject.Class.GetDeclaredField(fieldName);

                    if (field != null)
                    {
                        field.Accessible = true;
                        field.Set(javaObject, newValue);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Executes the method by object, class type, method name, parameter types and parameters.
        /// </summary>
        /// <returns>Object.</returns>
        /// <param name="javaObject">Java object.</param>
        /// <param name="methodName">Method name.</param>
        /// <param name="parameterTypes">Parameter types.</param>
        /// <param name="parameters">Parameters.</param>
        public static Java.Lang.Object ExecuteMethod (Java.Lang.Object javaObject, string methodName, Java.Lang.Class[] parameterTypes = null, Java.Lang.Object[] parameters = null)
        {
            try
            {
                // Unlike the field helpers, javaObject is not null-checked here. A null object
                // throws a .NET NullReferenceException, which the Java-only catch does not handle.
                Java.Lang.Reflect.Method method = javaObject.Class.GetDeclaredMethod(methodName, parameterTypes);

                if (method != null)
                {
                    method.Accessible = true;
                    // A null return here cannot be told apart from a method that returns void or
                    // null.
                    return method.Invoke(javaObject, parameters);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Executes the method by class type, object, method name, parameter types and parameters.
        /// </summary>
        /// <returns>Object.</returns>
        /// <param name="javaType">Java type.</param>
        /// <param name="javaObject">Java object.</param>
        /// <param name="methodName">Method name.</param>
        /// <param name="parameterTypes">Parameter types.</param>
        /// <param name="parameters">Parameters.</param>
        public static Java.Lang.Object ExecuteMethod (Class javaType, Java.Lang.Object javaObject, 
            string methodName, Java.Lang.Class[] parameterTypes = null, 
            Java.Lang.Object[] parameters = null)
        {
            try
            {
                // The type and object are passed separately so a private method declared on a base
                // class can be invoked. For a static method, javaObject may be null.
                Java.Lang.Reflect.Method method = javaType.GetDeclaredMethod(methodName, parameterTypes);

                if (method != null)
                {
                    method.Accessible = true;
                    return method.Invoke(javaObject, parameters);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
