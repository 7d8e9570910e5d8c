// A plain stand-in for the Boo runtime, which no registry here serves: the Hash and the late-bound
// calls that the scripts ported from UnityScript make, done by reflection.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace Boo.Lang
{
    [Serializable]
    public class Hash : Hashtable
    {
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        // The public property of that name, else the public field.
        public static object GetProperty(object target, string name)
        {
            PropertyInfo p = target.GetType().GetProperty(name);
            return p != null ? p.GetValue(target) : target.GetType().GetField(name).GetValue(target);
        }

        public static object SetProperty(object target, string name, object value)
        {
            PropertyInfo p = target.GetType().GetProperty(name);
            if (p != null)
                p.SetValue(target, value);
            else
                target.GetType().GetField(name).SetValue(target, value);
            return value;
        }

        // The public method of that name whose parameters fit the arguments' types.
        public static object Invoke(object target, string name, object[] args)
        {
            MethodInfo m = target.GetType().GetMethods().First(mi => mi.Name == name && Fits(mi.GetParameters(), args));
            return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static bool Fits(ParameterInfo[] parameters, object[] args)
        {
            return parameters.Length == args.Length && parameters.Zip(args, (p, a) =>
                a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(fits => fits);
        }
    }
}
