/*
 * Managed contract for registering and querying feature switches by name, plus paired calls to
 * start and stop update notifications.
 */
using System.Runtime.InteropServices;

namespace FeatureSwitchInterop
{
    public interface IFeatureSwitchInteropManager
    {
        void RegisterFeature(string featureName, [MarshalAs(UnmanagedType.U1)] bool enabled);

        [return: MarshalAs(UnmanagedType.U1)]
        bool IsFeatureEnabled(string featureName);

        void RegisterForUpdates();
        void UnregisterForUpdates();
    }
}
