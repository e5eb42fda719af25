/*
 * Builds HTML fragments of link and script tags that load ExtJS, a set of grid plugins and
 * components, and a calendar widget, each path prefixed with the given virtual folder path. Each
 * builder picks one or two compressed files when the debug mode string is exactly "0", and
 * otherwise a list of separate uncompressed files. The shorter overloads of mainjs and gridjs fill
 * in a fixed version and, when it is not passed, the debug mode from glbfunctions.debugmode(),
 * then forward to the full overload. The arguments are joined into the markup without any
 * escaping.
 */
using System.Web;

namespace Fendetec.Util
{
	/// <summary>
	/// Holds no state: every member except the empty constructor is static, so callers never need
	/// an instance.
	/// </summary>
	public class extjsinclude
	{
		public extjsinclude()
		{
		}

		/// <summary>
		/// Uses version "3.1.1" and the current debug mode turned into a string. For example, if
		/// debugmode() returns the number 0, ToString gives "0" and the compressed files are
		/// chosen.
		/// </summary>
		public static string mainjs(string str_virtualfolderpath, string str_type, string str_userculture)
		{
			return mainjs("3.1.1", glbfunctions.debugmode().ToString(), str_virtualfolderpath, str_type, str_userculture);
		}

		/// <summary>
		/// Only the exact string "0" selects the compressed files. Values such as "false", "" or
		/// null all select the debug file list.
		/// </summary>
		public static string mainjs(string str_debugmode, string str_virtualfolderpath, string str_type, string str_userculture)
		{
			return mainjs("3.1.1", str_debugmode, str_virtualfolderpath, str_type, str_userculture);
		}

		/// <summary>
		/// The version only shapes the compressed file names, because the debug paths have 3.1.1
		/// written into them whatever str_version is. The type check is case-sensitive: "css" and
		/// "js" pick one kind of tag, and any other value, such as "both" or "CSS", emits both
		/// kinds.
		/// </summary>
		public static string mainjs(string str_version,string str_debugmode, string str_virtualfolderpath, string str_type, string str_userculture)
		{
			string str_extreturn = "";

			// A null or empty type becomes "both", which matches neither "css" nor "js" and so
			// falls into the combined branch.
			if (str_type == null || str_type == "")
			{
				str_type = "both";
			}

			// Defaulting the culture keeps the language script path from turning into "lang..js"
			// when no culture is given.
			if (str_userculture == null || str_userculture == "")
			{
				str_userculture = "en-US";
			}

			if (str_debugmode == "0")
			{
				if (str_type == "css")
				{
					// For path "/app" and version "3.1.1" this gives
					// "/app/extjs/compressed/extjs_3.1.1.css". The path is joined as given, so a
					// trailing slash produces a double slash.
					str_extreturn = str_extreturn + "<link rel=\"stylesheet\" href=\"" + str_virtualfolderpath + "/extjs/compressed/extjs_" + str_version + ".css\" />";
				}
				else if (str_type == "js")
				{
					// Each script tag starts with a newline and a tab, while the stylesheet link
					// does not. In the combined output the link therefore sits on the first line
					// and each script on its own line below it.
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/compressed/extjs_" + str_version + ".js\"></script>";
					// The language file comes after the library bundle in both the "js" branch and
					// the combined branch.
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/language/lang." + str_userculture + ".js\"></script>";
				}
				else
				{
					str_extreturn = str_extreturn + "<link rel=\"stylesheet\" href=\"" + str_virtualfolderpath + "/extjs/compressed/extjs_" + str_version + ".css\" />";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/compressed/extjs_" + str_version + ".js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/language/lang." + str_userculture + ".js\"></script>";
				}
			}
			else
			{
				// In the debug branch the library is split into its adapter, the full debug build,
				// local overrides and the language file.
				if (str_type == "css")
				{
					str_extreturn = str_extreturn + "<link rel=\"stylesheet\" href=\"" + str_virtualfolderpath + "/extjs/3.1.1/resources/css/ext-all.css\" />";
				}
				else if (str_type == "js")
				{
					// The order is ext-base adapter, ext-all-debug, overrides.js, then the
					// language file. The combined branch repeats this same sequence, so any change
					// must be made in both places.
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/3.1.1/adapter/ext/ext-base.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/3.1.1/ext-all-debug.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/overrides.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/language/lang." + str_userculture + ".js\"></script>";
				}
				else
				{
					str_extreturn = str_extreturn + "<link rel=\"stylesheet\" href=\"" + str_virtualfolderpath + "/extjs/3.1.1/resources/css/ext-all.css\" />";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/3.1.1/adapter/ext/ext-base.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/3.1.1/ext-all-debug.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/overrides.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/language/lang." + str_userculture + ".js\"></script>";
				}
			}

			// Every branch appends at least one tag, so the result is never an empty string.
			return str_extreturn;
		}

		/// <summary>
		/// Uses version "2010.2.6" and the current debug mode. Unlike mainjs, there is no culture
		/// argument, so no language file is added.
		/// </summary>
		public static string gridjs(string str_virtualfolderpath, string str_type)
		{
			return gridjs("2010.2.6", glbfunctions.debugmode().ToString(), str_virtualfolderpath, str_type);
		}

