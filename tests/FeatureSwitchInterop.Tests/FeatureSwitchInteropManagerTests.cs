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
            IFeatureSwitchInteropManager switches = manager;

            switches.RegisterFeature("job1.on", true);
            switches.RegisterFeature("job1.off", false);
            Assert.True(switches.IsFeatureEnabled("job1.on"));
            Assert.False(switches.IsFeatureEnabled("job1.off"));

            switches.RegisterFeature("job1.on", false);
            Assert.False(switches.IsFeatureEnabled("job1.on"));
        }

        [Fact]
        public void UnregisteredFeatureThrows()
        {
            using var manager = new FeatureSwitchInteropManager();

            Assert.Throws<FeatureNotRegisteredException>(() => manager.IsFeatureEnabled("job2.never"));
        }

        [Fact]
        public void UpdatesAreRaisedOnlyWhileRegistered()
        {
            using var listener = new FeatureSwitchInteropManager();
            using var other = new FeatureSwitchInteropManager();
            int updates = 0;
            listener.FeatureSwitchesUpdated += () => updates++;

            listener.RegisterFeature("job3", true);
            Assert.Equal(0, updates);

            listener.RegisterForUpdates();
            listener.RegisterFeature("job3", false);
            other.RegisterFeature("job3", true);
            Assert.Equal(2, updates);

            listener.UnregisterForUpdates();
            other.RegisterFeature("job3", false);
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
            disposed.Dispose();
            other.RegisterFeature("job4", true);

            Assert.Equal(0, updates);
            Assert.True(other.IsFeatureEnabled("job4"));
        }
    }
}
