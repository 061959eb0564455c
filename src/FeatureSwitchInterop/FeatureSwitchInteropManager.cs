/*
 * Exposes a native feature-switch registry to managed callers. Registration and lookup go straight
 * to FeatureSwitchManager. Update notifications arrive through an unmanaged block that holds a
 * function pointer to a managed delegate, and that block is passed to the registry as an observer.
 * Dispose unregisters the block and then frees it.
 */
using System;
using System.Runtime.InteropServices;
using FeatureSwitch;

namespace FeatureSwitchInterop
{
    public delegate void FeatureSwitchesUpdatedEventHandler();

    public partial class FeatureSwitchInteropManager : IFeatureSwitchInteropManager, IDisposable
    {
        public event FeatureSwitchesUpdatedEventHandler FeatureSwitchesUpdated;
        private delegate void FeatureSwitchesUpdatedDelegate();
        /// <summary>
        /// Keeping the delegate in this field keeps it reachable, so the function pointer handed to
        /// native code stays valid for the object's lifetime.
        /// </summary>
        private FeatureSwitchesUpdatedDelegate _FeatureSwitchesUpdatedDelegate;

        /// <summary>
        /// Unmanaged memory owned by this instance; it is null once ReleaseNativeResources has run.
        /// </summary>
        private unsafe FeatureSwitchInteropManagerImpl* _featureSwitchInteropManagerImpl;

        public unsafe FeatureSwitchInteropManager()
        {
            // The delegate must exist before its function pointer is taken on the next line.
            this.SetupCallback();
            _featureSwitchInteropManagerImpl = (FeatureSwitchInteropManagerImpl*)Marshal.AllocHGlobal(sizeof(FeatureSwitchInteropManagerImpl));
            *_featureSwitchInteropManagerImpl = new FeatureSwitchInteropManagerImpl(Marshal.GetFunctionPointerForDelegate(_FeatureSwitchesUpdatedDelegate));
        }

        public void RegisterFeature(string featureName, [MarshalAs(UnmanagedType.U1)] bool enabled)
        {
            FeatureSwitchManager.RegisterFeature(featureName, enabled);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsFeatureEnabled(string featureName)
        {
            bool enabled;
            // An unregistered name throws instead of silently reading as disabled.
            if (!FeatureSwitchManager.TryGetFeature(featureName, out enabled))
            {
                throw new FeatureNotRegisteredException();
            }
            return enabled;
        }

        public unsafe void RegisterForUpdates()
        {
            // The impl is the native observer: its first 8 bytes hold the callback's function pointer.
            FeatureSwitchManager.AddObserver((IFeatureSwitchObserver*)_featureSwitchInteropManagerImpl);
        }

        public unsafe void UnregisterForUpdates()
        {
            FeatureSwitchManager.RemoveObserver((IFeatureSwitchObserver*)_featureSwitchInteropManagerImpl);
        }

        private unsafe void ReleaseNativeResources()
        {
            FeatureSwitchInteropManagerImpl* item = _featureSwitchInteropManagerImpl;
            // The field is nulled after freeing, so a second Dispose finds null and does nothing.
            if (item != null)
            {
                // The observer is removed before its memory is freed.
                this.UnregisterForUpdates();
                Marshal.FreeHGlobal((IntPtr)item);
            }
            _featureSwitchInteropManagerImpl = null;
        }

        private void SetupCallback()
        {
            _FeatureSwitchesUpdatedDelegate = this.OnFeatureSwitchesUpdated;
        }

        private void OnFeatureSwitchesUpdated()
        {
            // Copying to a local means a handler unsubscribed between the null check and the call
            // cannot leave a null to invoke.
            FeatureSwitchesUpdatedEventHandler handler = FeatureSwitchesUpdated;
            if (handler != null)
            {
                handler();
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only the explicit Dispose path releases native memory; Dispose(false) does nothing
            // here.
            if (disposing)
            {
                this.ReleaseNativeResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
