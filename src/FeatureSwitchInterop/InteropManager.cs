/*
 * Routes feature-switch update callbacks to a managed delegate. SetupCallback wraps
 * FeatureSwitchUpdateCallback in a callback delegate and keeps it alive with a GCHandle stored in
 * a list. When invoked, that callback forwards to whatever handler is assigned to
 * m_FeatureSwitchUpdatedDelegate. Disposing frees those handles and releases the native pointer,
 * so SetupCallback must run before disposal, because the list is created there.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime;

namespace FeatureSwitchInterop
{
    public class InteropManager : IDisposable
    {
        public FeatureSwitchUpdatedDelegate m_FeatureSwitchUpdatedDelegate;
        public FeatureSwitchUpdatedCallback m_Callback;
        /// <summary>
        /// Native object, null until assigned and again after release.
        /// </summary>
        private unsafe InteropManagerImpl* m_InteropManagerImpl = null;
        private IList<GCHandle> _GCHandleList;

        private unsafe void ReleaseNativeResources()
        {
            int index = 0;
            if (this._GCHandleList.Count > 0)
            {
                do
                {
                    GCHandle handle = this._GCHandleList[index];
                    handle.Free();
                    index++;
                } while (index < this._GCHandleList.Count);
            }
            // Emptied so a second call does not free the same handles again.
            this._GCHandleList.Clear();
            InteropManagerImpl* item = this.m_InteropManagerImpl;
            if (item != null)
            {
                Module1.ahs(item);
                Module1.@delete(item, 12u);
            }
            // Nulled so a repeat call skips the delete.
            this.m_InteropManagerImpl = null;
        }

        public void FeatureSwitchUpdateCallback()
        {
            // Copied to a local so the handler cannot become null between the check and the call.
            FeatureSwitchUpdatedDelegate handler = m_FeatureSwitchUpdatedDelegate;
            if (handler != null)
            {
                handler();
            }
        }

        private void SetupCallback() {
            this._GCHandleList = new List<GCHandle>();

            this.m_Callback = new FeatureSwitchUpdatedCallback(this.FeatureSwitchUpdateCallback);
            // A normal handle keeps the delegate reachable for as long as the handle is held.
            GCHandle item = GCHandle.Alloc(this.m_Callback);
            this._GCHandleList.Add(item);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // When disposing is false, nothing is released.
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
