namespace Fendetec.Portal
{
    /// <summary>
    /// Positions of the portal_views columns in clientportalview.selectedcolumns (the same order as
    /// portalview.selectedcolumns). A column added to that list must be added here in step.
    /// </summary>
    public enum readcolumnnames
    {
        object_type_index,
        view_name_index,
        view_creator_index,
        module_view_id_index,
        view_id_index,
        view_position_index,
        view_url_index,
        view_height_index,
        view_enabled_index,
        view_type_index,
        view_content_index,
        view_isdefault_index,
        view_sql_index,
        view_xslpath_index,
        view_created_date_index,
        view_title_bgcolor_index,
        view_title_bgimage_index,
        view_title_fontcolor_index,
        view_body_bgcolor_index,
        view_body_bgimage_index,
        view_body_fontcolor_index,
        view_category_id_index,
        view_editortype_index,
        view_localeid_index,
        view_access_type_index
    }
}
