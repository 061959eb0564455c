/*
 * Checks the manager through its public members: the last registered state wins, an unregistered
 * name throws FeatureNotRegisteredException, and the update event fires only between
 * RegisterForUpdates and UnregisterForUpdates or Dispose. Feature names differ between tests, so
 * state left by one test can't satisfy another's assertion.
 */
using Xunit;

namespace FeatureSwitchInterop.Tests
{
    // One class: the stand-in's registry and observers are process-wide, so these tests run one at a time.
    public class FeatureSwitchInteropManagerTests
    {
        [Fact]
        public void RegisteredFeaturesReportTheirLatestState()
        {
            using var manager = new FeatureSwitchInteropManager();
            // Calls go through the interface here, so the test covers its members and not only the
            // class's.
            IFeatureSwitchInteropManager switches = manager;

            switches.RegisterFeature("LatestState.On", true);
            switches.RegisterFeature("LatestState.Off", false);
            Assert.True(switches.IsFeatureEnabled("LatestState.On"));
            Assert.False(switches.IsFeatureEnabled("LatestState.Off"));

            // Registering an existing name again overwrites its state rather than failing.
            switches.RegisterFeature("LatestState.On", false);
            Assert.False(switches.IsFeatureEnabled("LatestState.On"));
        }

        [Fact]
        public void UnregisteredFeatureThrows()
        {
            using var manager = new FeatureSwitchInteropManager();

            Assert.Throws<FeatureNotRegisteredException>(() => manager.IsFeatureEnabled("NeverRegistered"));
        }

        [Fact]
        public void UpdatesAreRaisedOnlyWhileRegistered()
        {
            using var listener = new FeatureSwitchInteropManager();
            using var other = new FeatureSwitchInteropManager();
            int updates = 0;
            listener.FeatureSwitchesUpdated += () => updates++;

            listener.RegisterFeature("Updates", true);
            // No update yet, because the handler is attached but the manager hasn't registered for
            // updates.
            Assert.Equal(0, updates);

            listener.RegisterForUpdates();
            listener.RegisterFeature("Updates", false);
            // A change made through a different manager also reaches the listener, because
            // observers are notified by the shared registry, which gives the count of 2.
            other.RegisterFeature("Updates", true);
            Assert.Equal(2, updates);

            listener.UnregisterForUpdates();
            other.RegisterFeature("Updates", false);
            Assert.Equal(2, updates);
        }

        [Fact]
        public void DisposedManagerIsNoLongerToldOfUpdates()
        {
            using var other = new FeatureSwitchInteropManager();
            var disposed = new FeatureSwitchInteropManager();
            int updates = 0;
            disposed.FeatureSwitchesUpdated += () => updates++;
            disposed.RegisterForUpdates();

            disposed.Dispose();
            // A second Dispose must not throw.
            disposed.Dispose();
            other.RegisterFeature("AfterDispose", true);

            // Zero means disposing stopped notifications even though UnregisterForUpdates was
            // never called.
            Assert.Equal(0, updates);
            Assert.True(other.IsFeatureEnabled("AfterDispose"));
        }
    }
}
