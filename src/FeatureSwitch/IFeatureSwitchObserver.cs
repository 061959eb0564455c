/*
 * Declares an opaque 8-byte native observer type holding one private field.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace FeatureSwitch
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    struct IFeatureSwitchObserver
    { 
        private long me;
    }
}
