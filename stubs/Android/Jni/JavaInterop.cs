// Stand-in for Java.Interop (the JNI layer of Xamarin.Android): member tables by JNI name and
// signature, object references and call arguments, passed to the in-process Java VM (Jvm.cs).
using System;
using System.Runtime.InteropServices;

namespace Java.Interop
{
    public interface IJavaPeerable
    {
        JniObjectReference PeerReference { get; }

        JniPeerMembers JniPeerMembers { get; }
    }

    public readonly struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset(0)] internal bool z;
        [FieldOffset(0)] internal sbyte b;
        [FieldOffset(0)] internal char c;
        [FieldOffset(0)] internal short s;
        [FieldOffset(0)] internal int i;
        [FieldOffset(0)] internal long j;
        [FieldOffset(0)] internal float f;
        [FieldOffset(0)] internal double d;
        [FieldOffset(0)] internal IntPtr l;

        /// <summary>
        /// This stub has constructors only for bool, int, long, float, double and IntPtr, fewer
        /// than the Java.Interop struct, which also takes values such as sbyte, char, short and
        /// JniObjectReference.
        /// </summary>
        public JniArgumentValue(bool value) : this()
        {
            z = value;
        }

        public JniArgumentValue(int value) : this()
        {
            i = value;
        }

        public JniArgumentValue(long value) : this()
        {
            j = value;
        }

        public JniArgumentValue(float value) : this()
        {
            f = value;
        }

        public JniArgumentValue(double value) : this()
        {
            d = value;
        }

        public JniArgumentValue(IntPtr value) : this()
        {
            l = value;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method, AllowMultiple = false)]
    public sealed class JavaTypeParametersAttribute : Attribute
    {
        public JavaTypeParametersAttribute(string[] typeParameters)
        {
            TypeParameters = typeParameters;
        }

        public string[] TypeParameters { get; }
    }

    public sealed class JniType
    {
        readonly string name;

        internal JniType(string name)
        {
            this.name = name;
        }

        public JniObjectReference PeerReference => new JniObjectReference(Jvm.ClassRef(name));
    }

    // The members of one Java class, reached by "name.signature" ids.
    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            JniPeerType = new JniType(jniPeerTypeName);
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            InstanceFields = new JniInstanceFields();
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }

        public Type ManagedPeerType { get; }

        public JniType JniPeerType { get; }

        public JniInstanceMethods InstanceMethods { get; }

        public JniStaticMethods StaticMethods { get; }

        public JniInstanceFields InstanceFields { get; }

        public JniStaticFields StaticFields { get; }

        public sealed unsafe class JniInstanceMethods
        {
            readonly JniPeerMembers members;

            internal JniInstanceMethods(JniPeerMembers members)
            {
                this.members = members;
            }

            // Runs the Java constructor of this class and returns the new object.
            public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
            {
                // The declaringType is ignored and the object is built in full here, while
                // Java.Interop, for a declaring type other than the peer type, only allocates the
                // object here and runs its constructor in FinishCreateInstance.
                return new JniObjectReference(Jvm.New(members.JniPeerTypeName, constructorSignature, parameters));
            }

            // The Java object is complete once StartCreateInstance returns.
            public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
            {
            }

            public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return new JniObjectReference(Jvm.Ref(Jvm.Call(self, encodedMember, parameters)));
            }

            public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                Jvm.Call(self, encodedMember, parameters);
            }

            public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return (bool)Jvm.Call(self, encodedMember, parameters);
            }

            public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return (int)Jvm.Call(self, encodedMember, parameters);
            }

            public long InvokeVirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return (long)Jvm.Call(self, encodedMember, parameters);
            }

            public double InvokeVirtualDoubleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return (double)Jvm.Call(self, encodedMember, parameters);
            }

            public int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return (int)Jvm.Call(self, encodedMember, parameters);
            }

            public void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                Jvm.Call(self, encodedMember, parameters);
            }
        }

        public sealed unsafe class JniStaticMethods
        {
            readonly JniPeerMembers members;

            internal JniStaticMethods(JniPeerMembers members)
            {
                this.members = members;
            }

            public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
            {
                return new JniObjectReference(Jvm.Ref(Jvm.CallStatic(members.JniPeerTypeName, encodedMember, parameters)));
            }
        }

        public sealed class JniInstanceFields
        {
            internal JniInstanceFields()
            {
            }

            public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self)
            {
                return new JniObjectReference(Jvm.GetField(self, encodedMember));
            }

            public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value)
            {
                Jvm.SetField(self, encodedMember, value.Handle);
            }
        }

        public sealed class JniStaticFields
        {
            readonly JniPeerMembers members;

            internal JniStaticFields(JniPeerMembers members)
            {
                this.members = members;
            }

            public JniObjectReference GetObjectValue(string encodedMember)
            {
                return new JniObjectReference(Jvm.GetStaticField(members.JniPeerTypeName, encodedMember));
            }
        }
    }
}
