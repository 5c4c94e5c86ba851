/*
 * Wraps a Java exception class built from a message and an int, and reads an int back through
 * ErrorNumber, which calls the Java getErrorNumber. The public constructor passes both values to
 * the Java constructor, and the protected one wraps an existing Java object. The cached delegate
 * and n_GetErrorNumber let Java reach a managed override of ErrorNumber.
 */
using System;
using Android.Runtime;

namespace NO.Obnodor.Android.Dfu.Internal.Exception
{
	// Metadata.xml XPath class reference: path="/api/package[@name='no.obnodor.android.dfu.internal.exception']/class[@name='DfuException']"
	[global::Android.Runtime.Register("no/obnodor/android/dfu/internal/exception/DfuException", DoNotGenerateAcw=true)]
	public class DfuException : global::Java.Lang.Exception
	{
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected DfuException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='no.obnodor.android.dfu.internal.exception']/class[@name='DfuException']/constructor[@name='DfuException' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[Register (".ctor", "(Ljava/lang/String;I)V", "")]
		public unsafe DfuException (string? message, int state) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_message = JNIEnv.NewString (message);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_message);
				// The argument order must match "(Ljava/lang/String;I)V": the string comes first
				// and the int second.
				__args [1] = new JniArgumentValue (state);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;I)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;I)V", this, __args);
			} finally {
				// This is in finally so the local string reference is freed even if construction
				// throws.
				JNIEnv.DeleteLocalRef (native_message);
			}
		}

		static Delegate cb_getErrorNumber;
#pragma warning disable 0169
		/// <summary>
		/// Creates the marshaling delegate on the first call and caches it; the Register attribute
		/// on ErrorNumber names this method.
		/// </summary>
		static Delegate GetGetErrorNumberHandler ()
		{
			if (cb_getErrorNumber == null)
				cb_getErrorNumber = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetErrorNumber);
			return cb_getErrorNumber;
		}

		static int n_GetErrorNumber (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer finds the managed peer without taking Java's reference to the object.
			DfuException __this = global::Java.Lang.Object.GetObject<DfuException> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ErrorNumber;
		}
#pragma warning restore 0169

		public virtual unsafe int ErrorNumber {
			// Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu.internal.exception']/class[@name='DfuException']/method[@name='getErrorNumber' and count(parameter)=0]"
			[Register ("getErrorNumber", "()I", "GetGetErrorNumberHandler")]
			get {
				const string __id = "getErrorNumber.()I";
		
				// The runtime type is compared with ThresholdType to choose virtual or non-virtual
				// dispatch. As a result, base.ErrorNumber called from a managed override reaches
				// Java's method instead of calling the override again.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("no/obnodor/android/dfu/internal/exception/DfuException", typeof (DfuException));
	}
}
