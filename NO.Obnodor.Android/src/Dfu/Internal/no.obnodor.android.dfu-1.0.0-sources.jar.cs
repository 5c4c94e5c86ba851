/*
 * Managed wrappers let .NET code create and call Java objects of the no.obnodor.android.dfu
 * internal packages through JNI: a stream class, a scanner factory, two scanner classes, an
 * interface wrapper and two exception types. Each class keeps a static JniPeerMembers bound to its
 * Java class name. Its constructors create the Java object and attach its handle, and its public
 * members marshal arguments into JNI values, call the Java method by name and signature, and
 * convert the result back. For every virtual member, a static handler and an n_ callback carry
 * Java calls the other way into the managed peer, so managed overrides run. Byte arrays are copied
 * into fresh Java arrays before a call and copied back afterwards.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NO.Obnodor.Android.Dfu.Internal {
	/// <summary>
	/// <para>This class wraps an HEX stream and transforms it into binary one. </para>
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='no.obnodor.android.dfu.internal']/class[@name='HexInputStream']"
	[global::Android.Runtime.Register ("no/obnodor/android/dfu/internal/HexInputStream", DoNotGenerateAcw=true)]
	public class HexInputStream : global::Java.IO.FilterInputStream {
		/// <summary>
		/// Binds this managed type to the Java class named in the string. Every constructor and
		/// method call below finds its Java counterpart through this object by name and JNI
		/// signature, so those strings must match the Java declarations exactly.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("no/obnodor/android/dfu/internal/HexInputStream", typeof (HexInputStream));

		/// <summary>
		/// JNI handle of the Java class itself, not of an instance. It comes from the shared static
		/// peer members, so every instance sees the same value.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the static members makes the base Java.Lang.Object machinery use this class's
		/// bindings rather than its parent's when it invokes methods on an instance.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report the Java class and managed type these bindings
		/// target. The base runtime uses them to tell this exact class apart from managed
		/// subclasses.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when a Java object already exists and only a managed wrapper is needed. The
		/// transfer value says whether the wrapper takes over the given JNI reference or leaves it
		/// with the caller.
		/// </summary>
		protected HexInputStream (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates a new Java HexInputStream around a .NET stream. The int is passed unchanged as
		/// the second Java constructor argument.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Ljava/io/InputStream;I)V", "")]
		public unsafe HexInputStream (global::System.IO.Stream p0, int p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already attached to this wrapper. Returning
			// keeps a second Java object from being made for the same managed peer.
			if (Handle != IntPtr.Zero)
				return;

			// The .NET stream is wrapped as a Java InputStream, and a local reference to it is
			// passed. The finally block deletes only that local reference after creation has run.
			IntPtr native_p0 = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (p0);
			try {
				// The two JNI argument slots live on the stack, in the order of the Java
				// signature: stream first, int second.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (p1);
				// Creation runs in steps. StartCreateInstance makes the Java object for the
				// runtime type given by GetType(), so a managed subclass gets its own Java class.
				// SetHandle then attaches it and takes ownership of the returned local reference.
				// FinishCreateInstance completes construction with the same signature and
				// arguments.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/io/InputStream;I)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/io/InputStream;I)V", this, __args);
			} finally {
				// Runs even if creation throws, so the local reference to the wrapped stream is
				// released either way.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Uses the same creation steps as the stream constructor, but the source is a managed byte
		/// array that is copied into a new Java array first.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "([BI)V", "")]
		public unsafe HexInputStream (byte[] p0, int p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// NewArray copies the managed bytes into a fresh Java byte[]. The Java constructor
			// sees only this copy, not the managed array.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (p1);
				var __r = _members.InstanceMethods.StartCreateInstance ("([BI)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("([BI)V", this, __args);
			} finally {
				// Any bytes the Java constructor changed in its copy are copied back into the
				// caller's array before the Java array's local reference is deleted. For a null
				// array neither step runs.
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed readPacket callback. Because it is static, it is
		/// built once and shared by every instance.
		/// </summary>
		static Delegate cb_readPacket_arrayB;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on ReadPacket. The runtime asks for this delegate so
		/// that Java calls to readPacket on a managed peer reach n_ReadPacket_arrayB.
		/// </summary>
		static Delegate GetReadPacket_arrayBHandler ()
		{
			// Built on the first request only; later requests return the same delegate.
			if (cb_readPacket_arrayB == null)
				cb_readPacket_arrayB = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_ReadPacket_arrayB);
			return cb_readPacket_arrayB;
		}

		/// <summary>
		/// Entry point when Java calls readPacket. It finds the managed peer for the Java object,
		/// copies the Java array into a managed one, and calls the virtual ReadPacket so any
		/// override runs.
		/// </summary>
		static int n_ReadPacket_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer is used because the JNI references belong to the Java caller for the
			// length of the call, so the wrappers must not delete them.
			var __this = global::Java.Lang.Object.GetObject<NO.Obnodor.Android.Dfu.Internal.HexInputStream> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] p0 = (byte[]) global::Android.Runtime.JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			var __ret = __this.ReadPacket (p0);
			// Copying back is how bytes written by a managed override reach the Java array the
			// caller passed. A null array has nothing to copy.
			if (p0 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for Java calls to sizeInBytes on a managed peer. It is created on first
		/// request and then reused.
		/// </summary>
		static Delegate cb_sizeInBytes;
#pragma warning disable 0169
		static Delegate GetSizeInBytesHandler ()
		{
			if (cb_sizeInBytes == null)
				cb_sizeInBytes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_SizeInBytes);
			return cb_sizeInBytes;
		}

		/// <summary>
		/// Finds the managed peer for the Java object and returns the result of its SizeInBytes.
		/// </summary>
		static int n_SizeInBytes (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<NO.Obnodor.Android.Dfu.Internal.HexInputStream> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SizeInBytes ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for Java calls to sizeInPackets, following the same lazy pattern as the
		/// other handlers.
		/// </summary>
		static Delegate cb_sizeInPackets_I;
#pragma warning disable 0169
		static Delegate GetSizeInPackets_IHandler ()
		{
			if (cb_sizeInPackets_I == null)
				cb_sizeInPackets_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SizeInPackets_I);
			return cb_sizeInPackets_I;
		}

		/// <summary>
		/// Passes the int from Java straight to SizeInPackets and returns its result unchanged.
		/// </summary>
		static int n_SizeInPackets_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			var __this = global::Java.Lang.Object.GetObject<NO.Obnodor.Android.Dfu.Internal.HexInputStream> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SizeInPackets (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls Java readPacket on a copy of the buffer, then copies the Java array back into p0,
		/// so afterwards p0 holds whatever Java wrote. For a 20-byte p0, a 20-byte Java array is
		/// created, filled from p0, passed, and its 20 bytes copied back. The int result is
		/// returned unchanged.
		/// </summary>
		[global::Android.Runtime.Register ("readPacket", "([B)I", "GetReadPacket_arrayBHandler")]
		public virtual unsafe int ReadPacket (byte[] p0)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// The Java method is found by the "name.signature" key, which must match the
				// Register attribute above.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("readPacket.([B)I", this, __args);
				return __rm;
			} finally {
				// The copy-back runs in finally, so p0 reflects the Java array even when the call
				// throws. A null p0 skips both the copy and the delete.
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		/// <summary>
		/// Asks the Java object for sizeInBytes with no arguments and returns its int result
		/// unchanged.
		/// </summary>
		[global::Android.Runtime.Register ("sizeInBytes", "()I", "GetSizeInBytesHandler")]
		public virtual unsafe int SizeInBytes ()
		{
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("sizeInBytes.()I", this, null);
			return __rm;
		}

		/// <summary>
		/// Passes p0 as the only Java argument to sizeInPackets and returns the Java result
		/// unchanged. An int needs no JNI reference, so there is nothing to free.
		/// </summary>
		[global::Android.Runtime.Register ("sizeInPackets", "(I)I", "GetSizeInPackets_IHandler")]
		public virtual unsafe int SizeInPackets (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("sizeInPackets.(I)I", this, __args);
			return __rm;
		}
	}
}
namespace NO.Obnodor.Android.Dfu.Internal.Scanner {
	/// <summary>
	/// Wraps a Java class whose static getScanner supplies a scanner. The Scanner property needs no
	/// instance of this class.
	/// </summary>
	[global::Android.Runtime.Register ("no/obnodor/android/dfu/internal/scanner/BootloaderScannerFactory", DoNotGenerateAcw=true)]
	public class BootloaderScannerFactory : global::Java.Lang.Object {
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("no/obnodor/android/dfu/internal/scanner/BootloaderScannerFactory", typeof (BootloaderScannerFactory));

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

		protected BootloaderScannerFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='no.obnodor.android.dfu.internal.scanner']/class[@name='BootloaderScannerFactory']/constructor[@name='BootloaderScannerFactory' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BootloaderScannerFactory () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Zero-argument creation passes null because there are no JNI arguments to marshal.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Each read makes a fresh call to the static Java getScanner; nothing is cached on the
		/// managed side.
		/// </summary>
		public static unsafe global::NO.Obnodor.Android.Dfu.Internal.Scanner.IBootloaderScanner Scanner {
			[global::Android.Runtime.Register ("getScanner", "()Lno/obnodor/android/dfu/internal/scanner/BootloaderScanner;", "GetGetScannerHandler")]
			get {
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getScanner.()Lno/obnodor/android/dfu/internal/scanner/BootloaderScanner;", null);
				// TransferLocalRef hands the returned local reference to the wrapper. GetObject
				// reuses an existing managed peer for that Java object, or creates a wrapper of a
				// type that implements IBootloaderScanner.
				return global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.Internal.Scanner.IBootloaderScanner> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
namespace NO.Obnodor.Android.Dfu.Internal.Scanner {
	/// <summary>
	/// Implements both the Bluetooth LE scan callback and IBootloaderScanner, so one object can
	/// serve as a scan callback for the adapter and also answer SearchFor.
	/// </summary>
	[global::Android.Runtime.Register ("no/obnodor/android/dfu/internal/scanner/BootloaderScannerJB", DoNotGenerateAcw=true)]
	public class BootloaderScannerJB : global::Java.Lang.Object, global::Android.Bluetooth.BluetoothAdapter.ILeScanCallback, global::NO.Obnodor.Android.Dfu.Internal.Scanner.IBootloaderScanner {
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("no/obnodor/android/dfu/internal/scanner/BootloaderScannerJB", typeof (BootloaderScannerJB));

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

		protected BootloaderScannerJB (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached delegate for Java's onLeScan callback, built once and shared by every instance.
		/// </summary>
		static Delegate cb_onLeScan_Landroid_bluetooth_BluetoothDevice_IarrayB;
#pragma warning disable 0169
		static Delegate GetOnLeScan_Landroid_bluetooth_BluetoothDevice_IarrayBHandler ()
		{
			if (cb_onLeScan_Landroid_bluetooth_BluetoothDevice_IarrayB == null)
				cb_onLeScan_Landroid_bluetooth_BluetoothDevice_IarrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, IntPtr>) n_OnLeScan_Landroid_bluetooth_BluetoothDevice_IarrayB);
			return cb_onLeScan_Landroid_bluetooth_BluetoothDevice_IarrayB;
		}

		/// <summary>
		/// Entry point when Java delivers onLeScan to a managed peer. The device and byte array are
		/// wrapped without taking ownership, and the int passes through. After the managed OnLeScan
		/// returns, the byte array is copied back into the Java array.
		/// </summary>
		static void n_OnLeScan_Landroid_bluetooth_BluetoothDevice_IarrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, IntPtr native_p2)
		{
			var __this = global::Java.Lang.Object.GetObject<NO.Obnodor.Android.Dfu.Internal.Scanner.BootloaderScannerJB> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Bluetooth.BluetoothDevice p0 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_p0, JniHandleOwnership.DoNotTransfer);
			byte[] p2 = (byte[]) global::Android.Runtime.JNIEnv.GetArray (native_p2, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.OnLeScan (p0, p1, p2);
			if (p2 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p2, native_p2);
		}
#pragma warning restore 0169

		static Delegate cb_searchFor_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSearchFor_Ljava_lang_String_Handler ()
		{
			if (cb_searchFor_Ljava_lang_String_ == null)
				cb_searchFor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SearchFor_Ljava_lang_String_);
			return cb_searchFor_Ljava_lang_String_;
		}

		/// <summary>
		/// Java entry point for searchFor. It converts the Java string to a managed one and calls
		/// the virtual SearchFor. It then returns a new Java string built from the result, as a
		/// local reference for the Java caller.
		/// </summary>
		static IntPtr n_SearchFor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<NO.Obnodor.Android.Dfu.Internal.Scanner.BootloaderScannerJB> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = global::Android.Runtime.JNIEnv.NewString (__this.SearchFor (p0));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/api/package[@name='no.obnodor.android.dfu.internal.scanner']/class[@name='BootloaderScannerJB']/constructor[@name='BootloaderScannerJB' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BootloaderScannerJB () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Forwards a scan result to Java onLeScan. A null device is sent as a null Java reference,
		/// the int passes unchanged, and the byte array is copied to Java before the call and back
		/// after it.
		/// </summary>
		[global::Android.Runtime.Register ("onLeScan", "(Landroid/bluetooth/BluetoothDevice;I[B)V", "GetOnLeScan_Landroid_bluetooth_BluetoothDevice_IarrayBHandler")]
		public virtual unsafe void OnLeScan (global::Android.Bluetooth.BluetoothDevice p0, int p1, byte[] p2)
		{
			IntPtr native_p2 = global::Android.Runtime.JNIEnv.NewArray (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (native_p2);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onLeScan.(Landroid/bluetooth/BluetoothDevice;I[B)V", this, __args);
			} finally {
				if (p2 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p2, p2);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				}
			}
		}

		/// <summary>
		/// Sends p0 to Java searchFor and returns the result as a managed string. GetString takes
		/// over and releases the returned local reference, and the argument's local reference is
		/// deleted in finally even when the call throws.
		/// </summary>
		[global::Android.Runtime.Register ("searchFor", "(Ljava/lang/String;)Ljava/lang/String;", "GetSearchFor_Ljava_lang_String_Handler")]
		public virtual unsafe string SearchFor (string p0)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("searchFor.(Ljava/lang/String;)Ljava/lang/String;", this, __args);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='no.obnodor.android.dfu.internal.scanner']/class[@name='BootloaderScannerJB']"
		public static class InterfaceConsts {
			
			// The following are fields from: no.obnodor.android.dfu.internal.scanner.BootloaderScanner
			// Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu.internal.scanner']/class[@name='BootloaderScannerJB']/field[@name='ADDRESS_DIFF']"
			[Register ("ADDRESS_DIFF")]
			public const int AddressDiff = (int) 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu.internal.scanner']/class[@name='BootloaderScannerJB']/field[@name='TIMEOUT']"
			[Register ("TIMEOUT")]
			public const long Timeout = (long) 5000;
		}
	}
}
namespace NO.Obnodor.Android.Dfu.Internal.Scanner {
	/// <summary>
	/// Second scanner wrapper, built on the Android LE ScanCallback class rather than
	/// BluetoothAdapter.ILeScanCallback. It exposes the same SearchFor member from
	/// IBootloaderScanner.
	/// </summary>
	[global::Android.Runtime.Register ("no/obnodor/android/dfu/internal/scanner/BootloaderScannerLollipop", DoNotGenerateAcw=true)]
	public class BootloaderScannerLollipop : global::Android.Bluetooth.LE.ScanCallback, global::NO.Obnodor.Android.Dfu.Internal.Scanner.IBootloaderScanner {
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("no/obnodor/android/dfu/internal/scanner/BootloaderScannerLollipop", typeof (BootloaderScannerLollipop));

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

		protected BootloaderScannerLollipop (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// This cache is separate from the one in BootloaderScannerJB: static fields belong to each
		/// class, so each scanner type keeps its own searchFor callback.
		/// </summary>
		static Delegate cb_searchFor_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSearchFor_Ljava_lang_String_Handler ()
		{
			if (cb_searchFor_Ljava_lang_String_ == null)
				cb_searchFor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SearchFor_Ljava_lang_String_);
			return cb_searchFor_Ljava_lang_String_;
		}

		/// <summary>
		/// Follows the same conversion path as the JB scanner's callback, but resolves the peer as
		/// BootloaderScannerLollipop.
		/// </summary>
		static IntPtr n_SearchFor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<NO.Obnodor.Android.Dfu.Internal.Scanner.BootloaderScannerLollipop> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = global::Android.Runtime.JNIEnv.NewString (__this.SearchFor (p0));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/api/package[@name='no.obnodor.android.dfu.internal.scanner']/class[@name='BootloaderScannerLollipop']/constructor[@name='BootloaderScannerLollipop' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BootloaderScannerLollipop () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Uses the same marshalling as BootloaderScannerJB.SearchFor. The lookup goes through this
		/// class's own peer members, so the Java method is resolved against the
		/// BootloaderScannerLollipop class.
		/// </summary>
		[global::Android.Runtime.Register ("searchFor", "(Ljava/lang/String;)Ljava/lang/String;", "GetSearchFor_Ljava_lang_String_Handler")]
		public virtual unsafe string SearchFor (string p0)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("searchFor.(Ljava/lang/String;)Ljava/lang/String;", this, __args);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='no.obnodor.android.dfu.internal.scanner']/class[@name='BootloaderScannerLollipop']"
		public static class InterfaceConsts {
			
			// The following are fields from: no.obnodor.android.dfu.internal.scanner.BootloaderScanner
			// Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu.internal.scanner']/class[@name='BootloaderScannerLollipop']/field[@name='ADDRESS_DIFF']"
			[Register ("ADDRESS_DIFF")]
			public const int AddressDiff = (int) 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu.internal.scanner']/class[@name='BootloaderScannerLollipop']/field[@name='TIMEOUT']"
			[Register ("TIMEOUT")]
			public const long Timeout = (long) 5000;
		}
	}
	// Metadata.xml XPath class reference: path="/api/package[@name='no.obnodor.android.dfu.internal.scanner']/class[@name='BootloaderScanner']"
	[global::Android.Runtime.Register ("no/obnodor/android/dfu/internal/scanner/BootloaderScanner", DoNotGenerateAcw=true)]
	public abstract class BootloaderScanner : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu.internal.scanner']/class[@name='BootloaderScanner']/field[@name='ADDRESS_DIFF']"
		[Register ("ADDRESS_DIFF")]
		public const int AddressDiff = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu.internal.scanner']/class[@name='BootloaderScanner']/field[@name='TIMEOUT']"
		[Register ("TIMEOUT")]
		public const long Timeout = (long) 5000;

		/// <summary>
		/// The internal constructor keeps code outside this assembly from subclassing or creating
		/// the type, which holds the two constants.
		/// </summary>
		internal BootloaderScanner () {}
	}
	/// <summary>
	/// <para>Interface to hold constants for scanner </para>
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='no.obnodor.android.dfu.internal.scanner']/class[@name='BootloaderScannerConsts']"
	[Obsolete ("Use the 'BootloaderScanner' type. This type will be removed in a future release.")]
	[global::Android.Runtime.Register ("no/obnodor/android/dfu/internal/scanner/BootloaderScanner", DoNotGenerateAcw=true)]
	public abstract class BootloaderScannerConsts : global::NO.Obnodor.Android.Dfu.Internal.Scanner.BootloaderScanner {
		/// <summary>
		/// The private constructor means no instance or subclass can exist, so the type carries
		/// only what it inherits from BootloaderScanner.
		/// </summary>
		private BootloaderScannerConsts () {}
	}
	// Metadata.xml XPath interface reference: path="/api/package[@name='no.obnodor.android.dfu.internal.scanner']/interface[@name='BootloaderScanner']"
	[global::Android.Runtime.Register ("no/obnodor/android/dfu/internal/scanner/BootloaderScanner", DoNotGenerateAcw=true)]
	internal class IBootloaderScannerInvoker : global::Java.Lang.Object, global::NO.Obnodor.Android.Dfu.Internal.Scanner.IBootloaderScanner {
		/// <summary>
		/// Per-instance global reference to the runtime Java class of the wrapped object. Method
		/// IDs are looked up on it, and Dispose deletes it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Unlike the classes above, this uses plain JniPeerMembers with the interface's Java name.
		/// Its class handle serves the instance-of check in Validate.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("no/obnodor/android/dfu/internal/scanner/BootloaderScanner", typeof (IBootloaderScannerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the concrete class captured in the constructor, not the interface class held in
		/// _members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a raw handle as IBootloaderScanner, reusing an existing peer when the runtime
		/// already has one for that Java object.
		/// </summary>
		public static new global::NO.Obnodor.Android.Dfu.Internal.Scanner.IBootloaderScanner GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.Internal.Scanner.IBootloaderScanner> (handle, transfer);
		}

		/// <summary>
		/// Runs as the base-constructor argument, so a handle whose object is not an instance of
		/// the Java interface is rejected with an InvalidCastException naming both types before the
		/// base stores it.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "no.obnodor.android.dfu.internal.scanner.BootloaderScanner"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference and zeroes it, so a second Dispose skips the delete.
		/// The base class then releases the object handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// After Validate, the object's class is fetched as a local reference and promoted to a
		/// global one that lives as long as this wrapper. The local reference is then freed at
		/// once.
		/// </summary>
		public IBootloaderScannerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
			this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached delegate for Java calls to searchFor that arrive through an interface wrapper.
		/// </summary>
		static Delegate cb_searchFor_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSearchFor_Ljava_lang_String_Handler ()
		{
			if (cb_searchFor_Ljava_lang_String_ == null)
				cb_searchFor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SearchFor_Ljava_lang_String_);
			return cb_searchFor_Ljava_lang_String_;
		}

		/// <summary>
		/// Resolves the peer through the interface, so whichever managed type wraps the Java object
		/// has its SearchFor called.
		/// </summary>
		static IntPtr n_SearchFor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<NO.Obnodor.Android.Dfu.Internal.Scanner.IBootloaderScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = global::Android.Runtime.JNIEnv.NewString (__this.SearchFor (p0));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for searchFor, looked up on first call against class_ref and reused
		/// afterwards. It is kept per instance because class_ref can differ between wrapped
		/// objects.
		/// </summary>
		IntPtr id_searchFor_Ljava_lang_String_;
		/// <summary>
		/// Calls Java searchFor directly through JNIEnv rather than through peer members. It
		/// fetches or reuses the method ID, passes a new Java string built from p0, and turns the
		/// returned reference into a managed string before deleting the argument's local reference.
		/// </summary>
		public unsafe string SearchFor (string p0)
		{
			if (id_searchFor_Ljava_lang_String_ == IntPtr.Zero)
				id_searchFor_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "searchFor", "(Ljava/lang/String;)Ljava/lang/String;");
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			var __rm = global::Android.Runtime.JNIEnv.CallObjectMethod  (Handle, id_searchFor_Ljava_lang_String_, __args);
			// GetString with TransferLocalRef frees the returned local reference, so only the
			// argument string is left to delete.
			var __rsval = global::Android.Runtime.JNIEnv.GetString (__rm, JniHandleOwnership.TransferLocalRef);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			return __rsval;
		}

	}
}
namespace NO.Obnodor.Android.Dfu.Internal.Exception {
	/// <summary>
	/// Managed wrapper for a Java exception type. Instances can be created from C# with a message,
	/// or wrapped around existing Java exceptions of this class through the protected constructor.
	/// </summary>
	[global::Android.Runtime.Register ("no/obnodor/android/dfu/internal/exception/DeviceDisconnectedException", DoNotGenerateAcw=true)]
	public class DeviceDisconnectedException : global::Java.Lang.Exception {
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("no/obnodor/android/dfu/internal/exception/DeviceDisconnectedException", typeof (DeviceDisconnectedException));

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

		protected DeviceDisconnectedException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='no.obnodor.android.dfu.internal.exception']/class[@name='DeviceDisconnectedException']/constructor[@name='DeviceDisconnectedException' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe DeviceDisconnectedException (string p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The message is sent to Java as a new string, and its local reference is deleted in
			// finally whether creation succeeds or throws.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

	}
	// Metadata.xml XPath class reference: path="/api/package[@name='no.obnodor.android.dfu.internal.exception']/class[@name='DfuException']"
	[global::Android.Runtime.Register ("no/obnodor/android/dfu/internal/exception/DfuException", DoNotGenerateAcw=true)]
	public class DfuException : global::Java.Lang.Exception {
		/// <summary>
		/// Binds the DfuException Java class; both constructors and ErrorNumber resolve through
		/// these members.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("no/obnodor/android/dfu/internal/exception/DfuException", typeof (DfuException));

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

		/// <summary>
		/// Cached delegate for Java calls to getErrorNumber, so a managed override of ErrorNumber
		/// also answers Java callers.
		/// </summary>
		static Delegate cb_getErrorNumber;
#pragma warning disable 0169
		static Delegate GetGetErrorNumberHandler ()
		{
			if (cb_getErrorNumber == null)
				cb_getErrorNumber = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetErrorNumber);
			return cb_getErrorNumber;
		}

		/// <summary>
		/// Finds the managed peer and returns its ErrorNumber property.
		/// </summary>
		static int n_GetErrorNumber (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<NO.Obnodor.Android.Dfu.Internal.Exception.DfuException> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ErrorNumber;
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/api/package[@name='no.obnodor.android.dfu.internal.exception']/class[@name='DfuException']/constructor[@name='DfuException' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;I)V", "")]
		public unsafe DfuException (string p0, int p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The string and the int are sent in that order, matching the (Ljava/lang/String;I)V
			// signature. Only the string needs a local reference to free.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (p1);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;I)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;I)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Each read calls Java getErrorNumber again and stores nothing on the managed side, so it
		/// returns whatever the Java object reports at that moment.
		/// </summary>
		public virtual unsafe int ErrorNumber {
			// Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu.internal.exception']/class[@name='DfuException']/method[@name='getErrorNumber' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getErrorNumber", "()I", "GetGetErrorNumberHandler")]
			get {
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("getErrorNumber.()I", this, null);
				return __rm;
			}
		}

	}
}
