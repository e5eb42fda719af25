namespace Fendetec.Artwork
{
    /// <summary>
    /// form_parameter.parameter_datatype values; 4 is a date, as updateform and the view
    /// conditions read it.
    /// </summary>
    public enum enumFormDataType
    {
        Date = 4
    }
}
