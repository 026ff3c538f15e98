/*
 * Wraps the Java enum SimpleValueType as a sealed managed class derived from Java.Lang.Enum. The
 * enum constants FALSE, NULL, RESERVED, TRUE, UNALLOCATED and UNDEFINED are exposed as static
 * properties that read the Java static fields on each access. Value, OfByte, ValueOf and Values
 * call the Java methods of the same names through the shared _members table. There are no callback
 * handlers, and the only constructor is internal and wraps an existing handle, so instances are
 * obtained from Java rather than created in C#.
 */
using CO.Nstant.IN.Cbor.Model;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Dynamic;
using System.Linq.Expressions;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;


namespace CO.Nstant.IN.Cbor.Model {
	// Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValueType']"
	[global::Android.Runtime.Register ("co/nstant/in/cbor/model/SimpleValueType", DoNotGenerateAcw=true)]
	public sealed class SimpleValueType : global::Java.Lang.Enum {

		/// <summary>
		/// Member table that binds the Java enum class to this type. Every field read and method
		/// call below goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/model/SimpleValueType", typeof (SimpleValueType));

		// Metadata.xml XPath field reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValueType']/field[@name='FALSE']"
		[Register ("FALSE")]
		public static global::CO.Nstant.IN.Cbor.Model.SimpleValueType False {
			get {
				// The field id pairs the constant's name with its JNI type signature.
				const string __id = "FALSE.Lco/nstant/in/cbor/model/SimpleValueType;";
			
				// Every access fetches the static field again and wraps it. The wrapper takes over
				// the returned local reference.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SimpleValueType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValueType']/field[@name='NULL']"
		[Register ("NULL")]
		public static global::CO.Nstant.IN.Cbor.Model.SimpleValueType Null {
			get {
				const string __id = "NULL.Lco/nstant/in/cbor/model/SimpleValueType;";
			
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SimpleValueType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValueType']/field[@name='RESERVED']"
		[Register ("RESERVED")]
		public static global::CO.Nstant.IN.Cbor.Model.SimpleValueType Reserved {
			get {
				const string __id = "RESERVED.Lco/nstant/in/cbor/model/SimpleValueType;";
			
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SimpleValueType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValueType']/field[@name='TRUE']"
		[Register ("TRUE")]
		public static global::CO.Nstant.IN.Cbor.Model.SimpleValueType True {
			get {
				const string __id = "TRUE.Lco/nstant/in/cbor/model/SimpleValueType;";
			
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SimpleValueType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValueType']/field[@name='UNALLOCATED']"
		[Register ("UNALLOCATED")]
		public static global::CO.Nstant.IN.Cbor.Model.SimpleValueType Unallocated {
			get {
				// Same static field read as False, for the UNALLOCATED constant.
				const string __id = "UNALLOCATED.Lco/nstant/in/cbor/model/SimpleValueType;";
			
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SimpleValueType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValueType']/field[@name='UNDEFINED']"
		[Register ("UNDEFINED")]
		public static global::CO.Nstant.IN.Cbor.Model.SimpleValueType Undefined {
			get {
				const string __id = "UNDEFINED.Lco/nstant/in/cbor/model/SimpleValueType;";
			
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SimpleValueType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Hides the inherited class_ref, so code in this assembly gets the JNI handle of this enum
		/// class rather than that of java.lang.Enum.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Reports the enum's JNI class handle and managed type to the base Java.Lang.Object.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal, so outside this assembly values come only from the static properties, OfByte,
		/// ValueOf and Values.
		/// </summary>
		internal SimpleValueType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Not virtual and has no callback handler, since the class is sealed and nothing in C# can
		/// override it.
		/// </summary>
		public unsafe int Value {
			// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValueType']/method[@name='getValue' and count(parameter)=0]"
			[Register ("getValue", "()I", "")]
			get {
				const string __id = "getValue.()I";
				// Called through the abstract-method path, which dispatches on the Java object's
				// own class.
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValueType']/method[@name='ofByte' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("ofByte", "(I)Lco/nstant/in/cbor/model/SimpleValueType;", "")]
		public static unsafe global::CO.Nstant.IN.Cbor.Model.SimpleValueType OfByte (int b)
		{
			// A static Java call. The int b goes through as a primitive, and the returned local
			// reference is wrapped and released. Which constant a given int maps to is decided by
			// the Java method, not here.
			const string __id = "ofByte.(I)Lco/nstant/in/cbor/model/SimpleValueType;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (b);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SimpleValueType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValueType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lco/nstant/in/cbor/model/SimpleValueType;", "")]
		public static unsafe global::CO.Nstant.IN.Cbor.Model.SimpleValueType ValueOf (string name)
		{
			const string __id = "valueOf.(Ljava/lang/String;)Lco/nstant/in/cbor/model/SimpleValueType;";
			// The name becomes a new Java string local reference. The finally block deletes it
			// even if the call throws.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// Matching is done by the Java valueOf. A Java enum valueOf throws for a name with
				// no matching constant, and that exception comes back through this call.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SimpleValueType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValueType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lco/nstant/in/cbor/model/SimpleValueType;", "")]
		public static unsafe global::CO.Nstant.IN.Cbor.Model.SimpleValueType[] Values ()
		{
			const string __id = "values.()[Lco/nstant/in/cbor/model/SimpleValueType;";
			// Values takes no arguments, so null is passed for the argument list.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// JNIEnv.GetArray converts the returned Java array into a managed array of
			// SimpleValueType wrappers. TransferLocalRef releases the Java array reference
			// afterwards.
			return (global::CO.Nstant.IN.Cbor.Model.SimpleValueType[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::CO.Nstant.IN.Cbor.Model.SimpleValueType));
		}

	}
}
