/*
 * Registers two features and prints their states, catches the exception an unregistered name
 * raises, then subscribes to updates and re-registers BetaSearch.
 */
using System;
using FeatureSwitchInterop;

using var manager = new FeatureSwitchInteropManager();
manager.RegisterFeature("DarkMode", true);
manager.RegisterFeature("BetaSearch", false);
Console.WriteLine($"DarkMode enabled: {manager.IsFeatureEnabled("DarkMode")}");
Console.WriteLine($"BetaSearch enabled: {manager.IsFeatureEnabled("BetaSearch")}");

try
{
    manager.IsFeatureEnabled("Telemetry");
}
catch (FeatureNotRegisteredException)
{
    Console.WriteLine("Telemetry: caught FeatureNotRegisteredException");
}

manager.FeatureSwitchesUpdated += () =>
    Console.WriteLine($"Feature switches updated: BetaSearch enabled: {manager.IsFeatureEnabled("BetaSearch")}");
// The tests show the event stays silent until this call, so it comes before the final
// registration.
manager.RegisterForUpdates();
manager.RegisterFeature("BetaSearch", true);