		public static string gridjs(string str_debugmode, string str_virtualfolderpath, string str_type)
		{
			return gridjs("2010.2.6", str_debugmode, str_virtualfolderpath, str_type);
		}

		/// <summary>
		/// Follows the same type defaulting and "0" check as mainjs. Again the version only appears
		/// in the compressed file names.
		/// </summary>
		public static string gridjs(string str_version,string str_debugmode, string str_virtualfolderpath, string str_type)
		{
			string str_extreturn = "";

			if (str_type == null || str_type == "")
			{
				str_type = "both";
			}

			if (str_debugmode == "0")
			{
				if (str_type == "css")
				{
					// For path "/app" this gives "/app/extjs/compressed/grid_2010.2.6.css" when
					// the default version is used.
					str_extreturn = str_extreturn + "<link rel=\"stylesheet\" href=\"" + str_virtualfolderpath + "/extjs/compressed/grid_" + str_version + ".css\" />";
				}
				else if (str_type == "js")
				{
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/compressed/grid_" + str_version + ".js\"></script>";
				}
				else
				{
					str_extreturn = str_extreturn + "<link rel=\"stylesheet\" href=\"" + str_virtualfolderpath + "/extjs/compressed/grid_" + str_version + ".css\" />";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/compressed/grid_" + str_version + ".js\"></script>";
				}
			}
			else
			{
				if (str_type == "css")
				{
					// The two debug stylesheets are joined with no newline between them, so both
					// link tags end up on one line.
					str_extreturn = str_extreturn + "<link rel=\"stylesheet\" href=\"" + str_virtualfolderpath + "/extjs/components/css/fendetec.GridPanel.css\" />";
					str_extreturn = str_extreturn + "<link rel=\"stylesheet\" href=\"" + str_virtualfolderpath + "/extjs/components/css/filetypes.css\" />";
				}
				else if (str_type == "js")
				{
					// The plugins load before fendetec.GridPanel.js, and gridFunctions.js loads
					// last. This order is kept the same in both the "js" and combined branches, so
					// any change must be made in both places.
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/Filters.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/GroupSummary.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/GridView.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/GridDragSelector.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/SelectionAcrossPages.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/RowEditor.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/MultiGrouping.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/FileUploadField.js\"></script>";     
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/MultiSelectCombo.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/components/fendetec.GridPanel.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/general/gridFunctions.js\"></script>";                    
				}
				else
				{
					str_extreturn = str_extreturn + "<link rel=\"stylesheet\" href=\"" + str_virtualfolderpath + "/extjs/components/css/fendetec.GridPanel.css\" />";
					str_extreturn = str_extreturn + "<link rel=\"stylesheet\" href=\"" + str_virtualfolderpath + "/extjs/components/css/filetypes.css\" />";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/Filters.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/GroupSummary.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/GridView.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/GridDragSelector.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/SelectionAcrossPages.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/RowEditor.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/MultiGrouping.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/FileUploadField.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/plugins/MultiSelectCombo.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/components/fendetec.GridPanel.js\"></script>";
					str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/extjs/general/gridFunctions.js\"></script>";                    
				}
			}
			return str_extreturn;
		}

		/// <summary>
		/// Always emits both scripts and stylesheets, because there is no type or version argument,
		/// and it reads the debug mode itself. The locale is not defaulted, so a null or empty
		/// value yields a path ending in "lang/.js".
		/// </summary>
		public static string calendar(string str_virtualfolderpath,string str_calendarlocale)
		{
			string str_extreturn = "";

			if (glbfunctions.debugmode().ToString() == "0")
			{
				// Here the first tag has no leading newline, and the stylesheet follows the
				// scripts. This is the reverse of the order used by mainjs and gridjs.
				str_extreturn = "<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/includes/calendar/js/calendar.js\"></script>";
				str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/includes/calendar/js/lang/" + str_calendarlocale + ".js\"></script>";
				str_extreturn = str_extreturn + "\n\t<link rel=\"stylesheet\" href=\"" + str_virtualfolderpath + "/includes/calendar/css/calendar.css\" />";
			}
			else
			{
				// The debug set loads jscal2.js, then the locale file, then function.js, followed
				// by three separate stylesheets.
				str_extreturn = "<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/includes/calendar/js/jscal2.js\"></script>";
				str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/includes/calendar/js/lang/" + str_calendarlocale + ".js\"></script>";
				str_extreturn = str_extreturn + "\n\t<script type=\"text/javascript\" src=\"" + str_virtualfolderpath + "/includes/calendar/js/function.js\"></script>";
				str_extreturn = str_extreturn + "\n\t<link rel=\"stylesheet\" href=\"" + str_virtualfolderpath + "/includes/calendar/css/jscal2.css\" />";
				str_extreturn = str_extreturn + "\n\t<link rel=\"stylesheet\" href=\"" + str_virtualfolderpath + "/includes/calendar/css/border-radius.css\" />";
				str_extreturn = str_extreturn + "\n\t<link rel=\"stylesheet\" href=\"" + str_virtualfolderpath + "/includes/calendar/css/steel.css\" />";
			}

			return str_extreturn;
		}
	}
}
