/*
 * Holds one combined temperature, AC and light reading; its property names are those of the fields
 * that the temperature/templightac route sends.
 */
using System;

namespace eOffice.Model
{
    public class CommonModel
    {
        public string currentTemperature { get; set; }
        public DateTime temperatureCurrentTime { get; set; }
        public string appStatus { get; set; }
        public string acStatus { get; set; }
        public string machineStatus { get; set; }
        public DateTime machineUpdatedAt { get; set; }
        public int lightId { get; set; }
    }
}
