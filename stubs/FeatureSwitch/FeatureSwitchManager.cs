// Stand-in for the native FeatureSwitch library, which cannot be had here: one process-wide
// registry of feature name to state, and the observers it calls through their function pointers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FeatureSwitch
{
    internal static unsafe class FeatureSwitchManager
    {
        private static readonly object _lock = new object();
        private static readonly Dictionary<string, bool> _features = new Dictionary<string, bool>();
        private static readonly HashSet<IntPtr> _observers = new HashSet<IntPtr>();

        public static void RegisterFeature(string featureName, bool enabled)
        {
            IntPtr[] observers;
            lock (_lock)
            {
                _features[featureName] = enabled;
                observers = _observers.ToArray();
            }
            // An observer is called through the function pointer held in its first 8 bytes.
            foreach (IntPtr observer in observers)
            {
                (*(delegate* unmanaged<void>*)observer)();
            }
        }

        public static bool TryGetFeature(string featureName, out bool enabled)
        {
            lock (_lock)
            {
                return _features.TryGetValue(featureName, out enabled);
            }
        }

        public static void AddObserver(IFeatureSwitchObserver* observer)
        {
            lock (_lock)
            {
                _observers.Add((IntPtr)observer);
            }
        }

        public static void RemoveObserver(IFeatureSwitchObserver* observer)
        {
            lock (_lock)
            {
                _observers.Remove((IntPtr)observer);
            }
        }
    }
}
