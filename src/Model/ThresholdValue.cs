/*
 * Static properties hold what every page reads and writes: the temperature thresholds, the last
 * reading and its time, the session and user, and the light and AC flags.
 */
using System;

namespace eOffice.Model
{
    /// <summary>
    /// The app's shared state; App keeps it in Application.Properties across restarts.
    /// </summary>
    public static class ThresholdValue
    {
        public static int LowestThreshold { get; set; }
        public static int HighestThreshold { get; set; }
        public static string CurrTemperature { get; set; }
        /// <summary>
        /// With the default of zero the app opens LoginForm; a stored nonzero value opens MainPage
        /// instead.
        /// </summary>
        public static long SessionId { get; set; }
        public static string UserId { get; set; }
        public static bool LightState { get; set; }
        public static bool IsLightDeviceOn { get; set; }
        public static bool AcStatus { get; set; }
        public static DateTime TempDate { get; set; }
        public static int StateLoader { get; set; }
    }
}
