/*
 * Declares an opaque 16-byte native type whose only declared field is one 8-byte value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace FeatureSwitchInterop
{
    [StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
    struct ManagedToNativeAvailabilityProvider
    {
        private long mf;
    }
}
