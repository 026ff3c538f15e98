// Stand-in for the Java VM behind JNI on an Android device: a plain runtime in this process.
// Java objects are .NET objects kept behind handles. A Java class is the .NET type whose full name
// is the JNI name with '/' read as '.' (co/nstant/in/cbor/CborDecoder is co.nstant.@in.cbor.CborDecoder),
// found among the loaded assemblies or else in the assemblies of the app's folder (its class path).
// Methods, constructors and fields are found by their Java name and JNI signature on the object's
// own type, so calls dispatch virtually as in Java. java/lang/String is string, [B is byte[],
// java/io/InputStream is Stream, java/util/List is IList, java/math/BigInteger is BigInteger.
// Handles are never freed: one handle per object for the life of the process. An exception thrown
// by Java code reaches the .NET caller as it is.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Runtime.ExceptionServices;
using Android.Runtime;

namespace Java.Interop
{
    // The Java object made for a managed object created in .NET (new Java.Lang.Object ()).
    internal sealed class ManagedPeer
    {
        public readonly WeakReference<Java.Lang.Object> Peer;
        public object Callable;

        public ManagedPeer(Java.Lang.Object peer)
        {
            Peer = new WeakReference<Java.Lang.Object>(peer);
        }

        public override string ToString()
        {
            return Peer.TryGetTarget(out var p) ? p.GetType().FullName + "@" + p.GetHashCode().ToString("x") : "ManagedPeer";
        }
    }

    // A Java class object, the target of a class reference.
    internal sealed class JavaClassRef
    {
        public readonly string Name;

        public JavaClassRef(string name)
        {
            Name = name;
        }
    }

