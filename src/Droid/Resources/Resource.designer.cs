namespace eOffice.Droid
{
    /// <summary>
    /// The ids of the resources in Resources/, numbered as aapt numbers them (package 0x7f).
    /// </summary>
    public partial class Resource
    {
        public partial class Layout
        {
            public const int Tabbar = 0x7f030000;
            public const int Toolbar = 0x7f030001;
        }
    }
}
