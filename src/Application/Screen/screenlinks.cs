namespace Fendetec.Application.Screen
{
	/// <summary>
	/// This class matches a reference to a code related page
	/// </summary>
	public class screenlinks
	{
		/// <summary>
		/// All members are static, so this constructor is never needed to look up a url.
		/// </summary>
		public screenlinks()
		{}

		//Return the url to various admin pages
		public static string pageurl(string str_name)
		{
			// Stays empty when no key matches, so an unknown, misspelled or null key returns ""
			// rather than throwing; callers must check for an empty result before redirecting or
			// linking.
			string str_url = "";
			// Keys are compared with ==, which is ordinal and case-sensitive, so "screen_list"
			// does not match "SCREEN_LIST". Each key maps to exactly one url and the first match
			// wins.
			if(str_name == "ADMIN_DEFAULT")
			{
				// default admin screen is now ASP
				str_url = "/admin/default.asp";
			}
			else if (str_name == "SCREEN_MANAGE") {
				// screen manage page
				str_url = "/screen/admin/default.aspx";
			} else if (str_name == "SCREEN_LIST") {
				// screens list view
				str_url = "/screen/admin/default/default.aspx";
			} else if (str_name == "SCREEN_ADD") {
				// add screen view
				str_url = "/screen/admin/default/add.aspx";
			} else if (str_name == "SCREEN_DELETE") {
				// delete screen view
				str_url = "/screen/admin/default/delete.aspx";
			} else if (str_name == "SCREEN_PROPERTIES") {
				// screen properties
				str_url = "/screen/admin/default/properties.aspx";
			} else if (str_name == "SCREEN_SETSECURITY") {
				// set screen security view
				str_url = "/screen/admin/default/security.aspx";
			} else if (str_name == "SCREEN_MENU_LIST") {
				// list of screen menus
				str_url = "/screen/admin/menu/Default.aspx";
			} else if (str_name == "SCREEN_MENU") {
				// new screen menu form
				str_url = "/screen/admin/menu/menu.aspx";
            } else if (str_name == "SCREENMENU_OBJECTS") {
                // ajax xml
                str_url = "/screen/admin/menu/getobjectxml.aspx";
			} else if (str_name == "MENU_DELETE") {
				// delete screen menu view
				str_url = "/screen/admin/menu/delete.aspx";
			} else if (str_name == "MENU_ACTION") {
				// edit menu action view
				str_url = "/screen/admin/menu/action.aspx";
			} else if (str_name == "SCREEN_MENU_SCRIPT") {
				// edit menu script view
				str_url = "/screen/admin/menu/menuscript.aspx";
			} else if (str_name == "SCREEN_PARAMETER_LIST") {
				// list of screen parameters
				str_url = "/screen/admin/parameters/Default.aspx";
			} else if (str_name == "SCREEN_PARAMETERS") {
				// edit screen parameters
				str_url = "/screen/admin/parameters/parameters.aspx";
			} else if (str_name == "PARAMETER_DELETE") {
				// delete parameter page
				str_url = "/screen/admin/parameters/delete.aspx";
			} else if (str_name == "SCREEN_SCRIPTS_ADD") {
				// edit screen script
				str_url = "/screen/admin/default/screenscript.aspx";
			} else if (str_name == "SCREEN_SCRIPTS_DELETE") {
				// delete screen script
				str_url = "/screen/admin/scripts/delete.aspx";
			}


			// Urls are site-root relative paths, beginning with "/", and never carry a query
			// string.
			return str_url;
		}
	}
}
