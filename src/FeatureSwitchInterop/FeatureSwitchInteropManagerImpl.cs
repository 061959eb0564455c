/*
 * Lays out the 16-byte native observer block: its first 8 bytes store the update callback's
 * function pointer as a long.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace FeatureSwitchInterop
{
    [StructLayout(LayoutKind.Sequential, Size = 16), CLSCompliant(false), NativeCppClass]
    public struct FeatureSwitchInteropManagerImpl
    {
        private long _featureSwitchesUpdated;

        internal FeatureSwitchInteropManagerImpl(IntPtr featureSwitchesUpdated)
        {
            _featureSwitchesUpdated = (long)featureSwitchesUpdated;
        }
    }
}
