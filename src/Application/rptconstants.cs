namespace Fendetec.Application
{
    /// <summary>
    /// The number scalings a chart may be given: Numberscaling/Value is one of arr_value, the
    /// divisor, and arr_text holds its unit at the same index.
    /// </summary>
    public static class rptconstants
    {
        public static readonly string[] arr_value = { "1000", "100000", "1000000", "10000000", "1000000000" };
        public static readonly string[] arr_text = { "K", "L", "M", "Cr", "B" };
    }
}
