/*
 * Wraps Java reflection so callers can read or write declared fields and invoke declared methods,
 * including private ones, on Java-bound objects. Each helper looks the member up by name, lifts
 * Java access checks, then acts. Java exceptions are swallowed, so a missing member or a failed
 * call shows up only as a null result or a silent no-op.
 */
using System;
using Java.Lang;
using Java.Lang.Reflect;

namespace Melvovan.Droid.Helpers
{
    public class ReflectionUtils
    {
        /// <summary>
        /// Looks the field up on javaType, which may be a superclass of the object's class.
        /// GetDeclaredField sees only members declared on that exact class, not inherited ones.
        /// </summary>
        public static Java.Lang.Object GetFieldValue(Class javaType, Java.Lang.Object javaObject, string fieldName)
        {
            try
            {
                if (javaType != null && javaObject != null) {
                    Field dateField = javaType.GetDeclaredField(fieldName);
					if (dateField != null) {
						// Without this, reading a private field throws IllegalAccessException, and
						// the catch turns that into null.
						dateField.Accessible = true; // Important
						return dateField.Get(javaObject);
					}
                }
				return null;
            }
            catch(Java.Lang.Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Uses the object's runtime class, so a field declared only on a superclass is not found
        /// and null comes back; the overload taking javaType covers that case.
        /// </summary>
        public static Java.Lang.Object GetFieldValue(Java.Lang.Object javaObject, string fieldName)
		{
            try
            {
                if (javaObject != null) {
                    Field dateField = javaObject.Class.GetDeclaredField(fieldName);
					if (dateField != null) {
						dateField.Accessible = true; // Important
						return dateField.Get(javaObject);
					}
                    return null;
                }
            }
            catch(Java.Lang.Exception)
            {
            }
            return null;
		}

		public static void SetFieldValue(Java.Lang.Object javaObject, string fieldName, Java.Lang.Object newValue)
		{
			try
			{
				if (javaObject != null) {
					Field dateField = javaObject.Class.GetDeclaredField(fieldName);
					if (dateField != null) {
                        dateField.Accessible = true; // Important
                        dateField.Set(javaObject, newValue);
					}
                }
			}
			catch (Java.Lang.Exception)
			{
			}
		}

		/// <summary>
		/// javaObject must be non-null, because its Class is read before anything else. Leaving
		/// parameterTypes and parameters null selects and calls a no-argument method.
		/// </summary>
		public static Java.Lang.Object ExecuteMethod(Java.Lang.Object javaObject, string methodName, Class[] parameterTypes = null, Java.Lang.Object[] parameters = null)
		{
			try
			{
                Method method = javaObject.Class.GetDeclaredMethod(methodName, parameterTypes);
				if (method != null) {
					method.Accessible = true; // Important
					return method.Invoke(javaObject, parameters);
				}
            }
            catch (Java.Lang.Exception)
            {
            }
            return null;
		}

        public static Java.Lang.Object ExecuteMethod(Class javaType, Java.Lang.Object javaObject, string methodName, Class[] parameterTypes = null, Java.Lang.Object[] parameters = null)
		{
			try
			{
				Method method = javaType.GetDeclaredMethod(methodName, parameterTypes);
				if (method != null)
				{
					method.Accessible = true; // Important
                    return method.Invoke(javaObject, parameters);
				}
			}
			catch (Java.Lang.Exception)
			{
			}
			return null;
		}
    }
}
