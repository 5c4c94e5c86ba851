/*
 * Wraps a Java object of the abstract service class so managed code can call it, sending the
 * notification-target lookup through JNI to the Java implementation.
 */
using System;
using Android.Runtime;

namespace Zalrevel.Xamarin.Dfu.Android
{
	/// <remarks>
	/// [Register("no/obnodor/android/dfu/DfuBaseService", DoNotGenerateAcw=true)]
	/// </remarks>
	[global::Android.Runtime.Register ("no/obnodor/android/dfu/DfuBaseService", DoNotGenerateAcw=true)]
	internal class DfuBaseServiceInvoker : global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService {

		/// <summary>
		/// Adopts an existing Java object handle; transfer decides who owns the JNI reference.
		/// </summary>
		public DfuBaseServiceInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Caches the JNI class and method lookups once, shared by every instance.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("no/obnodor/android/dfu/DfuBaseService", typeof (DfuBaseServiceInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected override unsafe global::Java.Lang.Class NotificationTarget {
			[global::Android.Runtime.Register ("getNotificationTarget", "()Ljava/lang/Class;", "GetGetNotificationTargetHandler")]
			get {
				const string __id = "getNotificationTarget.()Ljava/lang/Class;";
				// Calls the Java override of the abstract getter with no arguments.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// Takes ownership of the returned local reference, so it is not leaked.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
