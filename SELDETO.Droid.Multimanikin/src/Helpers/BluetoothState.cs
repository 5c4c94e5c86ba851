namespace SELDETO.Droid.Multimanikin.Helpers
{
    public enum BluetoothState
    {
        // Summary:
        //     The bluetooth is on and in the powered on state.
        //         There was no error detected with the bluetooth radio.
        On,
        //
        // Summary:
        //     The bluetooth is off, and in the powered off state.
        //         This state could represent a disabled bluetooth radio.
        Off,
        //
        // Summary:
        //     The bluetooth is resetting. This is a temporary state,
        //         and is reported if the platform is busy disabling or enabling the
        //         bluetooth device.
        Resetting,
        //
        // Summary:
        //     The user has declined to approve the use of bluetooth on their device.
        Unauthorized,
        //
        // Summary:
        //     The hardware does not support bluetooth radio communication.
        Unsupported,
        //
        // Summary:
        //     The state of the bluetooth radio could not be determined.
        Unknown
    }
}
