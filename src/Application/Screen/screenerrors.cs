namespace Fendetec.Application.Screen
{
    /// <summary>
    /// The status codes screen parameter methods return, valued as their screenconstants codes so
    /// that getstatustext finds their text.
    /// </summary>
    public enum errorcodelist
    {
        screen_paramname_missing = screenconstants.SCREEN_PARAMETERNAMEINVALID,
        screen_datatype_missing = screenconstants.SCREEN_DATATYPEINVALID,
        screen_controltype_missing = screenconstants.SCREEN_CONTROLTYPEINVALID,
        screen_defaultvalue_warning = screenconstants.SCREEN_DEFAULTVALUEINVALID,
        screen_xpath_warning = screenconstants.SCREEN_XPATHINVALID,
        screen_paramname_not_exists = screenconstants.SCREEN_PARAMETER_NOTEXISTS,
        screen_paramname_redundant = screenconstants.SCREEN_PARAMETER_ALREADYEXISTS,
        name_exists = screenconstants.SCREEN_PARAMETER_ALREADYEXISTS
    }

    /// <summary>
    /// Column ordinals for karomidb.GetSingleValue: a count(...) query has its value at 0.
    /// </summary>
    public enum ExecuteSingleColumns
    {
        IntToStr = 0
    }
}
