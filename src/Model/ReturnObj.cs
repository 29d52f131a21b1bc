namespace eOffice.Model
{
    /// <summary>
    /// The reply of the office services; IsSearchMsg marks a reply that carries a code or a
    /// message in ApiData instead of data.
    /// </summary>
    public class ReturnObj
    {
        public bool IsSearchMsg { get; set; }
        public dynamic ApiData { get; set; }
    }
}
