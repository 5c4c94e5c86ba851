/*
 * Wraps the Java class no/obnodor/android/dfu/DfuBaseService, an Android IntentService, so C# code
 * can read its constants, create it, call its members and subclass it. Calls from C# go through
 * the shared _members table, which finds each Java method or field by a "name.signature" key and
 * invokes it over JNI. Calls from Java into a managed subclass go the other way: a static
 * GetXHandler builds and caches a delegate to an n_X method, which wraps the JNI handles and calls
 * the virtual C# member. Among the constants, the broadcast and extra strings are intent keys, and
 * the error codes are 4096 plus a small offset (ErrorCrcError 4109 is 4096 + 13). The masks are
 * single bits from 4096 to 32768, and the progress and state values are zero or negative.
 * Connection state exists only in the Java field mConnectionState, which MConnectionState reads
 * and writes without keeping a managed copy.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace NO.Obnodor.Android.Dfu
{
    // Metadata.xml XPath class reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']"
    [global::Android.Runtime.Register("no/obnodor/android/dfu/DfuBaseService", DoNotGenerateAcw = true)]
    public class DfuBaseService : global::Android.App.IntentService
    {

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ACTION_ABORT']"
        [Register("ACTION_ABORT")]
        public const int ActionAbort = (int)2;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ACTION_PAUSE']"
        [Register("ACTION_PAUSE")]
        public const int ActionPause = (int)0;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ACTION_RESUME']"
        [Register("ACTION_RESUME")]
        public const int ActionResume = (int)1;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='BROADCAST_ACTION']"
        [Register("BROADCAST_ACTION")]
        public const string BroadcastAction = (string)"no.obnodor.android.dfu.broadcast.BROADCAST_ACTION";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='BROADCAST_ERROR']"
        [Register("BROADCAST_ERROR")]
        public const string BroadcastError = (string)"no.obnodor.android.dfu.broadcast.BROADCAST_ERROR";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='BROADCAST_LOG']"
        [Register("BROADCAST_LOG")]
        public const string BroadcastLog = (string)"no.obnodor.android.dfu.broadcast.BROADCAST_LOG";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='BROADCAST_PROGRESS']"
        [Register("BROADCAST_PROGRESS")]
        public const string BroadcastProgress = (string)"no.obnodor.android.dfu.broadcast.BROADCAST_PROGRESS";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_BLUETOOTH_DISABLED']"
        [Register("ERROR_BLUETOOTH_DISABLED")]
        public const int ErrorBluetoothDisabled = (int)4106;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_CONNECTION_MASK']"
        [Register("ERROR_CONNECTION_MASK")]
        public const int ErrorConnectionMask = (int)16384;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_CONNECTION_STATE_MASK']"
        [Register("ERROR_CONNECTION_STATE_MASK")]
        public const int ErrorConnectionStateMask = (int)32768;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_CRC_ERROR']"
        [Register("ERROR_CRC_ERROR")]
        public const int ErrorCrcError = (int)4109;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_DEVICE_DISCONNECTED']"
        [Register("ERROR_DEVICE_DISCONNECTED")]
        public const int ErrorDeviceDisconnected = (int)4096;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_DEVICE_NOT_BONDED']"
        [Register("ERROR_DEVICE_NOT_BONDED")]
        public const int ErrorDeviceNotBonded = (int)4110;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_FILE_ERROR']"
        [Register("ERROR_FILE_ERROR")]
        public const int ErrorFileError = (int)4098;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_FILE_INVALID']"
        [Register("ERROR_FILE_INVALID")]
        public const int ErrorFileInvalid = (int)4099;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_FILE_IO_EXCEPTION']"
        [Register("ERROR_FILE_IO_EXCEPTION")]
        public const int ErrorFileIoException = (int)4100;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_FILE_NOT_FOUND']"
        [Register("ERROR_FILE_NOT_FOUND")]
        public const int ErrorFileNotFound = (int)4097;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_FILE_SIZE_INVALID']"
        [Register("ERROR_FILE_SIZE_INVALID")]
        public const int ErrorFileSizeInvalid = (int)4108;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_FILE_TYPE_UNSUPPORTED']"
        [Register("ERROR_FILE_TYPE_UNSUPPORTED")]
        public const int ErrorFileTypeUnsupported = (int)4105;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_INIT_PACKET_REQUIRED']"
        [Register("ERROR_INIT_PACKET_REQUIRED")]
        public const int ErrorInitPacketRequired = (int)4107;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_INVALID_RESPONSE']"
        [Register("ERROR_INVALID_RESPONSE")]
        public const int ErrorInvalidResponse = (int)4104;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_MASK']"
        [Register("ERROR_MASK")]
        public const int ErrorMask = (int)4096;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_REMOTE_MASK']"
        [Register("ERROR_REMOTE_MASK")]
        public const int ErrorRemoteMask = (int)8192;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_REMOTE_TYPE_LEGACY']"
        [Register("ERROR_REMOTE_TYPE_LEGACY")]
        public const int ErrorRemoteTypeLegacy = (int)256;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_REMOTE_TYPE_SECURE']"
        [Register("ERROR_REMOTE_TYPE_SECURE")]
        public const int ErrorRemoteTypeSecure = (int)512;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_REMOTE_TYPE_SECURE_BUTTONLESS']"
        [Register("ERROR_REMOTE_TYPE_SECURE_BUTTONLESS")]
        public const int ErrorRemoteTypeSecureButtonless = (int)2048;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_REMOTE_TYPE_SECURE_EXTENDED']"
        [Register("ERROR_REMOTE_TYPE_SECURE_EXTENDED")]
        public const int ErrorRemoteTypeSecureExtended = (int)1024;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_SERVICE_DISCOVERY_NOT_STARTED']"
        [Register("ERROR_SERVICE_DISCOVERY_NOT_STARTED")]
        public const int ErrorServiceDiscoveryNotStarted = (int)4101;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_SERVICE_NOT_FOUND']"
        [Register("ERROR_SERVICE_NOT_FOUND")]
        public const int ErrorServiceNotFound = (int)4102;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_TYPE_COMMUNICATION']"
        [Register("ERROR_TYPE_COMMUNICATION")]
        public const int ErrorTypeCommunication = (int)2;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_TYPE_COMMUNICATION_STATE']"
        [Register("ERROR_TYPE_COMMUNICATION_STATE")]
        public const int ErrorTypeCommunicationState = (int)1;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_TYPE_DFU_REMOTE']"
        [Register("ERROR_TYPE_DFU_REMOTE")]
        public const int ErrorTypeDfuRemote = (int)3;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='ERROR_TYPE_OTHER']"
        [Register("ERROR_TYPE_OTHER")]
        public const int ErrorTypeOther = (int)0;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_ACTION']"
        [Register("EXTRA_ACTION")]
        public const string ExtraAction = (string)"no.obnodor.android.dfu.extra.EXTRA_ACTION";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_AVG_SPEED_B_PER_MS']"
        [Register("EXTRA_AVG_SPEED_B_PER_MS")]
        public const string ExtraAvgSpeedBPerMs = (string)"no.obnodor.android.dfu.extra.EXTRA_AVG_SPEED_B_PER_MS";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_CURRENT_MTU']"
        [Register("EXTRA_CURRENT_MTU")]
        public const string ExtraCurrentMtu = (string)"no.obnodor.android.dfu.extra.EXTRA_CURRENT_MTU";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_CUSTOM_UUIDS_FOR_BUTTONLESS_DFU_WITHOUT_BOND_SHARING']"
        [Register("EXTRA_CUSTOM_UUIDS_FOR_BUTTONLESS_DFU_WITHOUT_BOND_SHARING")]
        public const string ExtraCustomUuidsForButtonlessDfuWithoutBondSharing = (string)"no.obnodor.android.dfu.extra.EXTRA_CUSTOM_UUIDS_FOR_BUTTONLESS_DFU_WITHOUT_BOND_SHARING";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_CUSTOM_UUIDS_FOR_BUTTONLESS_DFU_WITH_BOND_SHARING']"
        [Register("EXTRA_CUSTOM_UUIDS_FOR_BUTTONLESS_DFU_WITH_BOND_SHARING")]
        public const string ExtraCustomUuidsForButtonlessDfuWithBondSharing = (string)"no.obnodor.android.dfu.extra.EXTRA_CUSTOM_UUIDS_FOR_BUTTONLESS_DFU_WITH_BOND_SHARING";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_CUSTOM_UUIDS_FOR_EXPERIMENTAL_BUTTONLESS_DFU']"
        [Register("EXTRA_CUSTOM_UUIDS_FOR_EXPERIMENTAL_BUTTONLESS_DFU")]
        public const string ExtraCustomUuidsForExperimentalButtonlessDfu = (string)"no.obnodor.android.dfu.extra.EXTRA_CUSTOM_UUIDS_FOR_EXPERIMENTAL_BUTTONLESS_DFU";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_CUSTOM_UUIDS_FOR_LEGACY_DFU']"
        [Register("EXTRA_CUSTOM_UUIDS_FOR_LEGACY_DFU")]
        public const string ExtraCustomUuidsForLegacyDfu = (string)"no.obnodor.android.dfu.extra.EXTRA_CUSTOM_UUIDS_FOR_LEGACY_DFU";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_CUSTOM_UUIDS_FOR_SECURE_DFU']"
        [Register("EXTRA_CUSTOM_UUIDS_FOR_SECURE_DFU")]
        public const string ExtraCustomUuidsForSecureDfu = (string)"no.obnodor.android.dfu.extra.EXTRA_CUSTOM_UUIDS_FOR_SECURE_DFU";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_DATA']"
        [Register("EXTRA_DATA")]
        public const string ExtraData = (string)"no.obnodor.android.dfu.extra.EXTRA_DATA";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_DEVICE_ADDRESS']"
        [Register("EXTRA_DEVICE_ADDRESS")]
        public const string ExtraDeviceAddress = (string)"no.obnodor.android.dfu.extra.EXTRA_DEVICE_ADDRESS";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_DEVICE_NAME']"
        [Register("EXTRA_DEVICE_NAME")]
        public const string ExtraDeviceName = (string)"no.obnodor.android.dfu.extra.EXTRA_DEVICE_NAME";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_DISABLE_NOTIFICATION']"
        [Register("EXTRA_DISABLE_NOTIFICATION")]
        public const string ExtraDisableNotification = (string)"no.obnodor.android.dfu.extra.EXTRA_DISABLE_NOTIFICATION";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_DISABLE_RESUME']"
        [Register("EXTRA_DISABLE_RESUME")]
        public const string ExtraDisableResume = (string)"no.obnodor.android.dfu.extra.EXTRA_DISABLE_RESUME";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_ERROR_TYPE']"
        [Register("EXTRA_ERROR_TYPE")]
        public const string ExtraErrorType = (string)"no.obnodor.android.dfu.extra.EXTRA_ERROR_TYPE";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_FILE_MIME_TYPE']"
        [Register("EXTRA_FILE_MIME_TYPE")]
        public const string ExtraFileMimeType = (string)"no.obnodor.android.dfu.extra.EXTRA_MIME_TYPE";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_FILE_PATH']"
        [Register("EXTRA_FILE_PATH")]
        public const string ExtraFilePath = (string)"no.obnodor.android.dfu.extra.EXTRA_FILE_PATH";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_FILE_RES_ID']"
        [Register("EXTRA_FILE_RES_ID")]
        public const string ExtraFileResId = (string)"no.obnodor.android.dfu.extra.EXTRA_FILE_RES_ID";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_FILE_TYPE']"
        [Register("EXTRA_FILE_TYPE")]
        public const string ExtraFileType = (string)"no.obnodor.android.dfu.extra.EXTRA_FILE_TYPE";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_FILE_URI']"
        [Register("EXTRA_FILE_URI")]
        public const string ExtraFileUri = (string)"no.obnodor.android.dfu.extra.EXTRA_FILE_URI";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_FORCE_DFU']"
        [Register("EXTRA_FORCE_DFU")]
        public const string ExtraForceDfu = (string)"no.obnodor.android.dfu.extra.EXTRA_FORCE_DFU";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_FOREGROUND_SERVICE']"
        [Register("EXTRA_FOREGROUND_SERVICE")]
        public const string ExtraForegroundService = (string)"no.obnodor.android.dfu.extra.EXTRA_FOREGROUND_SERVICE";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_INIT_FILE_PATH']"
        [Register("EXTRA_INIT_FILE_PATH")]
        public const string ExtraInitFilePath = (string)"no.obnodor.android.dfu.extra.EXTRA_INIT_FILE_PATH";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_INIT_FILE_RES_ID']"
        [Register("EXTRA_INIT_FILE_RES_ID")]
        public const string ExtraInitFileResId = (string)"no.obnodor.android.dfu.extra.EXTRA_INIT_FILE_RES_ID";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_INIT_FILE_URI']"
        [Register("EXTRA_INIT_FILE_URI")]
        public const string ExtraInitFileUri = (string)"no.obnodor.android.dfu.extra.EXTRA_INIT_FILE_URI";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_KEEP_BOND']"
        [Register("EXTRA_KEEP_BOND")]
        public const string ExtraKeepBond = (string)"no.obnodor.android.dfu.extra.EXTRA_KEEP_BOND";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_LOG_LEVEL']"
        [Register("EXTRA_LOG_LEVEL")]
        public const string ExtraLogLevel = (string)"no.obnodor.android.dfu.extra.EXTRA_LOG_LEVEL";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_LOG_MESSAGE']"
        [Register("EXTRA_LOG_MESSAGE")]
        public const string ExtraLogMessage = (string)"no.obnodor.android.dfu.extra.EXTRA_LOG_INFO";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_MTU']"
        [Register("EXTRA_MTU")]
        public const string ExtraMtu = (string)"no.obnodor.android.dfu.extra.EXTRA_MTU";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_PACKET_RECEIPT_NOTIFICATIONS_ENABLED']"
        [Register("EXTRA_PACKET_RECEIPT_NOTIFICATIONS_ENABLED")]
        public const string ExtraPacketReceiptNotificationsEnabled = (string)"no.obnodor.android.dfu.extra.EXTRA_PRN_ENABLED";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_PACKET_RECEIPT_NOTIFICATIONS_VALUE']"
        [Register("EXTRA_PACKET_RECEIPT_NOTIFICATIONS_VALUE")]
        public const string ExtraPacketReceiptNotificationsValue = (string)"no.obnodor.android.dfu.extra.EXTRA_PRN_VALUE";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_PARTS_TOTAL']"
        [Register("EXTRA_PARTS_TOTAL")]
        public const string ExtraPartsTotal = (string)"no.obnodor.android.dfu.extra.EXTRA_PARTS_TOTAL";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_PART_CURRENT']"
        [Register("EXTRA_PART_CURRENT")]
        public const string ExtraPartCurrent = (string)"no.obnodor.android.dfu.extra.EXTRA_PART_CURRENT";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_PROGRESS']"
        [Register("EXTRA_PROGRESS")]
        public const string ExtraProgress = (string)"no.obnodor.android.dfu.extra.EXTRA_PROGRESS";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_RESTORE_BOND']"
        [Register("EXTRA_RESTORE_BOND")]
        public const string ExtraRestoreBond = (string)"no.obnodor.android.dfu.extra.EXTRA_RESTORE_BOND";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_SPEED_B_PER_MS']"
        [Register("EXTRA_SPEED_B_PER_MS")]
        public const string ExtraSpeedBPerMs = (string)"no.obnodor.android.dfu.extra.EXTRA_SPEED_B_PER_MS";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='EXTRA_UNSAFE_EXPERIMENTAL_BUTTONLESS_DFU']"
        [Register("EXTRA_UNSAFE_EXPERIMENTAL_BUTTONLESS_DFU")]
        public const string ExtraUnsafeExperimentalButtonlessDfu = (string)"no.obnodor.android.dfu.extra.EXTRA_UNSAFE_EXPERIMENTAL_BUTTONLESS_DFU";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='LOG_LEVEL_APPLICATION']"
        [Register("LOG_LEVEL_APPLICATION")]
        public const int LogLevelApplication = (int)10;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='LOG_LEVEL_DEBUG']"
        [Register("LOG_LEVEL_DEBUG")]
        public const int LogLevelDebug = (int)0;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='LOG_LEVEL_ERROR']"
        [Register("LOG_LEVEL_ERROR")]
        public const int LogLevelError = (int)20;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='LOG_LEVEL_INFO']"
        [Register("LOG_LEVEL_INFO")]
        public const int LogLevelInfo = (int)5;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='LOG_LEVEL_VERBOSE']"
        [Register("LOG_LEVEL_VERBOSE")]
        public const int LogLevelVerbose = (int)1;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='LOG_LEVEL_WARNING']"
        [Register("LOG_LEVEL_WARNING")]
        public const int LogLevelWarning = (int)15;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='MIME_TYPE_OCTET_STREAM']"
        [Register("MIME_TYPE_OCTET_STREAM")]
        public const string MimeTypeOctetStream = (string)"application/octet-stream";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='MIME_TYPE_ZIP']"
        [Register("MIME_TYPE_ZIP")]
        public const string MimeTypeZip = (string)"application/zip";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='NOTIFICATION_CHANNEL_DFU']"
        [Register("NOTIFICATION_CHANNEL_DFU")]
        public const string NotificationChannelDfu = (string)"dfu";

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='NOTIFICATION_ID']"
        [Register("NOTIFICATION_ID")]
        public const int NotificationId = (int)283;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='PROGRESS_ABORTED']"
        [Register("PROGRESS_ABORTED")]
        public const int ProgressAborted = (int)-7;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='PROGRESS_COMPLETED']"
        [Register("PROGRESS_COMPLETED")]
        public const int ProgressCompleted = (int)-6;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='PROGRESS_CONNECTING']"
        [Register("PROGRESS_CONNECTING")]
        public const int ProgressConnecting = (int)-1;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='PROGRESS_DISCONNECTING']"
        [Register("PROGRESS_DISCONNECTING")]
        public const int ProgressDisconnecting = (int)-5;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='PROGRESS_ENABLING_DFU_MODE']"
        [Register("PROGRESS_ENABLING_DFU_MODE")]
        public const int ProgressEnablingDfuMode = (int)-3;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='PROGRESS_STARTING']"
        [Register("PROGRESS_STARTING")]
        public const int ProgressStarting = (int)-2;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='PROGRESS_VALIDATING']"
        [Register("PROGRESS_VALIDATING")]
        public const int ProgressValidating = (int)-4;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='STATE_CLOSED']"
        [Register("STATE_CLOSED")]
        protected const int StateClosed = (int)-5;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='STATE_CONNECTED']"
        [Register("STATE_CONNECTED")]
        protected const int StateConnected = (int)-2;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='STATE_CONNECTED_AND_READY']"
        [Register("STATE_CONNECTED_AND_READY")]
        protected const int StateConnectedAndReady = (int)-3;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='STATE_CONNECTING']"
        [Register("STATE_CONNECTING")]
        protected const int StateConnecting = (int)-1;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='STATE_DISCONNECTED']"
        [Register("STATE_DISCONNECTED")]
        protected const int StateDisconnected = (int)0;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='STATE_DISCONNECTING']"
        [Register("STATE_DISCONNECTING")]
        protected const int StateDisconnecting = (int)-4;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='TYPE_APPLICATION']"
        [Register("TYPE_APPLICATION")]
        public const int TypeApplication = (int)4;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='TYPE_AUTO']"
        [Register("TYPE_AUTO")]
        public const int TypeAuto = (int)0;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='TYPE_BOOTLOADER']"
        [Register("TYPE_BOOTLOADER")]
        public const int TypeBootloader = (int)2;

        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='TYPE_SOFT_DEVICE']"
        [Register("TYPE_SOFT_DEVICE")]
        public const int TypeSoftDevice = (int)1;
        // Metadata.xml XPath field reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/field[@name='mConnectionState']"
        [Register("mConnectionState")]
        protected int MConnectionState {
            // Each read crosses JNI to the Java object's int field, and nothing is cached on the
            // managed side, so two reads in a row can differ if the Java service changes the field
            // between them.
            get {
                 // The key "mConnectionState.I" joins the field name and its JNI type code I
                 // (int). _members resolves the field ID on first use, so a renamed or retyped
                 // Java field fails here at run time, not at build time.
                 int __ret = _members.InstanceFields.GetInt32Value ("mConnectionState.I", this);
                return __ret;
            }
            // A write goes straight into the Java field, so Java code reading mConnectionState
            // sees the new value at once. The setter does no range check, so any int can be
            // stored, not only one of the State constants.
            set {
                // value is the setter's implicit argument and is stored as a Java int with its
                // bits unchanged.
                _members.InstanceFields.SetValue ("mConnectionState.I", this, value);
            }
        }
        /// <summary>
        /// One table for the whole class. It binds the JNI class name to DfuBaseService so that
        /// every field access, method call and constructor in this type finds its Java member here.
        /// Because it is static readonly, it is built once per process, when the type is first
        /// used.
        /// </summary>
        internal static readonly JniPeerMembers _members = new XAPeerMembers ("no/obnodor/android/dfu/DfuBaseService", typeof (DfuBaseService));
        /// <summary>
        /// Hides the inherited class_ref with new, so code asking this type for its Java class gets
        /// the handle for DfuBaseService and not the one for IntentService.
        /// </summary>
        internal static new System.IntPtr class_ref {
            get {
                // The handle belongs to the class reference held inside _members. Callers only
                // borrow it and must not delete it.
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Returning this class's table makes the Java.Lang.Object base do its lookups for this
        /// instance against DfuBaseService's Java class.
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType together tell the runtime where this wrapper type sits
        /// in the hierarchy. It uses them to tell an exact DfuBaseService apart from a managed
        /// subclass of it.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// ManagedPeerType is typeof(DfuBaseService), as passed to the XAPeerMembers constructor
        /// above.
        /// </summary>
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// The runtime uses this constructor to wrap a Java DfuBaseService that already exists.
        /// transfer says whether the wrapper takes over the given JNI reference or must make its
        /// own copy. No Java object is created here.
        /// </summary>
        protected DfuBaseService (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/constructor[@name='DfuBaseService' and count(parameter)=0]"
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe DfuBaseService () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // When the Java side creates the object first and the runtime then builds this managed
            // peer, Handle is already set, and this early return stops a second Java object from
            // being made. From plain C# construction the base call passed IntPtr.Zero, so Handle
            // is zero and construction goes on.
            if (Handle != IntPtr.Zero)
                return;

            // Receives the reference to the newly created Java object.
            global::Java.Interop.JniObjectReference o;
                // this.GetType() is passed instead of typeof(DfuBaseService). A managed subclass
                // therefore gets the Java class registered for that subclass, and Java calls can
                // reach its overrides.
                o = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
            // TransferLocalRef hands the new local reference to this wrapper. The wrapper keeps
            // its own lasting reference and frees the local one, so the Java object outlives the
            // current JNI frame.
            SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
            // Finishes construction through the no-argument "()V" constructor. It comes after
            // SetHandle because it works on the handle this wrapper now holds.
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }

        /// <summary>
        /// Cached connector delegate for isDebug. It stays null until the runtime first registers a
        /// managed override of IsDebug.
        /// </summary>
        static Delegate cb_isDebug;
#pragma warning disable 0169
        /// <summary>
        /// The third argument of the Register attribute on IsDebug names this method. The runtime
        /// looks it up by that exact name when it binds native methods for a subclass that
        /// overrides IsDebug, so renaming it breaks that binding.
        /// </summary>
        static Delegate GetIsDebugHandler ()
        {
            // The delegate is built once and kept for every later registration.
            // JNINativeWrapper.CreateDelegate wraps n_IsDebug so that a managed exception is
            // handed back to Java instead of unwinding through native frames.
            if (cb_isDebug == null)
                cb_isDebug = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsDebug);
            // Later calls return the same delegate instance.
            return cb_isDebug;
        }

        /// <summary>
        /// Java reaches this method when it calls isDebug on an object whose managed type overrides
        /// IsDebug. jnienv is the calling thread's JNI environment, and native__this is the Java
        /// object.
        /// </summary>
        static bool n_IsDebug (IntPtr jnienv, IntPtr native__this)
        {
            // Uses DoNotTransfer because native__this is a reference owned by the Java caller's
            // frame. The runtime finds or creates the managed peer without taking or freeing that
            // reference.
            global::NO.Obnodor.Android.Dfu.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Reading the virtual property runs the subclass override, and the bool goes back to
            // Java as the boolean result.
            return __this.IsDebug;
        }
#pragma warning restore 0169

        /// <summary>
        /// Protected and virtual so a subclass can override it. Java sees the override through
        /// n_IsDebug, while the base getter below calls the Java method.
        /// </summary>
        protected virtual unsafe bool IsDebug {
            // Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/method[@name='isDebug' and count(parameter)=0]"
            [Register ("isDebug", "()Z", "GetIsDebugHandler")]
            get {
                // "isDebug.()Z" pairs the Java name with its JNI signature: no arguments, boolean
                // result. null stands for the empty argument list. When a managed subclass calls
                // base.IsDebug, the call is made non-virtually on the Java class, so the Java body
                // runs instead of looping back into the override.
                bool __ret = _members.InstanceMethods.InvokeVirtualBooleanMethod ("isDebug.()Z", this, null);
                // Returns Java's boolean unchanged.
                return __ret;
            }
        }

        /// <summary>
        /// Cached connector for getNotificationTarget. GetGetNotificationTargetHandler fills it on
        /// first registration.
        /// </summary>
        static Delegate cb_getNotificationTarget;
#pragma warning disable 0169
        /// <summary>
        /// The doubled Get comes from prefixing Get to a Java method that already starts with get.
        /// The Register attribute on NotificationTarget refers to this exact name.
        /// </summary>
        static Delegate GetGetNotificationTargetHandler ()
        {
            // Created once, then reused. Its Func<IntPtr, IntPtr, IntPtr> shape matches
            // n_GetNotificationTarget, whose IntPtr result carries the Class reference back to
            // Java.
            if (cb_getNotificationTarget == null)
                cb_getNotificationTarget = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNotificationTarget);
            return cb_getNotificationTarget;
        }

        /// <summary>
        /// Java calls this when a managed subclass overrides NotificationTarget.
        /// </summary>
        static IntPtr n_GetNotificationTarget (IntPtr jnienv, IntPtr native__this)
        {
            // Wraps the Java object without taking its reference, so the Java caller still owns
            // it.
            global::NO.Obnodor.Android.Dfu.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // ToLocalJniHandle makes a new local reference, which Java receives as the method
            // result. A null Class from the override becomes IntPtr.Zero, and Java reads that as
            // null.
            return JNIEnv.ToLocalJniHandle (__this.NotificationTarget);
        }
#pragma warning restore 0169

        /// <summary>
        /// This property is the managed side of getNotificationTarget and yields a java.lang.Class.
        /// Overriding it changes what Java receives when it calls that method.
        /// </summary>
        protected virtual unsafe global::Java.Lang.Class NotificationTarget {
            // Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/method[@name='getNotificationTarget' and count(parameter)=0]"
            [Register ("getNotificationTarget", "()Ljava/lang/Class;", "GetGetNotificationTargetHandler")]
            get {
                // The returned local reference goes to GetObject with TransferLocalRef, so the
                // Class wrapper takes ownership and no local reference is left to free. A Java
                // null gives a null Class.
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getNotificationTarget.()Ljava/lang/Class;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Cached connector for close(BluetoothGatt). The field name spells out the JNI parameter
        /// type, so each overload gets its own name.
        /// </summary>
        static Delegate cb_close_Landroid_bluetooth_BluetoothGatt_;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on Close names this handler.
        /// </summary>
        static Delegate GetClose_Landroid_bluetooth_BluetoothGatt_Handler ()
        {
            // Action<IntPtr, IntPtr, IntPtr> means environment, this object and the BluetoothGatt
            // reference, with no result because close returns void.
            if (cb_close_Landroid_bluetooth_BluetoothGatt_ == null)
                cb_close_Landroid_bluetooth_BluetoothGatt_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Close_Landroid_bluetooth_BluetoothGatt_);
            return cb_close_Landroid_bluetooth_BluetoothGatt_;
        }

        /// <summary>
        /// Java calls this with native_p0 holding a reference to the BluetoothGatt argument, or
        /// zero for a Java null.
        /// </summary>
        static void n_Close_Landroid_bluetooth_BluetoothGatt_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            // Finds the managed peer of the Java object the call was made on.
            global::NO.Obnodor.Android.Dfu.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The GATT argument belongs to the caller's frame, so it is wrapped with
            // DoNotTransfer. A zero handle yields null, so an override must accept a null p0.
            global::Android.Bluetooth.BluetoothGatt p0 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothGatt> (native_p0, JniHandleOwnership.DoNotTransfer);
            // The call is virtual, so the subclass's Close override runs.
            __this.Close (p0);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/method[@name='close' and count(parameter)=1 and parameter[1][@type='android.bluetooth.BluetoothGatt']]"
        [Register ("close", "(Landroid/bluetooth/BluetoothGatt;)V", "GetClose_Landroid_bluetooth_BluetoothGatt_Handler")]
        protected virtual unsafe void Close (global::Android.Bluetooth.BluetoothGatt p0)
        {
            // The id is the lookup key for _members: the Java name, a dot, then the JNI signature
            // with one BluetoothGatt parameter and a void result.
            const string __id = "close.(Landroid/bluetooth/BluetoothGatt;)V";
            // One slot per Java parameter. stackalloc keeps the argument block on the stack for
            // this call only, which needs the pointer context the method declares.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // A null p0 reaches Java as a null reference. Otherwise the wrapper's existing handle
            // is passed, and no new JNI reference is created.
            __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            // Dispatch follows the rule described at IsDebug: a plain virtual call for an exact
            // DfuBaseService, and a non-virtual call on the Java class when a managed subclass is
            // the caller.
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Cached connector for connect(String).
        /// </summary>
        static Delegate cb_connect_Ljava_lang_String_;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on Connect names this handler.
        /// </summary>
        static Delegate GetConnect_Ljava_lang_String_Handler ()
        {
            // The Func has an IntPtr result because connect returns a BluetoothGatt reference to
            // Java.
            if (cb_connect_Ljava_lang_String_ == null)
                cb_connect_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Connect_Ljava_lang_String_);
            return cb_connect_Ljava_lang_String_;
        }

        /// <summary>
        /// Entry point from Java when a managed subclass overrides Connect.
        /// </summary>
        static IntPtr n_Connect_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            // Borrows the caller's reference to the service object.
            global::NO.Obnodor.Android.Dfu.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Copies the Java string into a managed string. The Java reference stays with the
            // caller.
            string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
            // The override's BluetoothGatt becomes a new local reference for Java. A null result
            // reaches Java as null.
            IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Connect (p0));
            // The local reference now belongs to the Java caller, which receives it as the return
            // value.
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/method[@name='connect' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register ("connect", "(Ljava/lang/String;)Landroid/bluetooth/BluetoothGatt;", "GetConnect_Ljava_lang_String_Handler")]
        protected virtual unsafe global::Android.Bluetooth.BluetoothGatt Connect (string p0)
        {
            // Makes a Java string from p0 as a local reference. That reference has to be freed, so
            // the rest of the method runs inside try/finally.
            IntPtr native_p0 = JNIEnv.NewString (p0);
            // Everything that could throw after the string exists is inside this block.
            try {
                // One slot, for the string.
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // The string's local reference is passed as it is.
                __args [0] = new JniArgumentValue (native_p0);
                // __rm is the returned object reference, a local reference that this method owns
                // until the next line hands it over.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("connect.(Ljava/lang/String;)Landroid/bluetooth/BluetoothGatt;", this, __args);
                // TransferLocalRef lets the BluetoothGatt wrapper take over __rm, so it is not
                // deleted separately. A Java null result gives null.
                return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothGatt> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Runs both on return and on exception, so a failing Java call does not leak the
                // string's local reference. Each JNI frame can hold only a limited number of local
                // references.
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        /// <summary>
        /// Cached connector for disconnect(BluetoothGatt).
        /// </summary>
        static Delegate cb_disconnect_Landroid_bluetooth_BluetoothGatt_;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on Disconnect names this handler.
        /// </summary>
        static Delegate GetDisconnect_Landroid_bluetooth_BluetoothGatt_Handler ()
        {
            // Same three-IntPtr Action shape as close, because disconnect also takes one
            // BluetoothGatt and returns void.
            if (cb_disconnect_Landroid_bluetooth_BluetoothGatt_ == null)
                cb_disconnect_Landroid_bluetooth_BluetoothGatt_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Disconnect_Landroid_bluetooth_BluetoothGatt_);
            return cb_disconnect_Landroid_bluetooth_BluetoothGatt_;
        }

        /// <summary>
        /// Java entry point for managed overrides of Disconnect.
        /// </summary>
        static void n_Disconnect_Landroid_bluetooth_BluetoothGatt_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::NO.Obnodor.Android.Dfu.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the caller's GATT reference with DoNotTransfer. A Java null gives null.
            global::Android.Bluetooth.BluetoothGatt p0 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothGatt> (native_p0, JniHandleOwnership.DoNotTransfer);
            // Runs the override with the wrapped argument.
            __this.Disconnect (p0);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/method[@name='disconnect' and count(parameter)=1 and parameter[1][@type='android.bluetooth.BluetoothGatt']]"
        [Register ("disconnect", "(Landroid/bluetooth/BluetoothGatt;)V", "GetDisconnect_Landroid_bluetooth_BluetoothGatt_Handler")]
        protected virtual unsafe void Disconnect (global::Android.Bluetooth.BluetoothGatt p0)
        {
            // Differs from the close key only in the method name. The signature part is the same.
            const string __id = "disconnect.(Landroid/bluetooth/BluetoothGatt;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // A null p0 becomes a Java null. Otherwise the existing handle is passed.
            __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            // Invokes disconnect on the Java object with the one argument prepared above.
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Cached connector for onHandleIntent.
        /// </summary>
        static Delegate cb_onHandleIntent_Landroid_content_Intent_;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on OnHandleIntent names this handler.
        /// </summary>
        static Delegate GetOnHandleIntent_Landroid_content_Intent_Handler ()
        {
            // Built once with the environment, this, Intent shape.
            if (cb_onHandleIntent_Landroid_content_Intent_ == null)
                cb_onHandleIntent_Landroid_content_Intent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnHandleIntent_Landroid_content_Intent_);
            return cb_onHandleIntent_Landroid_content_Intent_;
        }

        /// <summary>
        /// Java reaches this when IntentService calls onHandleIntent on an object whose managed
        /// type overrides OnHandleIntent. IntentService makes that call on its worker thread, one
        /// intent at a time, so an override runs off the main thread.
        /// </summary>
        static void n_OnHandleIntent_Landroid_content_Intent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::NO.Obnodor.Android.Dfu.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The Intent is wrapped without taking ownership. A Java null gives null.
            global::Android.Content.Intent p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (native_p0, JniHandleOwnership.DoNotTransfer);
            // Hands the intent to the managed override.
            __this.OnHandleIntent (p0);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/method[@name='onHandleIntent' and count(parameter)=1 and parameter[1][@type='android.content.Intent']]"
        [Register ("onHandleIntent", "(Landroid/content/Intent;)V", "GetOnHandleIntent_Landroid_content_Intent_Handler")]
        protected override unsafe void OnHandleIntent (global::Android.Content.Intent p0)
        {
            // This member overrides IntentService.OnHandleIntent instead of adding a new virtual.
            // The key names onHandleIntent with the android.content.Intent signature, so the Java
            // DfuBaseService implementation is the one called.
            const string __id = "onHandleIntent.(Landroid/content/Intent;)V";
            // One slot, for the intent.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // A null p0 reaches Java as null.
            __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            // When a managed subclass calls base.OnHandleIntent, it arrives here and runs the Java
            // implementation, not the subclass again.
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Cached connector for refreshDeviceCache(BluetoothGatt, boolean). The trailing Z in the
        /// field name is the JNI code for boolean.
        /// </summary>
        static Delegate cb_refreshDeviceCache_Landroid_bluetooth_BluetoothGatt_Z;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on RefreshDeviceCache names this handler.
        /// </summary>
        static Delegate GetRefreshDeviceCache_Landroid_bluetooth_BluetoothGatt_ZHandler ()
        {
            // Action<IntPtr, IntPtr, IntPtr, bool>: the boolean arrives as a managed bool and
            // needs no wrapping.
            if (cb_refreshDeviceCache_Landroid_bluetooth_BluetoothGatt_Z == null)
                cb_refreshDeviceCache_Landroid_bluetooth_BluetoothGatt_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool>) n_RefreshDeviceCache_Landroid_bluetooth_BluetoothGatt_Z);
            return cb_refreshDeviceCache_Landroid_bluetooth_BluetoothGatt_Z;
        }

        /// <summary>
        /// Java entry point for overrides of RefreshDeviceCache. p1 is passed through unchanged.
        /// </summary>
        static void n_RefreshDeviceCache_Landroid_bluetooth_BluetoothGatt_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
        {
            global::NO.Obnodor.Android.Dfu.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The caller's GATT reference is borrowed, not taken.
            global::Android.Bluetooth.BluetoothGatt p0 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothGatt> (native_p0, JniHandleOwnership.DoNotTransfer);
            // Both arguments go to the virtual method in the Java order.
            __this.RefreshDeviceCache (p0, p1);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/method[@name='refreshDeviceCache' and count(parameter)=2 and parameter[1][@type='android.bluetooth.BluetoothGatt'] and parameter[2][@type='boolean']]"
        [Register ("refreshDeviceCache", "(Landroid/bluetooth/BluetoothGatt;Z)V", "GetRefreshDeviceCache_Landroid_bluetooth_BluetoothGatt_ZHandler")]
        protected virtual unsafe void RefreshDeviceCache (global::Android.Bluetooth.BluetoothGatt p0, bool p1)
        {
            // The signature (Landroid/bluetooth/BluetoothGatt;Z)V means a GATT object, then a
            // boolean, with a void result.
            const string __id = "refreshDeviceCache.(Landroid/bluetooth/BluetoothGatt;Z)V";
            // Two slots, in the same order as the Java parameters. Swapping them would no longer
            // match the signature.
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            // A null p0 is sent as a Java null.
            __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            // The bool slot becomes a Java boolean.
            __args [1] = new JniArgumentValue (p1);
            // Calls refreshDeviceCache with both arguments.
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Cached connector for terminateConnection(BluetoothGatt, int).
        /// </summary>
        static Delegate cb_terminateConnection_Landroid_bluetooth_BluetoothGatt_I;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on TerminateConnection names this handler.
        /// </summary>
        static Delegate GetTerminateConnection_Landroid_bluetooth_BluetoothGatt_IHandler ()
        {
            // The Action ends in int because the second Java argument is a plain int that needs no
            // conversion.
            if (cb_terminateConnection_Landroid_bluetooth_BluetoothGatt_I == null)
                cb_terminateConnection_Landroid_bluetooth_BluetoothGatt_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_TerminateConnection_Landroid_bluetooth_BluetoothGatt_I);
            return cb_terminateConnection_Landroid_bluetooth_BluetoothGatt_I;
        }

        /// <summary>
        /// Java entry point for overrides of TerminateConnection.
        /// </summary>
        static void n_TerminateConnection_Landroid_bluetooth_BluetoothGatt_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
        {
            global::NO.Obnodor.Android.Dfu.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Borrows the GATT reference from the caller.
            global::Android.Bluetooth.BluetoothGatt p0 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothGatt> (native_p0, JniHandleOwnership.DoNotTransfer);
            // p1 reaches the override exactly as Java sent it.
            __this.TerminateConnection (p0, p1);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/method[@name='terminateConnection' and count(parameter)=2 and parameter[1][@type='android.bluetooth.BluetoothGatt'] and parameter[2][@type='int']]"
        [Register ("terminateConnection", "(Landroid/bluetooth/BluetoothGatt;I)V", "GetTerminateConnection_Landroid_bluetooth_BluetoothGatt_IHandler")]
        protected virtual unsafe void TerminateConnection (global::Android.Bluetooth.BluetoothGatt p0, int p1)
        {
            // The signature ends in I)V: one GATT object and one int, with a void result.
            const string __id = "terminateConnection.(Landroid/bluetooth/BluetoothGatt;I)V";
            // Two slots: the object first, then the int.
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            // p1 goes across as a Java int with its bits unchanged. This wrapper applies no check
            // to its value, so negative values pass through as well.
            __args [1] = new JniArgumentValue (p1);
            // Calls terminateConnection on the Java object.
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Cached connector for updateErrorNotification, whose parameter is a
        /// NotificationCompat.Builder from the Android support library.
        /// </summary>
        static Delegate cb_updateErrorNotification_Landroid_support_v4_app_NotificationCompat_Builder_;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on UpdateErrorNotification names this handler.
        /// </summary>
        static Delegate GetUpdateErrorNotification_Landroid_support_v4_app_NotificationCompat_Builder_Handler ()
        {
            // Built once, in the same shape as the other single-object handlers.
            if (cb_updateErrorNotification_Landroid_support_v4_app_NotificationCompat_Builder_ == null)
                cb_updateErrorNotification_Landroid_support_v4_app_NotificationCompat_Builder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UpdateErrorNotification_Landroid_support_v4_app_NotificationCompat_Builder_);
            return cb_updateErrorNotification_Landroid_support_v4_app_NotificationCompat_Builder_;
        }

        /// <summary>
        /// Java entry point for overrides of UpdateErrorNotification.
        /// </summary>
        static void n_UpdateErrorNotification_Landroid_support_v4_app_NotificationCompat_Builder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::NO.Obnodor.Android.Dfu.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The builder belongs to the Java caller, and DoNotTransfer leaves its reference
            // alone. Changes the override makes through p0 act on the same Java builder the caller
            // holds.
            global::Android.Support.V4.App.NotificationCompat.Builder p0 = global::Java.Lang.Object.GetObject<global::Android.Support.V4.App.NotificationCompat.Builder> (native_p0, JniHandleOwnership.DoNotTransfer);
            // Gives the override the chance to adjust the builder.
            __this.UpdateErrorNotification (p0);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/method[@name='updateErrorNotification' and count(parameter)=1 and parameter[1][@type='android.support.v4.app.NotificationCompat.Builder']]"
        [Register ("updateErrorNotification", "(Landroid/support/v4/app/NotificationCompat$Builder;)V", "GetUpdateErrorNotification_Landroid_support_v4_app_NotificationCompat_Builder_Handler")]
        protected virtual unsafe void UpdateErrorNotification (global::Android.Support.V4.App.NotificationCompat.Builder p0)
        {
            // In the JNI signature the nested class is written with a $ between NotificationCompat
            // and Builder, the binary name Java uses for nested classes. A dot there would make
            // the lookup fail.
            const string __id = "updateErrorNotification.(Landroid/support/v4/app/NotificationCompat$Builder;)V";
            // One slot, for the builder.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // A null builder reaches Java as null.
            __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            // Calls updateErrorNotification on the Java object.
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Cached connector for updateForegroundNotification. It takes the same Builder type as the
        /// error variant.
        /// </summary>
        static Delegate cb_updateForegroundNotification_Landroid_support_v4_app_NotificationCompat_Builder_;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on UpdateForegroundNotification names this handler.
        /// </summary>
        static Delegate GetUpdateForegroundNotification_Landroid_support_v4_app_NotificationCompat_Builder_Handler ()
        {
            // Created on first registration and reused after that.
            if (cb_updateForegroundNotification_Landroid_support_v4_app_NotificationCompat_Builder_ == null)
                cb_updateForegroundNotification_Landroid_support_v4_app_NotificationCompat_Builder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UpdateForegroundNotification_Landroid_support_v4_app_NotificationCompat_Builder_);
            return cb_updateForegroundNotification_Landroid_support_v4_app_NotificationCompat_Builder_;
        }

        /// <summary>
        /// Java entry point for overrides of UpdateForegroundNotification.
        /// </summary>
        static void n_UpdateForegroundNotification_Landroid_support_v4_app_NotificationCompat_Builder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::NO.Obnodor.Android.Dfu.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The builder is borrowed, and changes through it reach the caller's Java object.
            global::Android.Support.V4.App.NotificationCompat.Builder p0 = global::Java.Lang.Object.GetObject<global::Android.Support.V4.App.NotificationCompat.Builder> (native_p0, JniHandleOwnership.DoNotTransfer);
            // Runs the override.
            __this.UpdateForegroundNotification (p0);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/method[@name='updateForegroundNotification' and count(parameter)=1 and parameter[1][@type='android.support.v4.app.NotificationCompat.Builder']]"
        [Register ("updateForegroundNotification", "(Landroid/support/v4/app/NotificationCompat$Builder;)V", "GetUpdateForegroundNotification_Landroid_support_v4_app_NotificationCompat_Builder_Handler")]
        protected virtual unsafe void UpdateForegroundNotification (global::Android.Support.V4.App.NotificationCompat.Builder p0)
        {
            // Differs from the error-notification key only in the method name.
            const string __id = "updateForegroundNotification.(Landroid/support/v4/app/NotificationCompat$Builder;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // A null builder is sent as a Java null.
            __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            // Calls updateForegroundNotification with the builder.
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Cached connector for the no-argument updateProgressNotification. The two overloads keep
        /// separate fields and handlers because their JNI signatures differ.
        /// </summary>
        static Delegate cb_updateProgressNotification;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on the public overload names this handler.
        /// </summary>
        static Delegate GetUpdateProgressNotificationHandler ()
        {
            // Action<IntPtr, IntPtr>: only the environment and this, because this overload takes
            // nothing and returns void.
            if (cb_updateProgressNotification == null)
                cb_updateProgressNotification = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_UpdateProgressNotification);
            return cb_updateProgressNotification;
        }

        /// <summary>
        /// Java entry point for overrides of the public no-argument UpdateProgressNotification.
        /// </summary>
        static void n_UpdateProgressNotification (IntPtr jnienv, IntPtr native__this)
        {
            global::NO.Obnodor.Android.Dfu.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The no-argument call picks the public overload.
            __this.UpdateProgressNotification ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/method[@name='updateProgressNotification' and count(parameter)=0]"
        [Register ("updateProgressNotification", "()V", "GetUpdateProgressNotificationHandler")]
        public virtual unsafe void UpdateProgressNotification ()
        {
            // "()V" keeps this overload apart from the (Builder, int) one in _members, even though
            // both use the Java name updateProgressNotification.
            const string __id = "updateProgressNotification.()V";
            // null means there are no arguments, so no argument block is allocated.
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
        }

        /// <summary>
        /// Cached connector for the protected (Builder, int) overload of
        /// updateProgressNotification.
        /// </summary>
        static Delegate cb_updateProgressNotification_Landroid_support_v4_app_NotificationCompat_Builder_I;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on the two-argument overload names this handler.
        /// </summary>
        static Delegate GetUpdateProgressNotification_Landroid_support_v4_app_NotificationCompat_Builder_IHandler ()
        {
            // The delegate ends in int to carry the second Java argument.
            if (cb_updateProgressNotification_Landroid_support_v4_app_NotificationCompat_Builder_I == null)
                cb_updateProgressNotification_Landroid_support_v4_app_NotificationCompat_Builder_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_UpdateProgressNotification_Landroid_support_v4_app_NotificationCompat_Builder_I);
            return cb_updateProgressNotification_Landroid_support_v4_app_NotificationCompat_Builder_I;
        }

        /// <summary>
        /// Java entry point for overrides of the two-argument UpdateProgressNotification.
        /// </summary>
        static void n_UpdateProgressNotification_Landroid_support_v4_app_NotificationCompat_Builder_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
        {
            global::NO.Obnodor.Android.Dfu.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Borrows the builder reference from the caller.
            global::Android.Support.V4.App.NotificationCompat.Builder p0 = global::Java.Lang.Object.GetObject<global::Android.Support.V4.App.NotificationCompat.Builder> (native_p0, JniHandleOwnership.DoNotTransfer);
            // The argument types pick the C# overload that matches the Java overload this entry
            // was registered for.
            __this.UpdateProgressNotification (p0, p1);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/method[@name='updateProgressNotification' and count(parameter)=2 and parameter[1][@type='android.support.v4.app.NotificationCompat.Builder'] and parameter[2][@type='int']]"
        [Register ("updateProgressNotification", "(Landroid/support/v4/app/NotificationCompat$Builder;I)V", "GetUpdateProgressNotification_Landroid_support_v4_app_NotificationCompat_Builder_IHandler")]
        protected virtual unsafe void UpdateProgressNotification (global::Android.Support.V4.App.NotificationCompat.Builder p0, int p1)
        {
            // The key includes both the $Builder parameter and I, which separates it from the
            // "()V" overload.
            const string __id = "updateProgressNotification.(Landroid/support/v4/app/NotificationCompat$Builder;I)V";
            // Two slots: the builder, then the int.
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            // A null builder is passed as a Java null.
            __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            // p1 is passed as a Java int, unchanged.
            __args [1] = new JniArgumentValue (p1);
            // Calls the two-argument updateProgressNotification.
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Cached connector for waitFor(int).
        /// </summary>
        static Delegate cb_waitFor_I;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on WaitFor names this handler.
        /// </summary>
        static Delegate GetWaitFor_IHandler ()
        {
            // Built once. The int parameter needs no marshalling.
            if (cb_waitFor_I == null)
                cb_waitFor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_WaitFor_I);
            return cb_waitFor_I;
        }

        /// <summary>
        /// Java entry point for overrides of WaitFor.
        /// </summary>
        static void n_WaitFor_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::NO.Obnodor.Android.Dfu.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // p0 reaches the override exactly as Java sent it.
            __this.WaitFor (p0);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/method[@name='waitFor' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("waitFor", "(I)V", "GetWaitFor_IHandler")]
        protected virtual unsafe void WaitFor (int p0)
        {
            // "(I)V" means a single int and a void result.
            const string __id = "waitFor.(I)V";
            // One slot, for the int.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // p0 goes across as a Java int. This wrapper adds no check on its value.
            __args [0] = new JniArgumentValue (p0);
            // Returns only when the Java waitFor returns, and the calling thread is held for that
            // whole time.
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Cached connector for waitUntilDisconnected.
        /// </summary>
        static Delegate cb_waitUntilDisconnected;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on WaitUntilDisconnected names this handler.
        /// </summary>
        static Delegate GetWaitUntilDisconnectedHandler ()
        {
            // Environment and this only, because the Java method takes no arguments.
            if (cb_waitUntilDisconnected == null)
                cb_waitUntilDisconnected = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_WaitUntilDisconnected);
            return cb_waitUntilDisconnected;
        }

        /// <summary>
        /// Java entry point for overrides of WaitUntilDisconnected.
        /// </summary>
        static void n_WaitUntilDisconnected (IntPtr jnienv, IntPtr native__this)
        {
            global::NO.Obnodor.Android.Dfu.DfuBaseService __this = global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.DfuBaseService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Runs the override on the thread Java called from.
            __this.WaitUntilDisconnected ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuBaseService']/method[@name='waitUntilDisconnected' and count(parameter)=0]"
        [Register ("waitUntilDisconnected", "()V", "GetWaitUntilDisconnectedHandler")]
        protected virtual unsafe void WaitUntilDisconnected ()
        {
            // The signature "()V" means no parameters and a void result.
            const string __id = "waitUntilDisconnected.()V";
            // As with WaitFor, control comes back only after the Java method returns. The wrapper
            // sets no timeout of its own.
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
        }
    }
}
