/*
 * Exception for a queried feature name with no registered switch; it carries no message.
 */
using System;

namespace FeatureSwitchInterop
{
    public class FeatureNotRegisteredException : Exception
    {
        public FeatureNotRegisteredException()
        {
        }
    }
}
