using System;
using System.IO;
using System.Text;
using System.Web;
using System.Xml;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using Fendetec.Global;

namespace Fendetec.Util
{
    /// <summary>
    /// Shared helpers of every module: XML and JSON escaping, parameter checks, unique ids, file
    /// names, instance XML, and the installation settings read from the application's
    /// configuration section installedgroup/installedsection.
    /// </summary>
    public class glbfunctions
    {
        public const string blank = " ";
        public const string equal = "=";
        public const string quote = "\"";
        public const string exclamation = "!";

        // Characters that an id, a name or a table column may not hold: they would break the SQL
        // literal or the markup the value is written into.
        private const string str_invalidchars = "'\"<>;\\";

        public enum maxparametersize
        {
            relativesortorder = 4,
            objectid = 30,
            columnnamesize = 30,
            formname = 60,
            displayname = 100,
            parameterdatasize = 100,
            repeatnodesize = 250,
            joinsyntax = 4000,
            join_condition_size = 4000,
            formscriptsize = int.MaxValue,
            formdatasize = int.MaxValue
        }

        public enum errorcodes
        {
            InvalidParameter = errorconstants.FORM_INVALIDFRMVERSIONID,
            InvalidSortOrder = errorconstants.FORM_INVALIDSORTORDER,
            InvalidFormDisplayName = errorconstants.FORM_INVALIDDISPLAYNAME,
            InvalidFormName = errorconstants.FORM_INVALIDFORMNAME,
            InvalidFormXml = errorconstants.FORM_INVALIDFORMHTML,
            InvalidFormScript = errorconstants.FORM_INVALIDFORMSCRIPT,
            InvalidNodeId = errorconstants.FORM_INVALIDNODEID,
            InvalidNodeParentId = errorconstants.FORM_INVALIDPARENTNODEID,
            InvalidTableName = errorconstants.FORM_INVALIDTABLENAME,
            InvalidAliasName = errorconstants.FORM_INVALIDALIASNAME,
            InvalidJoinSyntax = errorconstants.FORM_INVALIDJOINSYNTAX,
            InvalidJoinConditionSyntax = errorconstants.FORM_INVALIDJOINCONDITION,
            InvalidRepeatNode = errorconstants.FORM_INVALIDREPEATNODE,
            InvalidParentNodeName = errorconstants.FORM_INVALIDPARENTNODE,
            InvalidElementId = errorconstants.FORM_INVALIDPARAMETERID,
            InvalidMaxLength = errorconstants.FORM_INVALIDCOLLENGTH,
            InvalidSecurity = errorconstants.FORM_SECURITYIDINVALID,
            FormAlreadyExists = errorconstants.FORM_NAMEALREDYEXISTS,
            FormAlreadyInUse = errorconstants.FORM_DEF_LINKED,
            FormUsedInContentLibrary = errorconstants.FORM_CONTENTTYPE_LINKED,
            FormDataExists = errorconstants.FORM_DATAMASTER_LINKED,
            CannotDeleteForm = errorconstants.EVENT_ADDEVENTFAIL
        }

        // form_master.form_mode: 0 until the first save, 1 saved and not yet published, 2 published.
        public enum formmodes { Blank = 0, New = 1, PublishedNotChanged = 2 }

        public enum formtypes { Dynamic = 1 }

        // form_data_secmaster.sec_type: 1 create, 2 update.
        public enum formdatasecuritytype { Update = 2 }

        // form_parameter.display_type; 0 is general.
        public enum displaytype { UserName = 1, UserId, DocId, DocName, DocLink, ExternalLink, ExternalImageLink, InternalImageLink, Comment }

        // Object types of the form tags in portal_tags.
        public enum objecttypes { Form = 1701, FormParameter = 1707, FormAction = 1708 }

        // clientview.exportdata: format 2 gives the data as XML; with all rows shown the range is unused.
        public enum modeltype { SeparateModel = 2 }
        public enum outputtype { RawFormat = 0 }
        public enum xmlbase { DatabaseBased = 0 }

        public static string encodexml(string str_value)
        {
            if (str_value == null)
            {
                return "";
            }
            return str_value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }

        public static string formatjson(string str_value)
        {
            if (str_value == null)
            {
                return "";
            }
            return str_value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
        }

        /// <summary>
        /// True when the value may be stored: bool_notnull refuses null, bool_notempty refuses an
        /// empty or blank value, bool_checkchars refuses quotes, angle brackets, semicolons and
        /// backslashes, and no value may be longer than int_maxlength.
        /// </summary>
        public static bool ValidateParameter(string str_value, bool bool_notnull, bool bool_notempty, bool bool_checkchars, int int_maxlength)
        {
            if (str_value == null)
            {
                return !bool_notnull && !bool_notempty;
            }
            if (bool_notempty && str_value.Trim() == "")
            {
                return false;
            }
            if (str_value.Length > int_maxlength)
            {
                return false;
            }
            return !(bool_checkchars && str_value.IndexOfAny(str_invalidchars.ToCharArray()) >= 0);
        }

        public static bool IsAlphaNumeric(string str_value)
        {
            return Matchpattern(str_value, "^[A-Za-z0-9]+$");
        }

        public static bool Matchpattern(string str_value, string str_pattern)
        {
            return str_value != null && Regex.IsMatch(str_value, str_pattern);
        }

        public static bool isinvalidfoldername(string str_name)
        {
            return str_name == null || str_name.Trim() == "" || str_name.Trim('.') == "" || str_name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || str_name.IndexOfAny(":*?\"<>|\\/".ToCharArray()) >= 0;
        }

