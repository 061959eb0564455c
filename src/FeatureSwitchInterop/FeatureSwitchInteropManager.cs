using System;
using System.Runtime.InteropServices;

namespace FeatureSwitchInterop
{
    public delegate void FeatureSwitchesUpdatedEventHandler();

    public partial class FeatureSwitchInteropManager : IFeatureSwitchInteropManager, IDisposable
    {
        public event FeatureSwitchesUpdatedEventHandler FeatureSwitchesUpdated;
        private unsafe delegate void FeatureSwitchesUpdatedDelegate();
        private unsafe FeatureSwitchesUpdatedDelegate _FeatureSwitchesUpdatedDelegate;

        private unsafe FeatureSwitchInteropManagerImpl* _featureSwitchInteropManagerImpl;

        private void SetupCallback()
        {
            // The delegate is held in a field so it stays reachable while native code may call it
            // through a function pointer.
            _FeatureSwitchesUpdatedDelegate = this.OnFeatureSwitchesUpdated;
        }

        private void OnFeatureSwitchesUpdated()
        {
            // Copying the event to a local first means an unsubscribe between the null check and
            // the call cannot cause a null invocation.
            FeatureSwitchesUpdatedEventHandler handler = FeatureSwitchesUpdated;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Native cleanup runs only on an explicit Dispose, never from a finalizer path.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.dtor();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Once disposed explicitly, finalization is no longer needed.
            GC.SuppressFinalize(this);
        }
    }
}