    // The Java side of a managed object passed where Java expects an interface: calls arrive here
    // and go to the managed method registered with the same Java name.
    internal class JavaCallableWrapper : DispatchProxy
    {
        internal Java.Lang.Object Peer;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            return Jvm.CallManaged(Peer, method, args ?? System.Array.Empty<object>());
        }
    }

    internal static unsafe class Jvm
    {
        static readonly object gate = new object();
        static readonly Dictionary<IntPtr, object> objects = new Dictionary<IntPtr, object>();
        static readonly Dictionary<object, IntPtr> handles = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<IntPtr, WeakReference<Java.Lang.Object>> peers = new Dictionary<IntPtr, WeakReference<Java.Lang.Object>>();
        static readonly Dictionary<string, Type> javaTypes = new Dictionary<string, Type>();
        static readonly Dictionary<string, JavaClassRef> classes = new Dictionary<string, JavaClassRef>();
        static readonly Dictionary<string, List<Type>> bindings = new Dictionary<string, List<Type>>();
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
        static readonly Dictionary<(Type, string), MemberInfo> members = new Dictionary<(Type, string), MemberInfo>();
        static Dictionary<string, string> classPath;
        static long next = 0x1000;

        static readonly Dictionary<string, Type> builtins = new Dictionary<string, Type>
        {
            { "java/lang/Object", typeof(object) },
            { "java/lang/String", typeof(string) },
            { "java/io/InputStream", typeof(Stream) },
            { "java/util/List", typeof(IList) },
            { "java/math/BigInteger", typeof(System.Numerics.BigInteger) },
        };

        // ---- handles

        public static IntPtr Ref(object value)
        {
            if (value == null)
                return IntPtr.Zero;
            lock (gate)
            {
                // Each object keeps a single handle, so the same object always gives back the same
                // handle and handles can be compared directly. In JNI, two references to one
                // object may differ and are compared with IsSameObject.
                if (handles.TryGetValue(value, out var h))
                    return h;
                h = (IntPtr)(next += 8);
                objects[h] = value;
                handles[value] = h;
                return h;
            }
        }

        public static object Deref(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            lock (gate)
            {
                return objects.TryGetValue(handle, out var o) ? o : throw new InvalidOperationException($"JNI: invalid handle 0x{handle:x}");
            }
        }

        public static IntPtr ClassRef(string jniName)
        {
            lock (gate)
            {
                if (!classes.TryGetValue(jniName, out var c))
                    classes[jniName] = c = new JavaClassRef(jniName);
                return Ref(c);
            }
        }

        public static IntPtr NewManagedPeer(Java.Lang.Object peer)
        {
            return Ref(new ManagedPeer(peer));
        }

        public static void RegisterPeer(IntPtr handle, Java.Lang.Object peer)
        {
            if (handle == IntPtr.Zero)
                return;
            lock (gate)
                peers[handle] = new WeakReference<Java.Lang.Object>(peer);
        }

        public static void UnregisterPeer(IntPtr handle, Java.Lang.Object peer)
        {
            lock (gate)
            {
                if (peers.TryGetValue(handle, out var w) && w.TryGetTarget(out var p) && p == peer)
                    peers.Remove(handle);
            }
        }

        static Java.Lang.Object PeerOf(IntPtr handle)
        {
            lock (gate)
                return peers.TryGetValue(handle, out var w) && w.TryGetTarget(out var p) ? p : null;
        }

        // ---- classes

        public static Type JavaType(string jniName)
        {
            if (builtins.TryGetValue(jniName, out var b))
                return b;
            lock (gate)
            {
                if (javaTypes.TryGetValue(jniName, out var t))
                    return t;
                var name = jniName.Replace('/', '.').Replace('$', '+');
                t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null) ?? FromClassPath(name);
                // A class that cannot be found throws here. JNI FindClass instead returns null and
                // leaves a NoClassDefFoundError pending for the caller to check.
                if (t == null)
                    throw new TypeLoadException($"java.lang.NoClassDefFoundError: {jniName}");
                return javaTypes[jniName] = t;
            }
        }

        static Type FromClassPath(string name)
        {
            if (classPath == null)
            {
                classPath = new Dictionary<string, string>();
                foreach (var path in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try
                    {
                        using var pe = new PEReader(File.OpenRead(path));
                        if (!pe.HasMetadata)
                            continue;
                        var md = pe.GetMetadataReader();
                        foreach (var h in md.TypeDefinitions)
                        {
                            var td = md.GetTypeDefinition(h);
                            if (td.GetDeclaringType().IsNil)
                                classPath.TryAdd(md.GetString(td.Namespace) + "." + md.GetString(td.Name), path);
                        }
                    }
                    catch (BadImageFormatException)
                    {
                    }
                }
            }
            return classPath.TryGetValue(name, out var file) ? Assembly.Load(AssemblyName.GetAssemblyName(file)).GetType(name) : null;
        }

        static string JniNameOf(Type t)
        {
            foreach (var b in builtins)
                if (b.Value == t)
                    return b.Key;
            return t.FullName?.Replace('.', '/').Replace('+', '$');
        }

        // Managed binding types by the Java class they are registered for ([Register] on the type).
        static List<Type> BindingsOf(string jniName)
        {
            lock (gate)
            {
                if (bindings.TryGetValue(jniName, out var found))
                    return found;
                var self = typeof(RegisterAttribute).Assembly;
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (!scanned.Add(a) || (a != self && !a.GetReferencedAssemblies().Any(n => n.Name == self.GetName().Name)))
                        continue;
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(x => x != null).ToArray();
                    }
                    foreach (var t in types)
                    {
                        var r = t.GetCustomAttribute<RegisterAttribute>(false);
                        if (r == null || !r.Name.Contains('/'))
                            continue;
                        if (!bindings.TryGetValue(r.Name, out var list))
                            bindings[r.Name] = list = new List<Type>();
                        list.Add(t);
                    }
                }
                return bindings.TryGetValue(jniName, out found) ? found : null;
            }
        }

        // ---- Java objects seen from .NET (Java.Lang.Object.GetObject)

        public static object GetObject(IntPtr handle, JniHandleOwnership transfer, Type want)
        {
            if (handle == IntPtr.Zero)
                return null;
            var existing = PeerOf(handle);
            if (existing != null && want.IsInstanceOfType(existing))
                return existing;
            var o = Deref(handle);
            if (o is ManagedPeer mp && mp.Peer.TryGetTarget(out var peer) && want.IsInstanceOfType(peer))
                return peer;
            var chain = new List<Type>();
            for (var t = o.GetType(); t != null; t = t.BaseType)
                chain.Add(t);
            chain.AddRange(o.GetType().GetInterfaces());
            foreach (var jt in chain)
            {
                var name = JniNameOf(jt);
                var candidates = name == null ? null : BindingsOf(name);
                if (candidates == null)
                    continue;
                foreach (var c in candidates.OrderBy(c => c.IsAbstract ? 1 : 0))
                {
                    var make = c;
                    if (c.IsInterface)
                        make = c.Assembly.GetType(c.GetCustomAttribute<RegisterAttribute>(false).Connector ?? "");
                    else if (c.IsAbstract)
                        make = c.Assembly.GetType(c.FullName + "Invoker");
                    if (make == null || make.IsAbstract || !want.IsAssignableFrom(make))
                        continue;
                    return Activator.CreateInstance(make, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { handle, transfer }, null);
                }
            }
            throw new InvalidCastException($"JNI: no binding of {JniNameOf(o.GetType())} as {want.FullName}");
        }

        // ---- calls into Java

        static List<string> Params(string sig)
        {
            var r = new List<string>();
            int i = 1;
            while (sig[i] != ')')
            {
                int s = i;
                while (sig[i] == '[')
                    i++;
                if (sig[i] == 'L')
                    i = sig.IndexOf(';', i);
                i++;
                r.Add(sig.Substring(s, i - s));
            }
            return r;
        }

        static Type Clr(string t)
        {
            switch (t)
            {
                case "Z": return typeof(bool);
                case "B": return typeof(sbyte);
                case "C": return typeof(char);
                case "S": return typeof(short);
                case "I": return typeof(int);
                case "J": return typeof(long);
                case "F": return typeof(float);
                case "D": return typeof(double);
                case "[B": return typeof(byte[]);
            }
            return t[0] == '[' ? Clr(t.Substring(1)).MakeArrayType() : JavaType(t.Substring(1, t.Length - 2));
        }

        static object[] Args(List<string> ps, JniArgumentValue* a)
        {
            var r = new object[ps.Count];
            for (int k = 0; k < ps.Count; k++)
            {
                switch (ps[k])
                {
                    case "Z": r[k] = a[k].z; break;
                    case "B": r[k] = a[k].b; break;
                    case "C": r[k] = a[k].c; break;
                    case "S": r[k] = a[k].s; break;
                    case "I": r[k] = a[k].i; break;
                    case "J": r[k] = a[k].j; break;
                    case "F": r[k] = a[k].f; break;
                    case "D": r[k] = a[k].d; break;
                    default: r[k] = ToJava(Deref(a[k].l), Clr(ps[k])); break;
                }
            }
            return r;
        }

        // A managed object handed to Java where an interface is expected gets a Java side
        // implementing that interface.
        static object ToJava(object o, Type want)
        {
            if (o is not ManagedPeer mp || want.IsInstanceOfType(o) || !want.IsInterface || !mp.Peer.TryGetTarget(out var peer))
                return o;
            if (mp.Callable == null || !want.IsInstanceOfType(mp.Callable))
            {
                var w = DispatchProxy.Create(want, typeof(JavaCallableWrapper));
                ((JavaCallableWrapper)w).Peer = peer;
                mp.Callable = w;
            }
            return mp.Callable;
        }

        static MemberInfo Find(Type t, string name, string sig, bool isStatic)
        {
            lock (gate)
            {
                if (members.TryGetValue((t, name + "." + sig), out var m))
                    return m;
            }
            var flags = BindingFlags.Public | BindingFlags.NonPublic | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var types = Params(sig).Select(Clr).ToArray();
            MemberInfo found;
            if (name == "<init>")
                found = t.GetConstructor(flags, null, types, null);
            else
                found = t.GetMethod(name, flags, null, types, null) ?? t.GetMethod(ObjectMethod(name), flags, null, types, null);
            // JNI GetMethodID returns null and leaves a NoSuchMethodError pending, while this stub
            // throws MissingMethodException at once.
            if (found == null)
                throw new MissingMethodException($"java.lang.NoSuchMethodError: {JniNameOf(t)}.{name}{sig}");
            lock (gate)
                members[(t, name + "." + sig)] = found;
            return found;
        }

        // The methods of java.lang.Object are those of System.Object.
        static string ObjectMethod(string name)
        {
            return name switch
            {
                "equals" => "Equals",
                "hashCode" => "GetHashCode",
                "toString" => "ToString",
                _ => name,
            };
        }

        static object Run(MethodBase m, object self, object[] args)
        {
            try
            {
                return m is ConstructorInfo c ? c.Invoke(args) : m.Invoke(self, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public static object Call(IJavaPeerable self, string id, JniArgumentValue* args)
        {
            var target = Deref(((IJavaObject)self).Handle) ?? throw new NullReferenceException("JNI: call on an object without a Java peer");
            int dot = id.IndexOf('.');
            var sig = id.Substring(dot + 1);
            var m = (MethodBase)Find(target.GetType(), id.Substring(0, dot), sig, false);
            return Run(m, target, Args(Params(sig), args));
        }

        public static object CallStatic(string jniClass, string id, JniArgumentValue* args)
        {
            int dot = id.IndexOf('.');
            var sig = id.Substring(dot + 1);
            var m = (MethodBase)Find(JavaType(jniClass), id.Substring(0, dot), sig, true);
            return Run(m, null, Args(Params(sig), args));
        }

        public static IntPtr New(string jniClass, string sig, JniArgumentValue* args)
        {
            var c = (MethodBase)Find(JavaType(jniClass), "<init>", sig, false);
            return Ref(Run(c, null, Args(Params(sig), args)));
        }

        static FieldInfo Field(Type t, string id, bool isStatic)
        {
            // Only the name before the dot is used and the signature after it is ignored, so the
            // first field of that name found up the base chain matches whatever its type. JNI
            // GetFieldID matches both name and signature and otherwise returns null with a pending
            // NoSuchFieldError rather than throwing.
            var name = id.Substring(0, id.IndexOf('.'));
            var flags = BindingFlags.Public | BindingFlags.NonPublic | (isStatic ? BindingFlags.Static : BindingFlags.Instance) | BindingFlags.DeclaredOnly;
            for (var s = t; s != null; s = s.BaseType)
            {
                var f = s.GetField(name, flags);
                if (f != null)
                    return f;
            }
            throw new MissingFieldException($"java.lang.NoSuchFieldError: {JniNameOf(t)}.{id}");
        }

        public static IntPtr GetField(IJavaPeerable self, string id)
        {
            var target = Deref(((IJavaObject)self).Handle);
            // Every field value comes back as an object handle, with a primitive boxed first and
            // null giving IntPtr.Zero. JNI reads primitive fields through typed getters such as
            // GetIntField instead.
            return Ref(Field(target.GetType(), id, false).GetValue(target));
        }

        public static void SetField(IJavaPeerable self, string id, IntPtr value)
        {
            var target = Deref(((IJavaObject)self).Handle);
            var f = Field(target.GetType(), id, false);
            f.SetValue(target, ToJava(Deref(value), f.FieldType));
        }

        public static IntPtr GetStaticField(string jniClass, string id)
        {
            // As with instance fields, a primitive static value comes back boxed behind a handle
            // rather than through a typed GetStatic<Type>Field call.
            return Ref(Field(JavaType(jniClass), id, true).GetValue(null));
        }

        // ---- calls from Java into .NET (a Java interface method on a managed object)

        public static object CallManaged(Java.Lang.Object peer, MethodInfo javaMethod, object[] args)
        {
            // The managed method is picked by its registered Java name and parameter count only,
            // taking the first match across all interfaces. Java dispatches on the name and the
            // full signature, so overloads with the same number of parameters are not told apart
            // here.
            var m = peer.GetType().GetInterfaces().SelectMany(i => i.GetMethods())
                .FirstOrDefault(x => x.GetCustomAttribute<RegisterAttribute>()?.Name == javaMethod.Name && x.GetParameters().Length == args.Length)
                ?? throw new MissingMethodException($"java.lang.AbstractMethodError: {peer.GetType().FullName}.{javaMethod.Name}");
            var ps = m.GetParameters();
            var managed = new object[args.Length];
            for (int k = 0; k < args.Length; k++)
                managed[k] = typeof(IJavaObject).IsAssignableFrom(ps[k].ParameterType) ? GetObject(Ref(args[k]), JniHandleOwnership.DoNotTransfer, ps[k].ParameterType) : args[k];
            var r = Run(m, peer, managed);
            return r is IJavaObject j ? Deref(j.Handle) : r;
        }
    }
}
