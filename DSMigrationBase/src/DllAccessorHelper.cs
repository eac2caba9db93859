/*
 * Wraps .NET reflection so callers can load types from an assembly file, create instances, read
 * properties, fields and enum values, and call methods by name. Member lookups that find nothing
 * return null instead of throwing. Instance helpers take the type from the object's runtime type,
 * and static helpers pass a null target. A method call first asks for the single public method
 * with that name; if overloads make the name ambiguous, each same-named method is tried in turn
 * and the first that accepts the arguments supplies the result.
 */
using System;
using System.Reflection;

namespace DSMigrationBase
{
    public static class DllAccessorHelper
    {
        /// <summary>
        /// Activator chooses the constructor whose parameters match the runtime types of args.
        /// </summary>
        public static object CreateInstance(Type type, params object[] args)
        {
            return Activator.CreateInstance(type, args);
        }

        public static Type GetType(AppDomain appDomain, string assemblyName, string name)
        {
            // The assembly is loaded by its file into the domain and the type read from it; no
            // instance is created.
            return appDomain.Load(AssemblyName.GetAssemblyName(assemblyName)).GetType(name);
        }

        public static Type GetType(Assembly assembly, string name)
        {
            return assembly.GetType(name);
        }

        /// <summary>
        /// GetNestedType with only a name finds public nested types only; a miss gives null.
        /// </summary>
        public static Type GetSousType(string name, Type type)
        {
            return type.GetNestedType(name);
        }

        public static object GetProperty(string name, object obj, Type type)
        {
            PropertyInfo pi = type.GetProperty(name);
            if (pi != null)
            {
                // No index arguments are passed, so only non-indexed properties can be read; obj
                // is null for a static property.
                return pi.GetValue(obj, null);
            }
            // A missing property and a property whose value is null both come back as null.
            return null;
        }

        public static object GetProperty(string name, object obj)
        {
            // obj must not be null, since its runtime type is read from it.
            return GetProperty(name, obj, obj.GetType());
        }

        public static object GetStaticProperty(string name, Type type)
        {
            return GetProperty(name, null, type);
        }

        private static object _getField(string name, object obj, Type type)
        {
            // Only public fields are found; an unknown name yields null.
            FieldInfo fi = type.GetField(name);
            if (fi != null)
            {
                return fi.GetValue(obj);
            }
            return null;
        }

        public static object GetField(string name, object obj)
        {
            return _getField(name, obj, obj.GetType());
        }

        public static object GetStaticField(string name, Type type)
        {
            return _getField(name, null, type);
        }

        /// <summary>
        /// wrongMethod reports that the arguments did not fit the method's parameter count or
        /// types; any other exception, such as one thrown inside the invoked method, propagates.
        /// </summary>
        private static object _invokeMethod(MethodInfo methodInfo, object obj, out bool wrongMethod, params object[] args)
        {
            wrongMethod = false;
            try
            {
                if (methodInfo != null)
                {
                    // A null or empty argument list is passed to Invoke as null, which is how a
                    // parameterless method is called.
                    if (args == null || args.Length == 0)
                    {
                        return methodInfo.Invoke(obj, null);
                    }
                    else
                    {
                        return methodInfo.Invoke(obj, args);
                    }
                }
                // A null method gives null with wrongMethod left false.
                return null;
            }
            catch (TargetParameterCountException)
            {
                wrongMethod = true;
                return null;
            }
            catch (System.ArgumentException)
            {
                wrongMethod = true;
                return null;
            }
        }

        private static object _invokeMethod(string name, object obj, Type type, params object[] args)
        {
            bool wrongMethod;
            try
            {
                // With one matching method, a wrongMethod result is ignored and the caller simply
                // gets null.
                return _invokeMethod(type.GetMethod(name), obj, out wrongMethod, args);
            }
            catch (System.Reflection.AmbiguousMatchException)
            {
                // Fallback for overloads: for Foo(int) and Foo(string) called with "x", Foo(int)
                // raises ArgumentException and is skipped, then Foo(string) runs.
                MethodInfo[] methods = type.GetMethods();
                foreach (MethodInfo mi in methods)
                {
                    if (mi.Name == name)
                    {
                        object result = _invokeMethod(mi, obj, out wrongMethod, args);
                        if (!wrongMethod)
                        {
                            return result;
                        }
                    }
                }
                // Reached when no same-named method accepts the arguments.
                return null;
            }
        }

        public static object InvokeMethod(string name, object obj, params object[] args)
        {
            return _invokeMethod(name, obj, obj.GetType(), args);
        }

        public static object InvokeStaticMethod(string name, Type type, params object[] args)
        {
            return _invokeMethod(name, null, type, args);
        }

        public static object GetEnum(Type enumType, string enumStr)
        {
            // Enum members are public static fields, so the name lookup is case-sensitive and the
            // value is read with a null target; an unknown name yields null.
            FieldInfo fi = enumType.GetField(enumStr);
            if (fi != null)
            {
                return fi.GetValue(null);
            }
            return null;
        }

    }
}
