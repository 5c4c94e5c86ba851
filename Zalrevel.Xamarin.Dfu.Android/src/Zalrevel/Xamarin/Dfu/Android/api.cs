/*
 * Wraps a Java IntentService class so that managed code can subclass it and start it as an Android
 * service. The constants copy the Java class's values: intent-extra keys, broadcast action
 * strings, progress codes (all negative, from -1 to -7), error codes built around ErrorMask 4096
 * (ErrorCrcError 4109 is 4096 + 13), the bit values 256, 512, 1024 and 2048 for remote types, log
 * levels, file types and protected connection-state codes. One static JniPeerMembers table
 * resolves every field, constructor and method by its JNI name and signature. Calls made from
 * managed code go out through that table as virtual JNI invocations. Calls that start in Java come
 * back through the static n_ connector methods named in each Register attribute, which find the
 * managed peer and dispatch to the virtual C# member.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Zalrevel.Xamarin.Dfu.Android
{
	// Metadata.xml XPath class reference: path="/api/package[@name='android']/class[@name='DfuBaseService']"
	[global::Android.Runtime.Register ("no/obnodor/android/dfu/DfuBaseService", DoNotGenerateAcw=true)]
	public abstract class DfuBaseService : global::Android.App.IntentService
	{
		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ACTION_ABORT']"
		[global::Android.Runtime.Register ("ACTION_ABORT")]
		public const int ActionAbort = (int) 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ACTION_PAUSE']"
		[global::Android.Runtime.Register ("ACTION_PAUSE")]
		public const int ActionPause = (int) 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ACTION_RESUME']"
		[global::Android.Runtime.Register ("ACTION_RESUME")]
		public const int ActionResume = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_BLUETOOTH_DISABLED']"
		[global::Android.Runtime.Register ("ERROR_BLUETOOTH_DISABLED")]
		public const int ErrorBluetoothDisabled = (int) 4106;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_CONNECTION_MASK']"
		[global::Android.Runtime.Register ("ERROR_CONNECTION_MASK")]
		public const int ErrorConnectionMask = (int) 16384;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_CONNECTION_STATE_MASK']"
		[global::Android.Runtime.Register ("ERROR_CONNECTION_STATE_MASK")]
		public const int ErrorConnectionStateMask = (int) 32768;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_CRC_ERROR']"
		[global::Android.Runtime.Register ("ERROR_CRC_ERROR")]
		public const int ErrorCrcError = (int) 4109;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_DEVICE_DISCONNECTED']"
		[global::Android.Runtime.Register ("ERROR_DEVICE_DISCONNECTED")]
		public const int ErrorDeviceDisconnected = (int) 4096;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_DEVICE_NOT_BONDED']"
		[global::Android.Runtime.Register ("ERROR_DEVICE_NOT_BONDED")]
		public const int ErrorDeviceNotBonded = (int) 4110;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_FILE_ERROR']"
		[global::Android.Runtime.Register ("ERROR_FILE_ERROR")]
		public const int ErrorFileError = (int) 4098;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_FILE_INVALID']"
		[global::Android.Runtime.Register ("ERROR_FILE_INVALID")]
		public const int ErrorFileInvalid = (int) 4099;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_FILE_IO_EXCEPTION']"
		[global::Android.Runtime.Register ("ERROR_FILE_IO_EXCEPTION")]
		public const int ErrorFileIoException = (int) 4100;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_FILE_NOT_FOUND']"
		[global::Android.Runtime.Register ("ERROR_FILE_NOT_FOUND")]
		public const int ErrorFileNotFound = (int) 4097;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_FILE_SIZE_INVALID']"
		[global::Android.Runtime.Register ("ERROR_FILE_SIZE_INVALID")]
		public const int ErrorFileSizeInvalid = (int) 4108;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_FILE_TYPE_UNSUPPORTED']"
		[global::Android.Runtime.Register ("ERROR_FILE_TYPE_UNSUPPORTED")]
		public const int ErrorFileTypeUnsupported = (int) 4105;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_INIT_PACKET_REQUIRED']"
		[global::Android.Runtime.Register ("ERROR_INIT_PACKET_REQUIRED")]
		public const int ErrorInitPacketRequired = (int) 4107;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_INVALID_RESPONSE']"
		[global::Android.Runtime.Register ("ERROR_INVALID_RESPONSE")]
		public const int ErrorInvalidResponse = (int) 4104;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_MASK']"
		[global::Android.Runtime.Register ("ERROR_MASK")]
		public const int ErrorMask = (int) 4096;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_PROGRESS_LOST']"
		[global::Android.Runtime.Register ("ERROR_PROGRESS_LOST")]
		public const int ErrorProgressLost = (int) 4111;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_REMOTE_MASK']"
		[global::Android.Runtime.Register ("ERROR_REMOTE_MASK")]
		public const int ErrorRemoteMask = (int) 8192;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_REMOTE_TYPE_LEGACY']"
		[global::Android.Runtime.Register ("ERROR_REMOTE_TYPE_LEGACY")]
		public const int ErrorRemoteTypeLegacy = (int) 256;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_REMOTE_TYPE_SECURE']"
		[global::Android.Runtime.Register ("ERROR_REMOTE_TYPE_SECURE")]
		public const int ErrorRemoteTypeSecure = (int) 512;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_REMOTE_TYPE_SECURE_BUTTONLESS']"
		[global::Android.Runtime.Register ("ERROR_REMOTE_TYPE_SECURE_BUTTONLESS")]
		public const int ErrorRemoteTypeSecureButtonless = (int) 2048;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_REMOTE_TYPE_SECURE_EXTENDED']"
		[global::Android.Runtime.Register ("ERROR_REMOTE_TYPE_SECURE_EXTENDED")]
		public const int ErrorRemoteTypeSecureExtended = (int) 1024;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_SERVICE_DISCOVERY_NOT_STARTED']"
		[global::Android.Runtime.Register ("ERROR_SERVICE_DISCOVERY_NOT_STARTED")]
		public const int ErrorServiceDiscoveryNotStarted = (int) 4101;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_SERVICE_NOT_FOUND']"
		[global::Android.Runtime.Register ("ERROR_SERVICE_NOT_FOUND")]
		public const int ErrorServiceNotFound = (int) 4102;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_TYPE_COMMUNICATION']"
		[global::Android.Runtime.Register ("ERROR_TYPE_COMMUNICATION")]
		public const int ErrorTypeCommunication = (int) 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_TYPE_COMMUNICATION_STATE']"
		[global::Android.Runtime.Register ("ERROR_TYPE_COMMUNICATION_STATE")]
		public const int ErrorTypeCommunicationState = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_TYPE_DFU_REMOTE']"
		[global::Android.Runtime.Register ("ERROR_TYPE_DFU_REMOTE")]
		public const int ErrorTypeDfuRemote = (int) 3;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='ERROR_TYPE_OTHER']"
		[global::Android.Runtime.Register ("ERROR_TYPE_OTHER")]
		public const int ErrorTypeOther = (int) 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='LOG_LEVEL_APPLICATION']"
		[global::Android.Runtime.Register ("LOG_LEVEL_APPLICATION")]
		public const int LogLevelApplication = (int) 10;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='LOG_LEVEL_DEBUG']"
		[global::Android.Runtime.Register ("LOG_LEVEL_DEBUG")]
		public const int LogLevelDebug = (int) 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='LOG_LEVEL_ERROR']"
		[global::Android.Runtime.Register ("LOG_LEVEL_ERROR")]
		public const int LogLevelError = (int) 20;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='LOG_LEVEL_INFO']"
		[global::Android.Runtime.Register ("LOG_LEVEL_INFO")]
		public const int LogLevelInfo = (int) 5;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='LOG_LEVEL_VERBOSE']"
		[global::Android.Runtime.Register ("LOG_LEVEL_VERBOSE")]
		public const int LogLevelVerbose = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='LOG_LEVEL_WARNING']"
		[global::Android.Runtime.Register ("LOG_LEVEL_WARNING")]
		public const int LogLevelWarning = (int) 15;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='MIME_TYPE_OCTET_STREAM']"
		[global::Android.Runtime.Register ("MIME_TYPE_OCTET_STREAM")]
		public const string MimeTypeOctetStream = "application/octet-stream";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='MIME_TYPE_ZIP']"
		[global::Android.Runtime.Register ("MIME_TYPE_ZIP")]
		public const string MimeTypeZip = "application/zip";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='NOTIFICATION_CHANNEL_DFU']"
		[global::Android.Runtime.Register ("NOTIFICATION_CHANNEL_DFU")]
		public const string NotificationChannelDfu = "dfu";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='NOTIFICATION_ID']"
		[global::Android.Runtime.Register ("NOTIFICATION_ID")]
		public const int NotificationId = (int) 283;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='PROGRESS_ABORTED']"
		[global::Android.Runtime.Register ("PROGRESS_ABORTED")]
		public const int ProgressAborted = (int) -7;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='PROGRESS_COMPLETED']"
		[global::Android.Runtime.Register ("PROGRESS_COMPLETED")]
		public const int ProgressCompleted = (int) -6;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='PROGRESS_CONNECTING']"
		[global::Android.Runtime.Register ("PROGRESS_CONNECTING")]
		public const int ProgressConnecting = (int) -1;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='PROGRESS_DISCONNECTING']"
		[global::Android.Runtime.Register ("PROGRESS_DISCONNECTING")]
		public const int ProgressDisconnecting = (int) -5;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='PROGRESS_ENABLING_DFU_MODE']"
		[global::Android.Runtime.Register ("PROGRESS_ENABLING_DFU_MODE")]
		public const int ProgressEnablingDfuMode = (int) -3;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='PROGRESS_STARTING']"
		[global::Android.Runtime.Register ("PROGRESS_STARTING")]
		public const int ProgressStarting = (int) -2;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='PROGRESS_VALIDATING']"
		[global::Android.Runtime.Register ("PROGRESS_VALIDATING")]
		public const int ProgressValidating = (int) -4;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='STATE_CLOSED']"
		[global::Android.Runtime.Register ("STATE_CLOSED")]
		protected const int StateClosed = (int) -5;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='STATE_CONNECTED']"
		[global::Android.Runtime.Register ("STATE_CONNECTED")]
		protected const int StateConnected = (int) -2;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='STATE_CONNECTED_AND_READY']"
		[global::Android.Runtime.Register ("STATE_CONNECTED_AND_READY")]
		protected const int StateConnectedAndReady = (int) -3;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='STATE_CONNECTING']"
		[global::Android.Runtime.Register ("STATE_CONNECTING")]
		protected const int StateConnecting = (int) -1;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='STATE_DISCONNECTED']"
		[global::Android.Runtime.Register ("STATE_DISCONNECTED")]
		protected const int StateDisconnected = (int) 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='STATE_DISCONNECTING']"
		[global::Android.Runtime.Register ("STATE_DISCONNECTING")]
		protected const int StateDisconnecting = (int) -4;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='TYPE_APPLICATION']"
		[global::Android.Runtime.Register ("TYPE_APPLICATION")]
		public const int TypeApplication = (int) 4;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='TYPE_AUTO']"
		[global::Android.Runtime.Register ("TYPE_AUTO")]
		public const int TypeAuto = (int) 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='TYPE_BOOTLOADER']"
		[global::Android.Runtime.Register ("TYPE_BOOTLOADER")]
		public const int TypeBootloader = (int) 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='TYPE_SOFT_DEVICE']"
		[global::Android.Runtime.Register ("TYPE_SOFT_DEVICE")]
		public const int TypeSoftDevice = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='BROADCAST_ACTION']"
		[global::Android.Runtime.Register ("BROADCAST_ACTION")]
		public const string BroadcastAction = "no.obnodor.android.dfu.broadcast.BROADCAST_ACTION";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='BROADCAST_ERROR']"
		[global::Android.Runtime.Register ("BROADCAST_ERROR")]
		public const string BroadcastError = "no.obnodor.android.dfu.broadcast.BROADCAST_ERROR";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='BROADCAST_LOG']"
		[global::Android.Runtime.Register ("BROADCAST_LOG")]
		public const string BroadcastLog = "no.obnodor.android.dfu.broadcast.BROADCAST_LOG";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='BROADCAST_PROGRESS']"
		[global::Android.Runtime.Register ("BROADCAST_PROGRESS")]
		public const string BroadcastProgress = "no.obnodor.android.dfu.broadcast.BROADCAST_PROGRESS";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_ACTION']"
		[global::Android.Runtime.Register ("EXTRA_ACTION")]
		public const string ExtraAction = "no.obnodor.android.dfu.extra.EXTRA_ACTION";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_AVG_SPEED_B_PER_MS']"
		[global::Android.Runtime.Register ("EXTRA_AVG_SPEED_B_PER_MS")]
		public const string ExtraAvgSpeedBPerMs = "no.obnodor.android.dfu.extra.EXTRA_AVG_SPEED_B_PER_MS";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_CURRENT_MTU']"
		[global::Android.Runtime.Register ("EXTRA_CURRENT_MTU")]
		public const string ExtraCurrentMtu = "no.obnodor.android.dfu.extra.EXTRA_CURRENT_MTU";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_CUSTOM_UUIDS_FOR_BUTTONLESS_DFU_WITHOUT_BOND_SHARING']"
		[global::Android.Runtime.Register ("EXTRA_CUSTOM_UUIDS_FOR_BUTTONLESS_DFU_WITHOUT_BOND_SHARING")]
		public const string ExtraCustomUuidsForButtonlessDfuWithoutBondSharing = "no.obnodor.android.dfu.extra.EXTRA_CUSTOM_UUIDS_FOR_BUTTONLESS_DFU_WITHOUT_BOND_SHARING";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_CUSTOM_UUIDS_FOR_BUTTONLESS_DFU_WITH_BOND_SHARING']"
		[global::Android.Runtime.Register ("EXTRA_CUSTOM_UUIDS_FOR_BUTTONLESS_DFU_WITH_BOND_SHARING")]
		public const string ExtraCustomUuidsForButtonlessDfuWithBondSharing = "no.obnodor.android.dfu.extra.EXTRA_CUSTOM_UUIDS_FOR_BUTTONLESS_DFU_WITH_BOND_SHARING";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_CUSTOM_UUIDS_FOR_EXPERIMENTAL_BUTTONLESS_DFU']"
		[global::Android.Runtime.Register ("EXTRA_CUSTOM_UUIDS_FOR_EXPERIMENTAL_BUTTONLESS_DFU")]
		public const string ExtraCustomUuidsForExperimentalButtonlessDfu = "no.obnodor.android.dfu.extra.EXTRA_CUSTOM_UUIDS_FOR_EXPERIMENTAL_BUTTONLESS_DFU";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_CUSTOM_UUIDS_FOR_LEGACY_DFU']"
		[global::Android.Runtime.Register ("EXTRA_CUSTOM_UUIDS_FOR_LEGACY_DFU")]
		public const string ExtraCustomUuidsForLegacyDfu = "no.obnodor.android.dfu.extra.EXTRA_CUSTOM_UUIDS_FOR_LEGACY_DFU";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_CUSTOM_UUIDS_FOR_SECURE_DFU']"
		[global::Android.Runtime.Register ("EXTRA_CUSTOM_UUIDS_FOR_SECURE_DFU")]
		public const string ExtraCustomUuidsForSecureDfu = "no.obnodor.android.dfu.extra.EXTRA_CUSTOM_UUIDS_FOR_SECURE_DFU";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_DATA']"
		[global::Android.Runtime.Register ("EXTRA_DATA")]
		public const string ExtraData = "no.obnodor.android.dfu.extra.EXTRA_DATA";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_DATA_OBJECT_DELAY']"
		[global::Android.Runtime.Register ("EXTRA_DATA_OBJECT_DELAY")]
		public const string ExtraDataObjectDelay = "no.obnodor.android.dfu.extra.EXTRA_DATA_OBJECT_DELAY";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_DEVICE_ADDRESS']"
		[global::Android.Runtime.Register ("EXTRA_DEVICE_ADDRESS")]
		public const string ExtraDeviceAddress = "no.obnodor.android.dfu.extra.EXTRA_DEVICE_ADDRESS";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_DEVICE_NAME']"
		[global::Android.Runtime.Register ("EXTRA_DEVICE_NAME")]
		public const string ExtraDeviceName = "no.obnodor.android.dfu.extra.EXTRA_DEVICE_NAME";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_DISABLE_NOTIFICATION']"
		[global::Android.Runtime.Register ("EXTRA_DISABLE_NOTIFICATION")]
		public const string ExtraDisableNotification = "no.obnodor.android.dfu.extra.EXTRA_DISABLE_NOTIFICATION";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_DISABLE_RESUME']"
		[global::Android.Runtime.Register ("EXTRA_DISABLE_RESUME")]
		public const string ExtraDisableResume = "no.obnodor.android.dfu.extra.EXTRA_DISABLE_RESUME";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_ERROR_TYPE']"
		[global::Android.Runtime.Register ("EXTRA_ERROR_TYPE")]
		public const string ExtraErrorType = "no.obnodor.android.dfu.extra.EXTRA_ERROR_TYPE";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_FILE_MIME_TYPE']"
		[global::Android.Runtime.Register ("EXTRA_FILE_MIME_TYPE")]
		public const string ExtraFileMimeType = "no.obnodor.android.dfu.extra.EXTRA_MIME_TYPE";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_FILE_PATH']"
		[global::Android.Runtime.Register ("EXTRA_FILE_PATH")]
		public const string ExtraFilePath = "no.obnodor.android.dfu.extra.EXTRA_FILE_PATH";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_FILE_RES_ID']"
		[global::Android.Runtime.Register ("EXTRA_FILE_RES_ID")]
		public const string ExtraFileResId = "no.obnodor.android.dfu.extra.EXTRA_FILE_RES_ID";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_FILE_TYPE']"
		[global::Android.Runtime.Register ("EXTRA_FILE_TYPE")]
		public const string ExtraFileType = "no.obnodor.android.dfu.extra.EXTRA_FILE_TYPE";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_FILE_URI']"
		[global::Android.Runtime.Register ("EXTRA_FILE_URI")]
		public const string ExtraFileUri = "no.obnodor.android.dfu.extra.EXTRA_FILE_URI";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_FORCE_DFU']"
		[global::Android.Runtime.Register ("EXTRA_FORCE_DFU")]
		public const string ExtraForceDfu = "no.obnodor.android.dfu.extra.EXTRA_FORCE_DFU";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_FORCE_SCANNING_FOR_BOOTLOADER_IN_LEGACY_DFU']"
		[global::Android.Runtime.Register ("EXTRA_FORCE_SCANNING_FOR_BOOTLOADER_IN_LEGACY_DFU")]
		public const string ExtraForceScanningForBootloaderInLegacyDfu = "no.obnodor.android.dfu.extra.EXTRA_FORCE_SCANNING_FOR_BOOTLOADER_IN_LEGACY_DFU";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_FOREGROUND_SERVICE']"
		[global::Android.Runtime.Register ("EXTRA_FOREGROUND_SERVICE")]
		public const string ExtraForegroundService = "no.obnodor.android.dfu.extra.EXTRA_FOREGROUND_SERVICE";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_INIT_FILE_PATH']"
		[global::Android.Runtime.Register ("EXTRA_INIT_FILE_PATH")]
		public const string ExtraInitFilePath = "no.obnodor.android.dfu.extra.EXTRA_INIT_FILE_PATH";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_INIT_FILE_RES_ID']"
		[global::Android.Runtime.Register ("EXTRA_INIT_FILE_RES_ID")]
		public const string ExtraInitFileResId = "no.obnodor.android.dfu.extra.EXTRA_INIT_FILE_RES_ID";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_INIT_FILE_URI']"
		[global::Android.Runtime.Register ("EXTRA_INIT_FILE_URI")]
		public const string ExtraInitFileUri = "no.obnodor.android.dfu.extra.EXTRA_INIT_FILE_URI";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_KEEP_BOND']"
		[global::Android.Runtime.Register ("EXTRA_KEEP_BOND")]
		public const string ExtraKeepBond = "no.obnodor.android.dfu.extra.EXTRA_KEEP_BOND";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_LOG_LEVEL']"
		[global::Android.Runtime.Register ("EXTRA_LOG_LEVEL")]
		public const string ExtraLogLevel = "no.obnodor.android.dfu.extra.EXTRA_LOG_LEVEL";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_LOG_MESSAGE']"
		[global::Android.Runtime.Register ("EXTRA_LOG_MESSAGE")]
		public const string ExtraLogMessage = "no.obnodor.android.dfu.extra.EXTRA_LOG_INFO";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_MAX_DFU_ATTEMPTS']"
		[global::Android.Runtime.Register ("EXTRA_MAX_DFU_ATTEMPTS")]
		public const string ExtraMaxDfuAttempts = "no.obnodor.android.dfu.extra.EXTRA_MAX_DFU_ATTEMPTS";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_MBR_SIZE']"
		[global::Android.Runtime.Register ("EXTRA_MBR_SIZE")]
		public const string ExtraMbrSize = "no.obnodor.android.dfu.extra.EXTRA_MBR_SIZE";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_MTU']"
		[global::Android.Runtime.Register ("EXTRA_MTU")]
		public const string ExtraMtu = "no.obnodor.android.dfu.extra.EXTRA_MTU";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_PACKET_RECEIPT_NOTIFICATIONS_ENABLED']"
		[global::Android.Runtime.Register ("EXTRA_PACKET_RECEIPT_NOTIFICATIONS_ENABLED")]
		public const string ExtraPacketReceiptNotificationsEnabled = "no.obnodor.android.dfu.extra.EXTRA_PRN_ENABLED";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_PACKET_RECEIPT_NOTIFICATIONS_VALUE']"
		[global::Android.Runtime.Register ("EXTRA_PACKET_RECEIPT_NOTIFICATIONS_VALUE")]
		public const string ExtraPacketReceiptNotificationsValue = "no.obnodor.android.dfu.extra.EXTRA_PRN_VALUE";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_PART_CURRENT']"
		[global::Android.Runtime.Register ("EXTRA_PART_CURRENT")]
		public const string ExtraPartCurrent = "no.obnodor.android.dfu.extra.EXTRA_PART_CURRENT";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_PARTS_TOTAL']"
		[global::Android.Runtime.Register ("EXTRA_PARTS_TOTAL")]
		public const string ExtraPartsTotal = "no.obnodor.android.dfu.extra.EXTRA_PARTS_TOTAL";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_PROGRESS']"
		[global::Android.Runtime.Register ("EXTRA_PROGRESS")]
		public const string ExtraProgress = "no.obnodor.android.dfu.extra.EXTRA_PROGRESS";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_RESTORE_BOND']"
		[global::Android.Runtime.Register ("EXTRA_RESTORE_BOND")]
		public const string ExtraRestoreBond = "no.obnodor.android.dfu.extra.EXTRA_RESTORE_BOND";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_SPEED_B_PER_MS']"
		[global::Android.Runtime.Register ("EXTRA_SPEED_B_PER_MS")]
		public const string ExtraSpeedBPerMs = "no.obnodor.android.dfu.extra.EXTRA_SPEED_B_PER_MS";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='EXTRA_UNSAFE_EXPERIMENTAL_BUTTONLESS_DFU']"
		[global::Android.Runtime.Register ("EXTRA_UNSAFE_EXPERIMENTAL_BUTTONLESS_DFU")]
		public const string ExtraUnsafeExperimentalButtonlessDfu = "no.obnodor.android.dfu.extra.EXTRA_UNSAFE_EXPERIMENTAL_BUTTONLESS_DFU";

		// Metadata.xml XPath field reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/field[@name='mConnectionState']"
		[global::Android.Runtime.Register ("mConnectionState")]
		protected int MConnectionState {
			// Reads the Java int field through the peer table on every access; no managed copy is
			// kept, so the getter returns whatever Java code stored last.
			get {
				const string __id = "mConnectionState.I";
				// Passing this selects the Java object bound to this wrapper, so the read targets
				// this instance's field rather than a static one.
				return _members.InstanceFields.GetInt32Value (__id, this);
			}
			// Writes straight into the Java field; Java code that reads mConnectionState next sees
			// the new value, and there is no managed cache to keep in step.
			set {
				// Same id as the getter, so both accessors resolve to the one Java field.
				const string __id = "mConnectionState.I";
				// The C# int is stored as a Java int without conversion, because both are signed
				// 32-bit, so state codes such as -3 keep their sign.
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// The single peer table shared by every instance and member of this class; it binds the
		/// JNI class name to this managed type and caches field and method IDs by their id strings,
		/// so repeated calls reuse them.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("no/obnodor/android/dfu/DfuBaseService", typeof (DfuBaseService));

		/// <summary>
		/// Raw handle of the Java class object, exposed inside the assembly for code that needs the
		/// class reference itself rather than an instance.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				// Read from the shared table on each access, so it stays consistent with the class
				// that _members resolved.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the shared table to the Java.Lang.Object base, so inherited members resolve their
		/// IDs against this Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// The same static instance for every object, not a per-instance copy.
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, marks this wrapper's level in the class hierarchy for the
		/// runtime, which uses it to choose between virtual and non-virtual invocation.
		/// </summary>
		protected override IntPtr ThresholdClass {
			// Same handle as class_ref, taken from the shared table.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type recorded in the peer table, DfuBaseService, not the runtime type of a
		/// subclass instance.
		/// </summary>
		protected override global::System.Type ThresholdType {
			// Comes from the table's constructor argument typeof(DfuBaseService).
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime when a Java object already exists and needs a managed wrapper;
		/// transfer states whether this wrapper takes over the JNI reference it receives.
		/// </summary>
		protected DfuBaseService (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/constructor[@name='DfuBaseService' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe DfuBaseService () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the Java constructor: no parameters, void return.
			const string __id = "()V";

			// A handle already set means a Java object is already bound to this wrapper, so
			// creating a second Java instance would leave one wrapper with two objects;
			// construction stops here instead.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Passing the runtime type of this, not DfuBaseService, lets a C# subclass get its own
			// Java counterpart class, which matters because the Java class here is abstract.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// TransferLocalRef lets the wrapper take the new local reference, keep its own
			// long-lived reference and release the local one.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// The Java constructor runs only after the handle is bound, so Java calls made during
			// construction can find this managed peer.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Cached connector delegate for isDebug; built on first request and reused for every later
		/// call from Java.
		/// </summary>
		static Delegate cb_isDebug;
#pragma warning disable 0169
		/// <summary>
		/// Named as the third argument of the Register attribute on IsDebug, which is how the
		/// runtime finds it when binding the Java method to managed code.
		/// </summary>
		static Delegate GetIsDebugHandler ()
		{
			// Built lazily; the JNINativeWrapper delegate adds exception marshaling so a managed
			// exception does not unwind straight across the JNI boundary.
			if (cb_isDebug == null)
				cb_isDebug = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsDebug);
			// Returns the same delegate on each later call, since the field is only assigned while
			// null.
			return cb_isDebug;
		}

		/// <summary>
		/// Entry point when Java calls isDebug on an instance whose managed class overrides it;
		/// jnienv and native__this come from JNI.
		/// </summary>
		static bool n_IsDebug (IntPtr jnienv, IntPtr native__this)
		{
			// Looks up the existing managed peer for the Java object; DoNotTransfer because the
			// reference still belongs to the JNI caller.
			global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the virtual property, so a C# override supplies the answer, which returns to
			// Java as a JNI boolean.
			return __this.IsDebug;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/method[@name='isDebug' and count(parameter)=0]"
		protected virtual unsafe bool IsDebug {
			// Binds the getter to Java isDebug with signature ()Z, a boolean with no arguments,
			// and names GetIsDebugHandler as its connector.
			[Register ("isDebug", "()Z", "GetIsDebugHandler")] get
			{
				// Method name plus signature form the lookup key; a mismatch with the Java method
				// would make the ID lookup fail.
				const string __id = "isDebug.()Z";

				// Virtual invocation with no argument array, so the most derived Java
				// implementation of isDebug answers.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
		}

		/// <summary>
		/// Cached connector delegate for getNotificationTarget, created at most once per lazy
		/// check.
		/// </summary>
		static Delegate cb_getNotificationTarget;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on NotificationTarget, so Java calls to
		/// getNotificationTarget reach managed code.
		/// </summary>
		static Delegate GetGetNotificationTargetHandler ()
		{
			// Func<IntPtr, IntPtr, IntPtr>: JNI environment, Java this, and a returned object
			// reference.
			if (cb_getNotificationTarget == null)
				cb_getNotificationTarget = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNotificationTarget);
			// Later requests get the cached delegate.
			return cb_getNotificationTarget;
		}

		/// <summary>
		/// Runs when Java asks for the target class; the abstract property gives the subclass the
		/// only say in the answer.
		/// </summary>
		static IntPtr n_GetNotificationTarget (IntPtr jnienv, IntPtr native__this)
		{
			// Finds the managed subclass instance that owns this Java object.
			global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed Class is returned as a new local JNI reference, which JNI releases when
			// the native call ends, so Java receives a usable class reference.
			return JNIEnv.ToLocalJniHandle (__this.NotificationTarget);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/method[@name='getNotificationTarget' and count(parameter)=0]"
		protected abstract global::Java.Lang.Class NotificationTarget {
			// Abstract, so every managed subclass must return a Java Class; unlike the other
			// members there is no Java call to fall back on.
			[Register ("getNotificationTarget", "()Ljava/lang/Class;", "GetGetNotificationTargetHandler")] get;
		}

		/// <summary>
		/// Cached connector delegate for close(BluetoothGatt).
		/// </summary>
		static Delegate cb_close_Landroid_bluetooth_BluetoothGatt_;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from the Register attribute on Close.
		/// </summary>
		static Delegate GetClose_Landroid_bluetooth_BluetoothGatt_Handler ()
		{
			// Action signature: JNI environment, Java this and the gatt reference, with no return
			// value.
			if (cb_close_Landroid_bluetooth_BluetoothGatt_ == null)
				cb_close_Landroid_bluetooth_BluetoothGatt_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Close_Landroid_bluetooth_BluetoothGatt_);
			// Returns the one cached instance.
			return cb_close_Landroid_bluetooth_BluetoothGatt_;
		}

		/// <summary>
		/// Java calling close on an object with a managed override lands here.
		/// </summary>
		static void n_Close_Landroid_bluetooth_BluetoothGatt_ (IntPtr jnienv, IntPtr native__this, IntPtr native_gatt)
		{
			// DoNotTransfer leaves the Java this reference owned by the caller.
			global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the Java gatt argument as a managed BluetoothGatt, reusing a live wrapper for
			// the same object where one exists.
			global::Android.Bluetooth.BluetoothGatt gatt = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothGatt> (native_gatt, JniHandleOwnership.DoNotTransfer);
			// Virtual call, so a C# override of Close runs; without one the base method calls the
			// Java close.
			__this.Close (gatt);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/method[@name='close' and count(parameter)=1 and parameter[1][@type='android.bluetooth.BluetoothGatt']]"
		[Register ("close", "(Landroid/bluetooth/BluetoothGatt;)V", "GetClose_Landroid_bluetooth_BluetoothGatt_Handler")]
		protected virtual unsafe void Close (global::Android.Bluetooth.BluetoothGatt gatt)
		{
			// try/finally keeps gatt reachable until the Java call has returned.
			try {
				// One stack slot for the single argument; stackalloc memory is reclaimed when the
				// method returns, so nothing leaks if the call throws.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null gatt goes to Java as a null reference (IntPtr.Zero) instead of failing
				// here; what close then does is decided in Java.
				__args [0] = new JniArgumentValue ((object) gatt == null ? IntPtr.Zero : ((global::Java.Lang.Object)gatt).Handle);
				// Virtual dispatch through the peer table, so a Java-side override of close is the
				// one that runs.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("close.(Landroid/bluetooth/BluetoothGatt;)V", this, __args);
			} finally {
				// Without this the GC could collect gatt and release its handle while Java is
				// still reading the argument.
				global::System.GC.KeepAlive (gatt);
			}
		}

		/// <summary>
		/// Cached connector delegate for connect(String).
		/// </summary>
		static Delegate cb_connect_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on Connect names this handler.
		/// </summary>
		static Delegate GetConnect_Ljava_lang_String_Handler ()
		{
			// Func with three IntPtr inputs and an IntPtr result: environment, this, address
			// string, returned gatt.
			if (cb_connect_Ljava_lang_String_ == null)
				cb_connect_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Connect_Ljava_lang_String_);
			// The cached delegate is shared by every instance of the class.
			return cb_connect_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point when Java calls connect on an instance with a managed override.
		/// </summary>
		static IntPtr n_Connect_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_address)
		{
			// Resolves the managed peer of the calling Java object.
			global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string into a managed string; DoNotTransfer leaves the caller's
			// reference alone.
			string address = JNIEnv.GetString (native_address, JniHandleOwnership.DoNotTransfer);
			// The managed BluetoothGatt result goes back to Java as a fresh local reference, which
			// the JNI frame frees when the call returns.
			return JNIEnv.ToLocalJniHandle (__this.Connect (address));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/method[@name='connect' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("connect", "(Ljava/lang/String;)Landroid/bluetooth/BluetoothGatt;", "GetConnect_Ljava_lang_String_Handler")]
		protected virtual unsafe global::Android.Bluetooth.BluetoothGatt Connect (string address)
		{
			// Creates a Java string from the managed address; this method owns that local
			// reference and has to delete it.
			IntPtr native_address = global::Android.Runtime.JNIEnv.NewString (address);
			// The finally block below frees the string on both normal return and exception.
			try {
				// One slot for the single string argument.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The argument is the raw string reference made above.
				__args [0] = new JniArgumentValue (native_address);
				// Returns a JniObjectReference holding a local reference to the Java BluetoothGatt
				// result.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("connect.(Ljava/lang/String;)Landroid/bluetooth/BluetoothGatt;", this, __args);
				// TransferLocalRef gives that local reference to the wrapper, which frees it; a
				// null Java result gives null here.
				return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothGatt> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Freeing the string on every call keeps repeated connect attempts from filling
				// the JNI local reference table.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_address);
			}
		}

		/// <summary>
		/// Cached connector delegate for disconnect(BluetoothGatt).
		/// </summary>
		static Delegate cb_disconnect_Landroid_bluetooth_BluetoothGatt_;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on Disconnect.
		/// </summary>
		static Delegate GetDisconnect_Landroid_bluetooth_BluetoothGatt_Handler ()
		{
			// Same delegate shape as close: environment, this, gatt, void.
			if (cb_disconnect_Landroid_bluetooth_BluetoothGatt_ == null)
				cb_disconnect_Landroid_bluetooth_BluetoothGatt_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Disconnect_Landroid_bluetooth_BluetoothGatt_);
			// Reused on later lookups.
			return cb_disconnect_Landroid_bluetooth_BluetoothGatt_;
		}

		/// <summary>
		/// Java calls to disconnect on an overriding managed class arrive here.
		/// </summary>
		static void n_Disconnect_Landroid_bluetooth_BluetoothGatt_ (IntPtr jnienv, IntPtr native__this, IntPtr native_gatt)
		{
			// Peer lookup for the Java this object.
			global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The gatt wrapper does not own the Java reference, which stays with the caller.
			global::Android.Bluetooth.BluetoothGatt gatt = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothGatt> (native_gatt, JniHandleOwnership.DoNotTransfer);
			// Dispatches to the virtual Disconnect, so a subclass override runs.
			__this.Disconnect (gatt);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/method[@name='disconnect' and count(parameter)=1 and parameter[1][@type='android.bluetooth.BluetoothGatt']]"
		[Register ("disconnect", "(Landroid/bluetooth/BluetoothGatt;)V", "GetDisconnect_Landroid_bluetooth_BluetoothGatt_Handler")]
		protected virtual unsafe void Disconnect (global::Android.Bluetooth.BluetoothGatt gatt)
		{
			// The finally below holds gatt alive across the JNI call.
			try {
				// A single argument slot on the stack.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Null maps to a null JNI reference, matching the handling in Close.
				__args [0] = new JniArgumentValue ((object) gatt == null ? IntPtr.Zero : ((global::Java.Lang.Object)gatt).Handle);
				// Invokes the Java disconnect virtually, so the most derived Java implementation
				// runs.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("disconnect.(Landroid/bluetooth/BluetoothGatt;)V", this, __args);
			} finally {
				// Keeps the managed wrapper, and so its handle, valid until Java returns.
				global::System.GC.KeepAlive (gatt);
			}
		}

		/// <summary>
		/// Cached connector delegate for onHandleIntent(Intent).
		/// </summary>
		static Delegate cb_onHandleIntent_Landroid_content_Intent_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on OnHandleIntent.
		/// </summary>
		static Delegate GetOnHandleIntent_Landroid_content_Intent_Handler ()
		{
			// Environment, this and intent, with no return value.
			if (cb_onHandleIntent_Landroid_content_Intent_ == null)
				cb_onHandleIntent_Landroid_content_Intent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnHandleIntent_Landroid_content_Intent_);
			// Later calls get the same delegate.
			return cb_onHandleIntent_Landroid_content_Intent_;
		}

		/// <summary>
		/// Java's IntentService hands each start intent to onHandleIntent on its worker thread, one
		/// at a time; with a managed override the call comes through here.
		/// </summary>
		static void n_OnHandleIntent_Landroid_content_Intent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_intent)
		{
			// Resolves the managed service instance.
			global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the Java Intent without taking ownership of the reference.
			global::Android.Content.Intent intent = global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (native_intent, JniHandleOwnership.DoNotTransfer);
			// Calls the override chain; a subclass that overrides OnHandleIntent and calls base
			// reaches the Java implementation below.
			__this.OnHandleIntent (intent);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/method[@name='onHandleIntent' and count(parameter)=1 and parameter[1][@type='android.content.Intent']]"
		[Register ("onHandleIntent", "(Landroid/content/Intent;)V", "GetOnHandleIntent_Landroid_content_Intent_Handler")]
		protected override unsafe void OnHandleIntent (global::Android.Content.Intent intent)
		{
			// try/finally pins intent for the duration of the Java call.
			try {
				// One slot for the intent.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null intent is sent as a null JNI reference; the Java method decides what that
				// means.
				__args [0] = new JniArgumentValue ((object) intent == null ? IntPtr.Zero : ((global::Java.Lang.Object)intent).Handle);
				// Virtual invocation of the Java onHandleIntent through the peer table.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onHandleIntent.(Landroid/content/Intent;)V", this, __args);
			} finally {
				// Stops the intent wrapper from being collected before Java finishes with it.
				global::System.GC.KeepAlive (intent);
			}
		}

		/// <summary>
		/// Cached connector delegate for refreshDeviceCache(BluetoothGatt, boolean).
		/// </summary>
		static Delegate cb_refreshDeviceCache_Landroid_bluetooth_BluetoothGatt_Z;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on RefreshDeviceCache names this handler.
		/// </summary>
		static Delegate GetRefreshDeviceCache_Landroid_bluetooth_BluetoothGatt_ZHandler ()
		{
			// The extra bool parameter matches the Java boolean argument Z.
			if (cb_refreshDeviceCache_Landroid_bluetooth_BluetoothGatt_Z == null)
				cb_refreshDeviceCache_Landroid_bluetooth_BluetoothGatt_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool>) n_RefreshDeviceCache_Landroid_bluetooth_BluetoothGatt_Z);
			// The cached delegate is returned.
			return cb_refreshDeviceCache_Landroid_bluetooth_BluetoothGatt_Z;
		}

		/// <summary>
		/// Java calls with a managed override arrive here with the gatt reference and a bool.
		/// </summary>
		static void n_RefreshDeviceCache_Landroid_bluetooth_BluetoothGatt_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_gatt, bool force)
		{
			// Finds the managed peer of the service.
			global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps gatt without taking the caller's reference.
			global::Android.Bluetooth.BluetoothGatt gatt = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothGatt> (native_gatt, JniHandleOwnership.DoNotTransfer);
			// Passes both arguments to the virtual managed method unchanged.
			__this.RefreshDeviceCache (gatt, force);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/method[@name='refreshDeviceCache' and count(parameter)=2 and parameter[1][@type='android.bluetooth.BluetoothGatt'] and parameter[2][@type='boolean']]"
		[Register ("refreshDeviceCache", "(Landroid/bluetooth/BluetoothGatt;Z)V", "GetRefreshDeviceCache_Landroid_bluetooth_BluetoothGatt_ZHandler")]
		protected virtual unsafe void RefreshDeviceCache (global::Android.Bluetooth.BluetoothGatt gatt, bool force)
		{
			// Keeps gatt alive until the Java call returns.
			try {
				// Two slots, in the order of the signature (Landroid/bluetooth/BluetoothGatt;Z):
				// object first, then boolean.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null gatt becomes a null JNI reference.
				__args [0] = new JniArgumentValue ((object) gatt == null ? IntPtr.Zero : ((global::Java.Lang.Object)gatt).Handle);
				// force is passed by value as a JNI boolean, with nothing to free afterwards.
				__args [1] = new JniArgumentValue (force);
				// Virtual dispatch to the Java refreshDeviceCache.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("refreshDeviceCache.(Landroid/bluetooth/BluetoothGatt;Z)V", this, __args);
			} finally {
				// Only gatt needs pinning; force is a value type.
				global::System.GC.KeepAlive (gatt);
			}
		}

		/// <summary>
		/// Cached connector delegate for terminateConnection(BluetoothGatt, int).
		/// </summary>
		static Delegate cb_terminateConnection_Landroid_bluetooth_BluetoothGatt_I;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by the Register attribute on TerminateConnection.
		/// </summary>
		static Delegate GetTerminateConnection_Landroid_bluetooth_BluetoothGatt_IHandler ()
		{
			if (cb_terminateConnection_Landroid_bluetooth_BluetoothGatt_I == null)
				cb_terminateConnection_Landroid_bluetooth_BluetoothGatt_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_TerminateConnection_Landroid_bluetooth_BluetoothGatt_I);
			// Returns the cached delegate.
			return cb_terminateConnection_Landroid_bluetooth_BluetoothGatt_I;
		}

		/// <summary>
		/// Entry for Java calls to terminateConnection on an instance with a managed override.
		/// </summary>
		static void n_TerminateConnection_Landroid_bluetooth_BluetoothGatt_I (IntPtr jnienv, IntPtr native__this, IntPtr native_gatt, int error)
		{
			// Resolves the managed service.
			global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the gatt argument without taking ownership.
			global::Android.Bluetooth.BluetoothGatt gatt = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothGatt> (native_gatt, JniHandleOwnership.DoNotTransfer);
			// Forwards gatt and the error code to the virtual method.
			__this.TerminateConnection (gatt, error);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/method[@name='terminateConnection' and count(parameter)=2 and parameter[1][@type='android.bluetooth.BluetoothGatt'] and parameter[2][@type='int']]"
		[Register ("terminateConnection", "(Landroid/bluetooth/BluetoothGatt;I)V", "GetTerminateConnection_Landroid_bluetooth_BluetoothGatt_IHandler")]
		protected virtual unsafe void TerminateConnection (global::Android.Bluetooth.BluetoothGatt gatt, int error)
		{
			// try/finally for the gatt lifetime, as in the other object-taking calls.
			try {
				// Two slots: gatt then the int, in signature order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// Null gatt maps to IntPtr.Zero.
				__args [0] = new JniArgumentValue ((object) gatt == null ? IntPtr.Zero : ((global::Java.Lang.Object)gatt).Handle);
				// error travels as a JNI int; its meaning is set by the Java method.
				__args [1] = new JniArgumentValue (error);
				// Virtual invocation of Java terminateConnection.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("terminateConnection.(Landroid/bluetooth/BluetoothGatt;I)V", this, __args);
			} finally {
				// Keeps gatt reachable until the call has returned.
				global::System.GC.KeepAlive (gatt);
			}
		}

		/// <summary>
		/// Cached connector delegate for updateProgressNotification().
		/// </summary>
		static Delegate cb_updateProgressNotification;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on UpdateProgressNotification.
		/// </summary>
		static Delegate GetUpdateProgressNotificationHandler ()
		{
			// Only environment and this, since the Java method takes no arguments.
			if (cb_updateProgressNotification == null)
				cb_updateProgressNotification = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_UpdateProgressNotification);
			// The same delegate is reused.
			return cb_updateProgressNotification;
		}

		/// <summary>
		/// Java calls to updateProgressNotification with a managed override arrive here.
		/// </summary>
		static void n_UpdateProgressNotification (IntPtr jnienv, IntPtr native__this)
		{
			// Peer lookup for the Java this object.
			global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Dispatches to the virtual managed method.
			__this.UpdateProgressNotification ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/method[@name='updateProgressNotification' and count(parameter)=0]"
		[Register ("updateProgressNotification", "()V", "GetUpdateProgressNotificationHandler")]
		public virtual unsafe void UpdateProgressNotification ()
		{
			// Public here while the other Java-calling methods are protected; it passes null as
			// the argument array because the signature ()V takes no arguments.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("updateProgressNotification.()V", this, null);
		}

		/// <summary>
		/// Cached connector delegate for waitFor(long).
		/// </summary>
		static Delegate cb_waitFor_J;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on WaitFor names this handler.
		/// </summary>
		static Delegate GetWaitFor_JHandler ()
		{
			// The long parameter matches the Java J argument.
			if (cb_waitFor_J == null)
				cb_waitFor_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_WaitFor_J);
			// Returns the cached delegate.
			return cb_waitFor_J;
		}

		/// <summary>
		/// Entry for Java calls to waitFor with a managed override; millis arrives as a 64-bit
		/// value.
		/// </summary>
		static void n_WaitFor_J (IntPtr jnienv, IntPtr native__this, long millis)
		{
			// Resolves the managed service instance.
			global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards millis to the virtual method unchanged.
			__this.WaitFor (millis);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/method[@name='waitFor' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("waitFor", "(J)V", "GetWaitFor_JHandler")]
		protected virtual unsafe void WaitFor (long millis)
		{
			// No try/finally here: the only argument is a primitive, so there is no managed object
			// to keep alive.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// millis is passed as a JNI long, J in the signature.
			__args [0] = new JniArgumentValue (millis);
			// Virtual invocation of Java waitFor on this object.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("waitFor.(J)V", this, __args);
		}

		/// <summary>
		/// Cached connector delegate for waitUntilDisconnected().
		/// </summary>
		static Delegate cb_waitUntilDisconnected;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on WaitUntilDisconnected names this handler.
		/// </summary>
		static Delegate GetWaitUntilDisconnectedHandler ()
		{
			// Environment and this only; the Java method takes no arguments and returns void.
			if (cb_waitUntilDisconnected == null)
				cb_waitUntilDisconnected = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_WaitUntilDisconnected);
			// Later requests get the cached instance.
			return cb_waitUntilDisconnected;
		}

		/// <summary>
		/// Java calls to waitUntilDisconnected reach managed code here when a subclass overrides
		/// the method.
		/// </summary>
		static void n_WaitUntilDisconnected (IntPtr jnienv, IntPtr native__this)
		{
			// Peer lookup for the Java this object.
			global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::Zalrevel.Xamarin.Dfu.Android.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Dispatches to the virtual managed method.
			__this.WaitUntilDisconnected ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='android']/class[@name='DfuBaseService']/method[@name='waitUntilDisconnected' and count(parameter)=0]"
		[Register ("waitUntilDisconnected", "()V", "GetWaitUntilDisconnectedHandler")]
		protected virtual unsafe void WaitUntilDisconnected ()
		{
			// No arguments, so null is passed; the call returns only when the Java
			// waitUntilDisconnected returns.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("waitUntilDisconnected.()V", this, null);
		}

	}
}
