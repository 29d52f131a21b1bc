/*
 * Holds a light's id and its machine and app status strings.
 */
namespace eOffice.Model
{
    public class LightModel
    {
        public int id { get; set; }
        public string machineStatus { get; set; }
        public string appStatus { get; set; }
    }
}
