/*
 * Gives managed code a wrapper for a Java IOException subclass that is created from a message
 * alone. The public constructor allocates the Java object, binds it to this wrapper, and then runs
 * its one-argument constructor. The protected constructor is for Java objects reaching managed
 * code.
 */
using System;
using Android.Runtime;

namespace NO.Obnodor.Android.Dfu.Internal.Exception
{
	// Metadata.xml XPath class reference: path="/api/package[@name='no.obnodor.android.dfu.internal.exception']/class[@name='SizeValidationException']"
	[global::Android.Runtime.Register("no/obnodor/android/dfu/internal/exception/SizeValidationException", DoNotGenerateAcw=true)]
	public class SizeValidationException : global::Java.IO.IOException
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

		protected SizeValidationException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='no.obnodor.android.dfu.internal.exception']/class[@name='SizeValidationException']/constructor[@name='SizeValidationException' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe SizeValidationException (string? message) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when Java created the object first and already bound the handle.
			if (Handle != IntPtr.Zero)
				return;

			// This is a local reference, valid only during this call, hence the finally below.
			IntPtr native_message = JNIEnv.NewString (message);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_message);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", GetType (), __args);
				// This wrapper takes ownership of the local reference from StartCreateInstance.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_message);
			}
		}

		/// <summary>
		/// One static instance caches the class and constructor lookups for the whole type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("no/obnodor/android/dfu/internal/exception/SizeValidationException", typeof (SizeValidationException));
	}
}
