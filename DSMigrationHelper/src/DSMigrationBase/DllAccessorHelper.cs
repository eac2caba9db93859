/*
 * Wraps .NET reflection so callers can load types, create instances, read properties and fields,
 * call methods and resolve enum values by name, with no compile-time reference. A member that
 * isn't found gives null instead of an exception. Overloaded methods are resolved by trying each
 * candidate until one accepts the arguments.
 */
using System;
using System.Reflection;

namespace DSMigrationBase
{
    public static class DllAccessorHelper
    {
        #region Methods

        //Permet de créer une nouvelle instance d'objet
        public static Object CreateInstance(Type type, params Object[] args) { return Activator.CreateInstance(type, args); }

        //Permet de créer un type sur un domaine d'application. 
        public static Type GetType(AppDomain appDomain, String assemblyName, String name) { return appDomain.Load(AssemblyName.GetAssemblyName(assemblyName)).GetType(name); }
        //Permet de créer un type sur l'assembly courant. 
        public static Type GetType(Assembly assembly, String name) { return assembly.GetType(name); }
        //Permet de créer un sous-type (l'appeler juste après avec le bon objet en argument)
        public static Type GetSousType(String name, Type type) { return type.GetNestedType(name); }

        //Permet de récupéré l'état d'une propriété d'un objet si on possède déjà le type de l'objet
        public static Object GetProperty(String name, Object obj, Type type) //si type non fournit, utiliser obj.GetType()
        {
            // Only public properties are searched; a missing name yields null, so callers cannot
            // tell a missing property from one whose value is null.
            PropertyInfo property = type.GetProperty(name);
            if (property != null) return property.GetValue(obj, null);
            return null;
        }
        /// <summary>
        /// obj must not be null because its runtime type drives the lookup.
        /// </summary>
        public static Object GetProperty(String name, Object obj) { return GetProperty(name, obj, obj.GetType()); }
        public static Object GetStaticProperty(String name, Type type) { return GetProperty(name, null, type); }

        //Lecture d'un champ
        private static Object _getField(String name, Object obj, Type type)
        {
            FieldInfo field = type.GetField(name);
            if (field != null) return field.GetValue(obj);
            return null;
        }
        public static Object GetField(String name, Object obj) { return _getField(name, obj, obj.GetType()); }
        public static Object GetStaticField(String name, Type type) { return _getField(name, null, type); }

        //Appel d'une méthode
        private static Object _invokeMethod(MethodInfo methodInfo, Object obj, out Boolean wrongMethod,  params Object[] args)
        {
            // Set before the try so every path assigns the flag; it stays false when methodInfo is
            // null, which the overload loop accepts as a result.
            wrongMethod = false;
            try
            {
                if (methodInfo != null)
                {
                    // A call with no extra arguments produces an empty params array, which is
                    // passed on as null.
                    if (args == null || args.Length == 0) return methodInfo.Invoke(obj, null);
                    else return methodInfo.Invoke(obj, args);
                }
                else return null;
            }
            catch (TargetParameterCountException)
            {
                // A count or type mismatch marks this candidate as the wrong overload; exceptions
                // thrown inside the called method arrive as TargetInvocationException and are not
                // caught.
                wrongMethod = true;
                return null;
            }
            catch (ArgumentException)
            {
                wrongMethod = true;
                return null;
            }
        }
        private static Object _invokeMethod(String name, Object obj, Type type, params Object[] args)
        {
            try
            {
                Boolean wrongMethod;
                return _invokeMethod(type.GetMethod(name), obj, out wrongMethod, args);
            }
            catch (System.Reflection.AmbiguousMatchException)
            {
                //Plusieurs overloading -> pas le choix d'itérer sur les méthodes
                Boolean wrongMethod;
                // Each public method with this name is tried in the order GetMethods returns; with
                // Foo(Int32) and Foo(String), a String argument fails the first with
                // ArgumentException and runs the second.
                foreach (MethodInfo method in type.GetMethods())
                    if (method.Name == name)
                    {
                        Object ret = _invokeMethod(method, obj, out wrongMethod, args);
                        if(!wrongMethod) return ret;
                    }
                // No overload accepted the arguments, so the caller sees the same null as a method
                // returning null.
                return null;
            }
        }
        public static Object InvokeMethod(String name, Object obj, params Object[] args) { return _invokeMethod(name, obj, obj.GetType(), args); }
        public static Object InvokeStaticMethod(String name, Type type, params Object[] args) { return _invokeMethod(name, null, type, args); }

        public static Object GetEnum(Type enumType, String enumStr)
        {
            // Enum members are public static fields, so the case-sensitive member name finds one
            // and GetValue(null) returns the boxed enum value.
            FieldInfo field = enumType.GetField(enumStr);
            if (field != null) return field.GetValue(null);
            return null;
        }

        #endregion
    }
}