        /// <summary>
        /// A 30 character key: the user's key followed by a unique number made by uniquenumber,
        /// whose prefix comes from the database sequence when a karomidb is given.
        /// </summary>
        public static string getuniquenumber(string str_userkid)
        {
            return getuniquenumber(str_userkid, null);
        }

        public static string getuniquenumber(string str_userkid, karomidb obj_db)
        {
            return str_userkid + new uniquenumber().GetUniqueNumber(30 - str_userkid.Length, obj_db);
        }

        public static string getFileExtension(string str_filename)
        {
            return Path.GetExtension(str_filename).TrimStart('.');
        }

        public static string getfilename(string str_filename)
        {
            return Path.GetFileNameWithoutExtension(str_filename);
        }

        public static long getfilelength(string str_path)
        {
            return new FileInfo(str_path).Length;
        }

        public static byte[] readByteArrayFromFile(string str_path)
        {
            return File.ReadAllBytes(str_path);
        }

        public static string getcontenttypeforfile(string str_filename)
        {
            return MimeMapping.GetMimeMapping(str_filename);
        }

        /// <summary>
        /// The instances of a model as &lt;instance id no&gt; elements. Instances whose id or no
        /// differ from a given name or number are left out; a name or number given is set on the
        /// instances returned, so a form's own model comes back under its form name.
        /// </summary>
        public static string getinstancexml(string str_modelxml, string str_name, string str_instanceno, bool bool_outerxml)
        {
            StringBuilder obj_sb = new StringBuilder();
            XmlDocument obj_doc = new XmlDocument();
            obj_doc.LoadXml(str_modelxml);
            foreach (XmlElement obj_instance in obj_doc.SelectNodes("/model/instance"))
            {
                if ((str_name != "" && obj_instance.HasAttribute("id") && obj_instance.GetAttribute("id") != str_name) || (str_instanceno != "" && obj_instance.HasAttribute("no") && obj_instance.GetAttribute("no") != str_instanceno))
                {
                    continue;
                }
                if (!bool_outerxml)
                {
                    obj_sb.Append(obj_instance.InnerXml);
                    continue;
                }
                if (str_name != "")
                {
                    obj_instance.SetAttribute("id", str_name);
                }
                if (str_instanceno != "")
                {
                    obj_instance.SetAttribute("no", str_instanceno);
                }
                obj_sb.Append(obj_instance.OuterXml);
            }
            return obj_sb.ToString();
        }

        /// <summary>
        /// The data of an event message: the model element of /Event/source, or "" when it has none.
        /// </summary>
        public static string geteventdataxml(string str_eventxml)
        {
            XmlDocument obj_doc = new XmlDocument();
            obj_doc.LoadXml(str_eventxml);
            XmlNode obj_model = obj_doc.SelectSingleNode("/Event/source/model");
            return obj_model == null ? "" : obj_model.OuterXml;
        }

        /// <summary>
        /// The range a date placeholder of a SQL text stands for, from the start of its first day
        /// to the end of its last: {datecurrent}, {dateyesterday}, {datetommorow}, {datelastN},
        /// {datenextN}, {lessthantoday} (up to the end of yesterday) and {greaterthantoday} (from
        /// tomorrow).
        /// </summary>
        public static void getfromtodate(string str_holder, string str_locale, out DateTime dte_from, out DateTime dte_to)
        {
            DateTime dte_today = DateTime.Today;
            int int_days = 0;
            string str_name = str_holder.Trim('{', '}');
            dte_from = dte_today;
            dte_to = dte_today;
            if (str_name == "dateyesterday" || str_name == "lessthantoday")
            {
                dte_from = dte_to = dte_today.AddDays(-1);
            }
            else if (str_name == "datetommorow" || str_name == "greaterthantoday")
            {
                dte_from = dte_to = dte_today.AddDays(1);
            }
            else if (str_name.StartsWith("datelast") && int.TryParse(str_name.Substring(8), out int_days))
            {
                dte_from = dte_today.AddDays(-int_days);
            }
            else if (str_name.StartsWith("datenext") && int.TryParse(str_name.Substring(8), out int_days))
            {
                dte_to = dte_today.AddDays(int_days);
            }
            dte_to = dte_to.AddDays(1).AddSeconds(-1);
        }

        private static string getsetting(string str_name)
        {
            NameValueCollection obj_settings = (NameValueCollection)System.Configuration.ConfigurationManager.GetSection("installedgroup/installedsection");
            return obj_settings == null ? null : obj_settings[str_name];
        }

        private static int getintsetting(string str_name)
        {
            int int_value = 0;
            int.TryParse(getsetting(str_name), out int_value);
            return int_value;
        }

        public static string karomienterprisedirectory()
        {
            return getsetting("installeddirectory") ?? "";
        }

        public static string defaultcompany()
        {
            return getsetting("defaultcompany") ?? "";
        }

        public static int mode()
        {
            return getintsetting("mode");
        }

        public static int debugmode()
        {
            return getintsetting("debugmode");
        }

        public static int dbdebugmode()
        {
            return getintsetting("dbdebugmode");
        }

        public static int devserver()
        {
            return getintsetting("devserver");
        }

        /// <summary>
        /// The session key (kid) of the current request: the query string's, else the session's.
        /// </summary>
        public static string getsessionid()
        {
            HttpContext obj_context = HttpContext.Current;
            if (obj_context == null)
            {
                return "";
            }
            string str_sessionid = obj_context.Request.QueryString["kid"];
            if (string.IsNullOrEmpty(str_sessionid) && obj_context.Session != null)
            {
                str_sessionid = Convert.ToString(obj_context.Session["kid"]);
            }
            return str_sessionid ?? "";
        }
    }
}
