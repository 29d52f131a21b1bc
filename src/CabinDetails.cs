namespace eOffice
{
    /// <summary>
    /// A desk as the desk service describes it; Movement reads its status from these two values.
    /// </summary>
    public class CabinDetails
    {
        public string link { get; set; }
        public string twitter_user { get; set; }
    }
}
