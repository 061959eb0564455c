/*
 * Describes a named source of per-app feature switches. Features are registered with a default,
 * then queried and set by app and feature name, and FeatureUpdated signals changes. Booleans
 * marshal as one byte.
 */
using System.Runtime.InteropServices;

namespace FeatureSwitchInterop
{
    public delegate void FeatureUpdatedEventHandler();

    public interface IAvailabilityProvider
    {
        string Name();
        void RegisterFeature(
            string app,
            string featureName,
            [MarshalAs(UnmanagedType.U1)] bool defaultEnabled);
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsFeatureEnabled(
            string app,
            string featureName);
        void SetFeature(
            string app,
            string featureName,
            [MarshalAs(UnmanagedType.U1)] bool enabled);
        event FeatureUpdatedEventHandler FeatureUpdated;
    }
}
