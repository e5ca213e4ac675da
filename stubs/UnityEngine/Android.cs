// Stand-in for Unity's Java bridge. A Java class is reached by its Java name as the C# class of the
// same full name (the stand-in Java classes in stubs/); a proxy's Invoke calls its C# method of that name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
  public class AndroidJavaObject : IDisposable {
    internal readonly object target;
    internal AndroidJavaObject(object target) { this.target = target; }

    static object unwrap(object a) => a is AndroidJavaObject o ? o.target : a;

    internal static object call(Type type, object target, string method, object[] args) {
      var m = type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
        .First(x => x.Name == method && x.GetParameters().Length == args.Length);
      return m.Invoke(target, args.Select(unwrap).ToArray());
    }

    internal static T wrap<T>(object result) =>
      typeof(T) == typeof(AndroidJavaObject) ? (T) (object) new AndroidJavaObject(result) : (T) result;

    public void Call(string methodName, params object[] args) => call(target.GetType(), target, methodName, args);

    public T CallStatic<T>(string methodName, params object[] args) =>
      wrap<T>(call(((AndroidJavaClass) this).type, null, methodName, args));

    /// <summary>
    /// Does nothing here, unlike Unity, which frees the Java object's reference.
    /// </summary>
    public void Dispose() { }
  }

  public class AndroidJavaClass : AndroidJavaObject {
    internal readonly Type type;

    public AndroidJavaClass(string className) : base(null) {
      type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
        ?? throw new Exception($"java.lang.ClassNotFoundException: {className}");
    }

    public void CallStatic(string methodName, params object[] args) => call(type, null, methodName, args);

    public T GetStatic<T>(string fieldName) => wrap<T>(type.GetField(fieldName).GetValue(null));
  }

  public class AndroidJavaProxy {
    public readonly string javaInterface;
    public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

    /// <summary>
    /// The C# method's return value is dropped and null is returned, unlike Unity, which returns
    /// the result.
    /// </summary>
    public virtual AndroidJavaObject Invoke(string methodName, object[] args) {
      GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke(this, args);
      return null;
    }
  }
}
