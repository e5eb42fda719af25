/*
 * Represents one portal user and the operations around it. It loads a user by kid, login name,
 * mail id or user type into a one-row DataSet and reads profile fields from that row by column
 * position. It also creates, edits, locks, activates and deactivates users, and changes their
 * passwords, by sending SQL text through the karomidb object held in obj_db. The db property must
 * be set before any database method runs, and methods that act on "this" user take user_kid from
 * the row a load method left in obj_dataset. Most methods return an int code, where 0 means
 * success and -1 means nothing succeeded or an exception was caught and logged.
 */
using System;
using System.Data;
using System.Collections;
using System.Xml;

namespace Fendetec.Security
{
	/// <summary>
	/// Summary description for user
	/// </summary>
	public class user:IDisposable
	{

        /// <db>
        /// contains database functions
        /// </db>
		public Fendetec.Util.karomidb obj_db;

		/// <summary>
		/// Holds the loaded user rows, filled by the load methods through GetDataSet or by datarow.
		/// Every field accessor reads row 0 of table 0 by column index, in the order of
		/// selectedcolumns. It is null until a load runs, which is why ifexists tests it before
		/// anything else.
		/// </summary>
		private DataSet obj_dataset;

        /// <summary>
        /// Role rows for the loaded user, filled by loadroledata after a load returns code 0 and
        /// finds a row. getroleid reads only its first row.
        /// </summary>
        private DataSet obj_roledataset;
        

		/// <summary>
		/// Language resources built by loadlanguage. Dispose releases them only when initialisation
		/// is true.
		/// </summary>
		private Fendetec.Util.language obj_language;

        /// <summary>
        /// Set by checkpasswordexpiry right after it calls loadlanguage, and tells Dispose that
        /// obj_language must be disposed.
        /// </summary>
        private bool initialisation;

        /// <summary>
        /// Guards Dispose(bool) so the cleanup runs once. It is set only on the managed path, when
        /// disposedStatus is true.
        /// </summary>
        private bool IsDisposed;

        /// <summary>
        /// Cache for getusergroups. It holds the quoted, comma-separated group list once built. An
        /// empty string means either not yet built or no groups found, so in both cases the query
        /// runs again on the next call.
        /// </summary>
        private string str_usergroups="";

        /// <summary>
        /// Filled only by gettimezone, when the user's portal_geo row has a non-empty geo_id. It
        /// stays empty otherwise.
        /// </summary>
        private string str_geo_display = "";

        /// <summary>
        /// The geo_time text of the user's geo row, set in the same gettimezone branch as
        /// str_geo_display, so it is empty until that branch has run.
        /// </summary>
        private string str_geo_time = "";

		/// <summary>
		/// Constructor method to initialize the variables
		/// </summary>
        public user()
        {
            
        }

        /// <db>
        /// contains database functions
        /// </db>
        public Fendetec.Util.karomidb db
        {
            set
            {
                obj_db = value;
            }
            get
            {
                return obj_db;
            }
        }

        /// <summary>
        /// This is method for loading language for this user
        /// </summary>
        /// <param name="str_culture">Curture info</param>
        public void loadlanguage(string str_culture)
        {
            // Builds the language object from installdir plus user\language\ for the given
            // culture. It needs db set, because the path comes from obj_db.serverconfig.
            // checkpasswordexpiry calls it with userculture.
            obj_language=new Fendetec.Util.language("user_lang",obj_db.serverconfig.installdir+"\\user\\language\\",str_culture);
        }
       

		internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
		{
            // Clone copies only the schema of the parent DataSet, so table 0 starts empty.
            // ImportRow then adds a copy of the one row, and this instance holds a single-row
            // table that does not share rows with the parent. The accessors read by position, so
            // they return whatever the parent has at each index.
            obj_dataset = obj_parentdataset.Clone();

            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// This method is to check if the object is containing anyrow/not. It will
        /// return true if it is containing some data,otherwise it will return false
        /// </summary>
        public bool ifexists
        {
            get
            {
                // True only when a row is loaded. The null test comes first because no load may
                // have run yet, and an empty result, such as a kid that matched nothing, also
                // counts as absent.
                if(obj_dataset!=null && obj_dataset.Tables[0].Rows.Count>0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// This method used to get/set UserId for the User.
        /// </summary>
        public string user_fendetec_id
        {
            get
            {
                // Column 0, user_id_fendetec in the selectedcolumns order. Returns null when no
                // row is loaded, like most of the string accessors below.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                else
                    return null;
            }
        }
       

        /// <summary>
        /// This method used to get the NetworkLoginName
        /// </summary>
        public string user_nt_id
        {
            get
            {
                // Column 1, user_id_nt. The fullname and nt_profile properties read this same
                // column.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                else
                    return null;
            }
        }

		/// <summary>
		/// This method used to get/set FirstName of the User.(firstname)
		/// </summary>
        public string firstname
        {
            get
            {
                // Column 2, user_firstname. adduser inserts this column as an empty string, and
                // update never writes it.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                else
                    return null;
            }
        }
		
		/// <summary>
		/// This method used to get/set Lastname of the User.(lastname)
		/// </summary>
        public string lastname
        {
            get
            {
                // Column 3, user_lastname. adduser and update store the full name given to add and
                // edit in this column.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method used to get the activation status of the User.(isactivated)
        /// </summary>
        public int isactivated
        {
            get
            {
                // Defaults to 0 when no row is loaded. Convert.ToInt32 throws on empty or
                // non-numeric text, unlike the TryParse used by pagesize and sex. activateuser
                // writes 1 here and deactivateuser writes 2.
                int int_temp=0;
                if (ifexists)
                    int_temp = Convert.ToInt32(obj_dataset.Tables[0].Rows[0][4].ToString());

                return int_temp;
            }
        }

        /// <summary>
        /// This method used to get/set Kid of the User.(user_kid)
        /// </summary>
        public string user_kid
        {
            get
            {
                // Column 5, user_kid. This is the key that the update, lock, group and event
                // methods place in their where clauses and event XML.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method used to check whether the user is Administrator/Not.
        /// </summary>
        public bool isadmin
        {
            get
            {
                // Returns false when no row is loaded, before kusertype is read, because kusertype
                // would otherwise be -1. With a row loaded it is true only for user type 1.
                if (!ifexists)
                    return false;

                if (kusertype == 1)
                    return true;
                else
                    return false;               
            }
        }

        /// <summary>
        /// This method used to check whether the user is Anonymous/Not.
        /// </summary>
        public bool isanonymous
        {
            get
            {
                // True only for user type 2, which is the type loadanonymous loads. A user loaded
                // that way therefore reports true here.
                if (!ifexists)
                    return false;

                if (kusertype == 2)
                    return true;
                else
                    return false;               
            }
        }      

       
        /// <summary>
        /// This method used to get fullname of the User .(user_id_nt)
        /// </summary>
        public string fullname
        {
            get
            {
                // Reads column 1, user_id_nt, so it returns the same value as user_nt_id and not
                // the last name in column 3.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method used to get NTprofile of the User .(user_id_nt)
        /// </summary>
        public string nt_profile
        {
            get
            {
                // Also reads column 1, user_id_nt.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method used to get Fendetec profile of the User .(user_id_fendetec)
        /// </summary>
        public string fendetec_profile
        {
            get
            {
                // Reads column 0, the same value as user_fendetec_id.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method used to get/set UserType of the User.(kUserType)
        /// </summary>
        public int kusertype
        {
            get
            {
                // Column 6, kusertype, parsed with Convert.ToInt32, so empty text throws. Returns
                // -1 when nothing is loaded, which makes both isadmin and isanonymous false.
                if (ifexists)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][6].ToString());
                else
                    return -1;
            }
        }

        /// <summary>
        /// This method used to get/set MailId of the User.(UserMailId)
        /// </summary>
        public string mailid
        {
            get
            {
                // Column 7, user_mailid. sendmail reads this from the admin user and uses it as
                // the sender address.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method used to get stylesheetname of the User.(CurrentStyleSheet.xml)
        /// </summary>
        public string stylesheet
        {
            get
            {
                string str_stylesheetname;

                // Joins the user's style assignments to the stylesheet table, keeping rows for
                // this user_kid or rows marked default. It orders by stylesheet_isdefault
                // ascending, so rows with 0 come before default rows with 1. GetSingleValue then
                // takes the first value: the user's own sheet when one exists, otherwise a default
                // one. The query runs on every read.
                string str_sql = "select stylesheet_filename,stylesheet_isdefault from "+obj_db.datadb+"portal_userstyle portal_userstyle "+obj_db.nolock+" inner join "+obj_db.defaultdb+"portal_stylesheet portal_stylesheet "+obj_db.nolock+" on portal_userstyle.stylesheet_id=portal_stylesheet.stylesheet_id and (user_kid='" + this.user_kid + "' or stylesheet_isdefault=1) order by stylesheet_isdefault";

                obj_db.GetSingleValue(str_sql, 0, out str_stylesheetname);

                return str_stylesheetname;
            }
        }

        /// <summary>
        /// This method used to get LCID of the User.
        /// </summary>
        public int localeid
        {
            get
            {
                // Column 8, portal_languages.locale_id. Unlike most accessors it does not test
                // ifexists, so it needs a loaded row. An empty value falls back to 1033, and text
                // that does not parse leaves int_localeid at 0.
                string str_localeid = obj_dataset.Tables[0].Rows[0][8].ToString();

                if (str_localeid == null || str_localeid == "")
                    str_localeid = "1033";

                int int_localeid;

                int.TryParse(str_localeid, out int_localeid);

                return int_localeid;
            }
        }

        /// <summary>
        /// This method used to get/set UserCulture of the User.(UserCulture)
        /// </summary>
        public string userculture
        {
            get
            {
                if (ifexists)
                {
                    // Column 10, portal_languages.user_culture. The load join picks this row from
                    // the user's language_id, or from the server locale when language_id is empty.
                    // An empty culture falls back to en-US.
                    string cultureinfo = obj_dataset.Tables[0].Rows[0][10].ToString();

                    if (cultureinfo == null || cultureinfo == "")
                        cultureinfo = "en-US";

                    return cultureinfo.ToString();
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// This method used to get/set locale for calendar
        /// </summary>
        public string calendarlocale
        {
            get
            {
                string str_calendarlocale = "";

                // Because userculture already defaults to en-US, only a missing row reaches the en
                // fallback. Otherwise the first two characters are kept, so fr-FR becomes fr and
                // en-US becomes en.
                string str_userculture = userculture;

                if (str_userculture == "" || str_userculture == null)
                    str_calendarlocale = "en";
                else
                    str_calendarlocale = str_userculture.Substring(0, 2);

                return str_calendarlocale;
            }
        }

        /// <summary>
        /// This method used to get/set pagesize of the User.(pagesize)
        /// </summary>
        public int pagesize
        {
            get
            {
                // Starts at 20, and column 11 (pagecount) replaces it only when the text parses.
                // TryParse writes 0 on failure, so the explicit reset back to 20 is needed.
                // Without it, an empty pagecount would give a page size of 0.
                int int_pagesize = 20;
                if (ifexists)
                {
                    if (int.TryParse(obj_dataset.Tables[0].Rows[0][11].ToString(), out int_pagesize) == false)
                        int_pagesize = 20;
                }

                return int_pagesize;

            }
        }

        /// <summary>
        /// This method is to create an anonymous user
        /// </summary>
        public int loadanonymous()
        {
            // Loads all users of kusertype 2 in the current tenant; the accessors then read the
            // first returned row.
            return loadbytype(2);
        }

        /// <summary>
        /// This method is to create an administrator user
        /// </summary>
        public int loadadmin()
        {
            // Loads users of kusertype 5. loadadminuser falls back to type 1 when this returns no
            // row, while isadmin itself tests type 1.
            return loadbytype(5);
        }

       /// <summary>
        /// This method is to get the password of the user
        /// </summary>
        public string password
        {
            get
            {
                // Column 12, user_password, holding the encrypted text written by adduser or
                // updatepassword. There is no ifexists check, so a row must be loaded.
                return obj_dataset.Tables[0].Rows[0][12].ToString();
            }           
        }

        /// <summary>
        /// This method is to get the  employee id of the user
        /// </summary>
        public string employeeid
        {
            get
            {
                // Column 13, employeeid, written by adduser and update.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][13].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method is to get the  date of birth of the user
        /// </summary>
        public string dob
        {
            get
            {
                // Column 14, dob, returned as the DataRow's text. Its format therefore follows the
                // column type and the current culture.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][14].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method is to get the date of joining of the user
        /// </summary>
        public string doj
        {
            get
            {
                // Column 15, doj, converted the same way as dob.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][15].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method is to get the gender of the user
        /// </summary>
        public int sex
        {
            get
            {
                // Column 16, sex. It defaults to 0 and stays 0 when the text does not parse.
                // profile_details maps 2 to f and every other value to m.
                int int_sex = 0;
                if (ifexists)
                {
                    if (int.TryParse(obj_dataset.Tables[0].Rows[0][16].ToString(), out int_sex) == false)
                        int_sex = 0;
                }

                return int_sex;
            }
        }

        /// <summary>
        /// This method is to get the language name of the user
        /// </summary>
        public string languageid
        {
            get
            {
                // Column 17, portal_user.language_id. This is the stored id, not the language name
                // held in column 9.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][17].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method is to get the mobileno of the user
        /// </summary>
        public string mobileno
        {
            get
            {
                // Column 18, mobileno, written by updatemobileno and update.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][18].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method is to get the currency id of the user
        /// </summary>
        public string currencyid
        {
            get
            {
                // Column 19, portal_user.currency_id, written by updatecurrency.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][19].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method is to get the host country of the user
        /// </summary>
        public string hostcountry
        {
            get
            {
                // Column 20, portal_user.host_country.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][20].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method is to get security question of the user
        /// </summary>
        public string securityquestion
        {
            get
            {
                // Column 21, the security question written by setsecurityquestion.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][21].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method is to get security answer of the user
        /// </summary>
        public string securityanswer
        {
            get
            {
                // Column 22, the security answer written together with the question.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][22].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method is to get userlocked value of the user
        /// </summary>
        public int userlocked
        {
            get
            {
                // Column 23, user_locked. lockuser writes 3 and unlockuser writes 0, and an
                // unparsable value reads as 0.
                int int_userlocked = 0;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][23].ToString(), out int_userlocked);
                }                

                return int_userlocked;
            }
        }

        /// <summary>
        /// This method is to get timezone value of the user
        /// </summary>
        public string timezone
        {
            get
            {
                // Column 24, portal_user.geo. This is the geo index that gettimezone looks up in
                // portal_geo and that setgeo writes.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][24].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method is to get tenant id of the user
        /// </summary>
        public string tenantid
        {
            get
            {
                // Column 25, portal_user.tenant_id.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][25].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// This method is to get geo_display value
        /// </summary>
        public string geo_display
        {
            get
            {
                // Empty until gettimezone has run for this instance and taken its geo_id path.
                return str_geo_display;
            }
        }

        /// <summary>
        /// This method is to get geo_time value
        /// </summary>
        public string geo_time
        {
            get
            {
                // Empty until gettimezone has taken its geo_id path, exactly like geo_display.
                return str_geo_time;
            }
        }

        public string selectedcolumns
        {
            get
            {
                // Column list shared by every load query. Its order defines the index each
                // accessor reads, so adding or moving a column shifts all of them. The locale_id,
                // language_name and user_culture columns come from the portal_languages join in
                // those queries.
                return "user_id_fendetec,user_id_nt,user_firstname,user_lastname,user_isactivated,user_kid,kusertype,user_mailid,portal_languages.locale_id,portal_languages.language_name,portal_languages.user_culture,pagecount,user_password,employeeid,dob,doj,sex,portal_user.language_id,mobileno,portal_user.currency_id,portal_user.host_country,portal_user.security_question,portal_user.security_answer,portal_user.user_locked,portal_user.geo,portal_user.tenant_id";
            }
        }

        /// <summary>
        /// Asks usermodules.userdata to build the role query text for the kid, disposes that
        /// helper, then runs the query into obj_roledataset. Errors are logged and leave the -1
        /// default. The load methods call this without checking its result.
        /// </summary>
        private int loadroledata(string str_userkid)
        {
            string str_sql = ""; 
            int int_rowsaffected=-1;
            try
            {
                usermodules obj_usermodules = new usermodules();
                obj_usermodules.db = obj_db;
                obj_usermodules.userdata(str_userkid, out str_sql);
                obj_usermodules.Dispose();

                int_rowsaffected = obj_db.GetDataSet(str_sql, out obj_roledataset);

                if (int_rowsaffected != 0)
                    return int_rowsaffected;                
            }
            catch (Exception e)
            {               
                Fendetec.Util.errorlogger.logerror(e);
            }

            return int_rowsaffected;
        }

        private int loadbytype(int int_type)
        {
            string str_sql;
            int int_rowsaffected = -1;
            try
            {
                // Uses the same query shape as loaduser, loaduserbyname and loadbymailid, filtered
                // here by kusertype and the current tenant. The language join picks the
                // portal_languages row matching the user's language_id, or the server's localeid
                // when language_id is null or empty. The inner join on portal_geo drops users
                // whose geo has no matching geo_index.
                str_sql = "select " + selectedcolumns + " from " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + "  inner join " + obj_db.defaultdb + "portal_languages portal_languages " + obj_db.nolock + " on  portal_user.kusertype=" + int_type + " and portal_user.tenant_id='" + obj_db.tenantid + "' and ((portal_user.language_id is not null and portal_user.language_id<>'' and portal_user.language_id=portal_languages.locale_id) or ((portal_user.language_id is null or portal_user.language_id='') and portal_languages.locale_id='" + obj_db.serverconfig.localeid + "')) inner join " + obj_db.defaultdb + "portal_geo portal_geo " + obj_db.nolock + " on portal_geo.geo_index=portal_user.geo";

                int_rowsaffected = obj_db.GetDataSet(str_sql, out obj_dataset);

                // A non-zero code from GetDataSet is returned at once, and role data is not
                // loaded. On 0, role rows are fetched only if a user row came back, and
                // loadroledata's own code is not passed on.
                if (int_rowsaffected != 0)
                    return int_rowsaffected;

                if (ifexists)
                    loadroledata(this.user_kid);
            }
            catch (Exception e)
            {               
                Fendetec.Util.errorlogger.logerror(e);
            }

            return int_rowsaffected;
        }

        /// <summary>
        /// This method is to load Portal.user object by kid
        /// </summary>
        /// <param name="user_id">Kid of the User</param>
        public int loaduser(string user_id)
        {
            string str_sql;
            int int_rowsaffected = -1;
            try
            {
                // The kid goes through escapesql, which doubles quotes and turns null into an
                // empty string. The joins match loadbytype, so a user without a matching language
                // or geo row is not found.
                str_sql = "select " + selectedcolumns + " from " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + "  inner join " + obj_db.defaultdb + "portal_languages portal_languages " + obj_db.nolock + " on  portal_user.user_kid='" + escapesql(user_id) + "' and portal_user.tenant_id='" + obj_db.tenantid + "' and ((portal_user.language_id is not null and portal_user.language_id<>'' and portal_user.language_id=portal_languages.locale_id) or ((portal_user.language_id is null or portal_user.language_id='') and portal_languages.locale_id='" + obj_db.serverconfig.localeid + "')) inner join " + obj_db.defaultdb + "portal_geo portal_geo " + obj_db.nolock + " on portal_geo.geo_index=portal_user.geo";

                int_rowsaffected = obj_db.GetDataSet(str_sql, out obj_dataset);

                if (int_rowsaffected != 0)
                    return int_rowsaffected;

                if (ifexists)
                    loadroledata(this.user_kid);
            }
            catch (Exception e)
            {               
                Fendetec.Util.errorlogger.logerror(e);
            }

            return int_rowsaffected;
        }

        public int loaduserbyname(string user_name)
        {
            string str_sql = "";
            string str_userparam = "";
            int int_rowsaffected = -1;
            try
            {
                // The authentication type is upper-cased here before the comparison, and it
                // decides which login column is matched. DATABASE matches user_id_fendetec; any
                // other type matches user_id_nt, the domain\login form that add stores. The name
                // is placed in an N'' literal with its quotes doubled.
                if (obj_db.serverconfig.getauthenticationtype.ToUpper() == "DATABASE")
                    str_userparam = " portal_user.user_id_fendetec = N'" + user_name.Replace("'", "''") + "' ";
                else
                    str_userparam = " portal_user.user_id_nt = N'" + user_name.Replace("'", "''") + "' ";

                str_sql = "select " + selectedcolumns + " from " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + "  inner join " + obj_db.defaultdb + "portal_languages portal_languages " + obj_db.nolock + " on " + str_userparam + " and portal_user.tenant_id='" + obj_db.tenantid + "' and ((portal_user.language_id is not null and portal_user.language_id<>'' and portal_user.language_id=portal_languages.locale_id) or ((portal_user.language_id is null or portal_user.language_id='') and portal_languages.locale_id='" + obj_db.serverconfig.localeid + "')) inner join " + obj_db.defaultdb + "portal_geo portal_geo " + obj_db.nolock + " on portal_geo.geo_index=portal_user.geo";

                int_rowsaffected = obj_db.GetDataSet(str_sql, out obj_dataset);

                if (int_rowsaffected != 0)
                    return int_rowsaffected;

                if (ifexists)
                    loadroledata(this.user_kid);
            }
            catch (Exception e)
            {                
                Fendetec.Util.errorlogger.logerror(e);
            }

            return int_rowsaffected;
        }

        public int loadbymailid(string str_mailid)
        {
            string str_sql;
            int int_rowsaffected = -1;
            try
            {
                // Matches on user_mailid within the current tenant. If several users share the
                // address, all are loaded and the accessors read the first.
                str_sql = "select " + this.selectedcolumns + " from " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + "  inner join " + obj_db.defaultdb + "portal_languages portal_languages " + obj_db.nolock + " on  portal_user.user_mailid='" + str_mailid.Replace("'", "''") + "' and portal_user.tenant_id='" + obj_db.tenantid + "' and ((portal_user.language_id is not null and portal_user.language_id<>'' and portal_user.language_id=portal_languages.locale_id) or ((portal_user.language_id is null or portal_user.language_id='') and portal_languages.locale_id='" + obj_db.serverconfig.localeid + "')) inner join " + obj_db.defaultdb + "portal_geo portal_geo " + obj_db.nolock + " on portal_geo.geo_index=portal_user.geo";

                int_rowsaffected = obj_db.GetDataSet(str_sql, out obj_dataset);

                if (int_rowsaffected != 0)
                    return int_rowsaffected;

                if (ifexists)
                    loadroledata(this.user_kid);
            }
            catch (Exception e)
            {               
                Fendetec.Util.errorlogger.logerror(e);
            }

            return int_rowsaffected;
        }       


        /// <summary>
        /// This method is to get the creator of the object
        /// </summary>
        /// <param name="str_userkid">Kid of the User</param>
        /// <returns>Returns kid of the user</returns>
        public string getdefaultcreator(string str_userkid)
        {
            // Returns 001 unless the given kid loads to an existing user with isactivated 1, in
            // which case that user's kid is returned. The lookup uses a separate user instance
            // sharing obj_db, so this instance's row is not touched.
            string str_creatorkid = "001";
            try
            {
                user obj_user = new user();
                obj_user.db=obj_db;
                obj_user.loaduser(str_userkid);
                if (obj_user.ifexists && obj_user.isactivated == 1)
                    str_creatorkid = obj_user.user_kid;
                obj_user.Dispose();
                obj_user = null;
            }
            catch (Exception e)
            {               
                Fendetec.Util.errorlogger.logerror(e);
            }

            return str_creatorkid;
        }

        /// <summary>
        /// This method is to get user local time
        /// </summary>
        public TimeSpan gettimezone()
        {
            // Returns the user's UTC offset minus the server's offset, which is what must be added
            // to server time to reach the user's time. On the geo_id path it also fills
            // str_geo_display and str_geo_time. Every other outcome returns a zero TimeSpan: no
            // loaded row, no geo row, an empty geo_id or an exception.
            string str_geoindex = "";
            string str_sql = "";
            string str_code = "";
            string str_time = "";
            string str_timex = "";
            string str_timey = "";
            int int_x = 0;
            int int_y = 0;
            DataSet obj_ds = null;
            DataColumnCollection obj_collection=null;
            TimeSpan obj_timespan = new TimeSpan();
            TimeSpan obj_servertimespan;

            

            try
            {
                
                if (this.ifexists)
                {
                    // The geo index stored on the user (column 24) selects the portal_geo row.
                    str_geoindex = this.timezone;

                    str_sql = "select * from " + obj_db.defaultdb + "portal_geo portal_geo " + obj_db.nolock + " where geo_index='" + str_geoindex + "'";

                    obj_db.GetDataSet(str_sql, out obj_ds);

                    if (obj_ds != null && obj_ds.Tables[0].Rows.Count > 0)
                    {
                        obj_collection = obj_ds.Tables[0].Columns;

                        // When the result has a geo_id column, its value is used as a system time
                        // zone id. geo_time is parsed only when that column is missing entirely. A
                        // geo_id column that exists but is empty returns the zero span without
                        // trying geo_time.
                        if (obj_collection.Contains("geo_id"))
                        {
                            str_code = obj_ds.Tables[0].Rows[0]["geo_id"].ToString();

                            if (str_code != "" && str_code != null)
                            {
                                // Both offsets are taken for the current instant, so daylight
                                // saving on either side is reflected. An id that
                                // FindSystemTimeZoneById does not know throws, and the catch
                                // returns a zero span.
                                obj_timespan = System.TimeZoneInfo.FindSystemTimeZoneById(str_code).GetUtcOffset(DateTime.Now);

                                obj_servertimespan = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);

                                // Hours and minutes are subtracted separately, and the TimeSpan
                                // constructor normalises them. For example, a user at +5:00
                                // against a server at +1:30 gives new TimeSpan(4, -30, 0), which
                                // is 3:30.
                                obj_timespan = new TimeSpan(obj_timespan.Hours - obj_servertimespan.Hours, obj_timespan.Minutes - obj_servertimespan.Minutes, 0);
                                
                                str_geo_display = obj_ds.Tables[0].Rows[0]["geo_display"].ToString();

                                str_geo_time = obj_ds.Tables[0].Rows[0]["geo_time"].ToString();

                                return obj_timespan;
                            }
                        }
                        else
                        {
                            str_time = obj_ds.Tables[0].Rows[0]["geo_time"].ToString();

                            if (str_time != "" && str_time != null)
                            {
                                // geo_time is split at the dot into hours and minutes. For
                                // example, 5.30 gives 5 and 30, and against a server at +1:00 the
                                // result is 4:30. Text without a dot has no second element, so the
                                // index throws and the catch returns a zero span.
                                string[] arrtemp = str_time.Split('.');

                                str_timex = arrtemp[0].ToString();
                                str_timey = arrtemp[1].ToString();

                                int.TryParse(str_timex, out int_x);
                                int.TryParse(str_timey, out int_y);

                                obj_servertimespan = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);

                                obj_timespan = new TimeSpan(int_x - obj_servertimespan.Hours, int_y-obj_servertimespan.Minutes, 0);

                                return obj_timespan;
                            }
                        }
                    }
                }
                return obj_timespan;
            }
            catch (Exception e)
            {                
                Fendetec.Util.errorlogger.logerror(e);
                return obj_timespan;
            }
            finally
            {
                // The finally block clears and disposes the geo DataSet on every path, including
                // the early returns inside the try.
                if (obj_ds != null)
                {
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }

                obj_ds = null;

                if (obj_collection != null)
                    obj_collection.Clear();

                obj_collection = null;
            }
        }
     

        /// <summary>
        /// This method is to get users
        /// </summary>
        /// <param name="str_username">Name of the User</param>
        /// <param name="str_locationid">Location Id</param>
        /// <param name="str_departmentid">Department Id</param>
        /// <param name="str_roleid">Role Id</param>
        /// <param name="str_groupid">Group ID to be included</param>
        /// <param name="str_index">Index</param>
        /// <param name="int_activated">Activation</param>
        /// <param name="str_xml">XML containing parameter details</param>
        /// <param name="obj_listitems">List of parameters to set</param>
        /// <param name="obj_dataset">Returns values assigned with particular users</param>
        public int getglobalusers(string str_username, string str_locationid, string str_departmentid, string str_roleid, string str_groupid, string str_index, int int_activated, string str_xml, ICollection obj_listitems, out DataSet obj_dataset)
        {
            // The out DataSet is set to null first. The filters are compared only with "", so null
            // for any string filter reaches Replace, throws, and ends in the catch with -1.
            obj_dataset = null;

            string str_sql = "";
            string str_finalsql = "";
            string str_tststp = "";
            string str_locationfiltersql = "";
            string str_departmentfiltersql = "";
            string str_rolefiltersql = "";
            string str_groupfiltersql = "";
            string str_actvfiltersql = "";

            int int_rowaffected = -1;
            try
            {
                // Only 1 and 2 add an activation filter; any other value lists users regardless of
                // activation.
                if (int_activated == 1)
                    str_actvfiltersql = " user_isactivated=" + (int)1;
                else if (int_activated == 2)
                    str_actvfiltersql = " user_isactivated=" + (int)2;

                if (str_actvfiltersql != "")
                    str_finalsql = str_actvfiltersql;

                // Adds a last-name prefix filter. When both str_username and str_index are
                // non-empty, str_index wins because it is assigned second. For example, activation
                // 1 with index Sm gives " user_isactivated=1 and  user_lastname like N'Sm%'".
                if (str_username != "")
                    str_tststp = " user_lastname like N'" + str_username.Replace("'", "''") + "%'";

                if (str_index != "")
                    str_tststp = " user_lastname like N'" + str_index.Replace("'", "''") + "%'";

                if (str_tststp != "")
                {
                    if (str_finalsql != "")
                        str_finalsql = str_finalsql + " and " + str_tststp;
                    else
                        str_finalsql = str_tststp;
                }

                // Each id filter becomes a user_kid IN subquery on its link table in the data
                // database. Every filter is ANDed onto str_finalsql, so a user must match all the
                // filters supplied.
                if (str_locationid != "")
                {
                    str_locationfiltersql = " portal_user.user_kid in(select user_kid from " + obj_db.datadb + "portal_userlocation " + obj_db.nolock + " where location_id='" + str_locationid.Replace("'","''") + "')";

                    if (str_locationfiltersql != "")
                    {
                        if (str_finalsql != "")
                            str_finalsql = str_finalsql + " and " + str_locationfiltersql;
                        else
                            str_finalsql = str_locationfiltersql;
                    }
                }

                if (str_departmentid != "")
                {
                    str_departmentfiltersql = " portal_user.user_kid in(select user_kid from " + obj_db.datadb + "portal_userdepartment " + obj_db.nolock + " where department_id='" + str_departmentid.Replace("'", "''") + "')";

                    if (str_departmentfiltersql != "")
                    {
                        if (str_finalsql != "")
                            str_finalsql = str_finalsql + " and " + str_departmentfiltersql;
                        else
                            str_finalsql = str_departmentfiltersql;
                    }
                }

                // The foreach casts every item of obj_listitems to usermodules, so the collection
                // must hold only usermodules objects. For each item, the root element's attribute
                // named by parametername supplies a value. A non-empty value adds a subquery on
                // that module's usertable and columnprimary.
                if (str_xml != "")
                {
                    XmlDocument obj_xmldom = new XmlDocument();
                    obj_xmldom.LoadXml(str_xml);

                    if (obj_xmldom.HasChildNodes)
                    {
                        foreach (usermodules obj_moduleitem in obj_listitems)
                        {
                            string str_guid = "";
                            Fendetec.Util.xmlutil.getattribute(null, obj_xmldom.DocumentElement, obj_moduleitem.parametername, out str_guid);

                            if (str_guid != "" && str_guid != null)
                            {
                                string str_tststpx = " portal_user.user_kid in(select user_kid from " + obj_db.datadb + obj_moduleitem.usertable + " " + obj_db.nolock + " where " + obj_moduleitem.columnprimary + "='" + str_guid.Replace("'", "''") + "')";

                                if (str_tststpx != "")
                                {
                                    if (str_finalsql != "")
                                        str_finalsql = str_finalsql + " and " + str_tststpx;
                                    else
                                        str_finalsql = str_tststpx;
                                }
                            }
                        }
                    }

                    obj_xmldom = null;
                }

                if (str_roleid != "")
                {
                    str_rolefiltersql = " portal_user.user_kid in(select user_kid from " + obj_db.datadb + "portal_roleuser " + obj_db.nolock + " where role_id='" + str_roleid.Replace("'", "''") + "')";

                    if (str_rolefiltersql != "")
                    {
                        if (str_finalsql != "")
                            str_finalsql = str_finalsql + " and " + str_rolefiltersql;
                        else
                            str_finalsql = str_rolefiltersql;
                    }
                }

                if (str_groupid != "")
                {
                    str_groupfiltersql = " portal_user.user_kid in(select user_kid from " + obj_db.datadb + "portal_admin_ab_user " + obj_db.nolock + " where group_id='" + str_groupid.Replace("'", "''") + "')";

                    if (str_groupfiltersql != "")
                    {
                        if (str_finalsql != "")
                            str_finalsql = str_finalsql + " and " + str_groupfiltersql;
                        else
                            str_finalsql = str_groupfiltersql;
                    }
                }

                // The tenant filter is always present, so the other conditions are appended after
                // it with and.
                string str_filter = " where tenant_id='" + obj_db.tenantid + "' ";

                if (str_finalsql != "")
                    str_filter = str_filter + " and " + str_finalsql;

                // alphabets holds the first letter of the last name. user_mailid is returned under
                // the user_id_fendetec alias, whereas getusers returns the real login column. Rows
                // are sorted by the upper-cased last name.
                str_sql = "select substring(user_lastname,1,1) alphabets,user_mailid as user_id_fendetec,user_lastname,user_isactivated,portal_user.user_kid,user_id_nt from " + obj_db.sessiondb + "portal_user portal_user" + obj_db.nolock + str_filter;

                str_sql = str_sql + " order by upper(portal_user.user_lastname)";

                int_rowaffected = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {               
                // The error is logged with the SQL text built so far, and -1 is returned.
                obj_db.logerror(e, "Fendetec.Security.users.getusers", str_sql);
            }

            return int_rowaffected;
        }
        /// <summary>
        /// This method is to get users
        /// </summary>
        /// <param name="str_username">Name of the User</param>
        /// <param name="str_locationid">Location Id</param>
        /// <param name="str_departmentid">Department Id</param>
        /// <param name="str_roleid">Role Id</param>
        /// <param name="str_index">Index</param>
        /// <param name="str_activated">Activation</param>
        /// <param name="obj_dataset">Returns values assigned with particular users</param>
        public int getusers(string str_username, string str_locationid, string str_departmentid, string str_roleid,string str_index, string str_activated, out DataSet obj_dataset)
        {
            // Builds the same filters as getglobalusers without the group and XML filters. Here
            // the activation filter is compared as the text 1 or 2.
            obj_dataset = null;

            string str_sql = "";
            string str_finalsql = "";
            string str_tststp = "";
            string str_locationfiltersql = "";
            string str_departmentfiltersql = "";
            string str_rolefiltersql = "";
            string str_actvfiltersql = "";
            
            int int_rowaffected = -1;
            try
            {
                if (str_activated == "1")
                    str_actvfiltersql = " user_isactivated=" + (int)1;
                else if (str_activated == "2")
                    str_actvfiltersql = " user_isactivated=" + (int)2;

                if (str_actvfiltersql != "")
                    str_finalsql = str_actvfiltersql;

                if (str_username != "")
                    str_tststp = " user_lastname like N'" + str_username.Replace("'", "''") + "%'";

                if (str_index != "")
                    str_tststp = " user_lastname like N'" + str_index.Replace("'", "''") + "%'";

                if (str_tststp != "")
                {
                    if (str_finalsql != "")
                        str_finalsql = str_finalsql + " and " + str_tststp;
                    else
                        str_finalsql = str_tststp;
                }

                if (str_locationid != "")
                {
                    str_locationfiltersql = " portal_user.user_kid in(select user_kid from " + obj_db.datadb + "portal_userlocation " + obj_db.nolock + " where location_id='" + str_locationid.Replace("'", "''") + "')";

                    if (str_locationfiltersql != "")
                    {
                        if (str_finalsql != "")
                            str_finalsql = str_finalsql + " and " + str_locationfiltersql;
                        else
                            str_finalsql = str_locationfiltersql;
                    }
                }

                if (str_departmentid != "")
                {
                    str_departmentfiltersql = " portal_user.user_kid in(select user_kid from " + obj_db.datadb + "portal_userdepartment " + obj_db.nolock + " where department_id='" + str_departmentid.Replace("'", "''") + "')";

                    if (str_departmentfiltersql != "")
                    {
                        if (str_finalsql != "")
                            str_finalsql = str_finalsql + " and " + str_departmentfiltersql;
                        else
                            str_finalsql = str_departmentfiltersql;
                    }
                }

                if (str_roleid != "")
                {
                    str_rolefiltersql = " portal_user.user_kid in(select user_kid from " + obj_db.datadb + "portal_roleuser " + obj_db.nolock + " where role_id='" + str_roleid.Replace("'", "''") + "')";

                    if (str_rolefiltersql != "")
                    {
                        if (str_finalsql != "")
                            str_finalsql = str_finalsql + " and " + str_rolefiltersql;
                        else
                            str_finalsql = str_rolefiltersql;
                    }
                }

                string str_filter = " where tenant_id='" + obj_db.tenantid + "' ";

                if (str_finalsql != "")
                {
                    str_filter = str_filter + " and " + str_finalsql;
                }

                // Returns the real user_id_fendetec column and no user_id_nt, so the two list
                // methods give callers different columns.
                str_sql = "select substring(user_lastname,1,1) alphabets,user_id_fendetec,user_lastname,user_isactivated,portal_user.user_kid from " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + str_filter;

                str_sql = str_sql + " order by upper(portal_user.user_lastname)";

                int_rowaffected = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                
                obj_db.logerror(e, "Fendetec.Security.users.getusers", str_sql);
            }

            return int_rowaffected;
        }

        /// <summary>
        /// This method is to update the the password
        /// </summary>
        /// <param name="str_userkid">Kid of the User</param>
        /// <param name="str_password">New Password</param>
        public int updatepassword(string str_userkid, string str_password)
        {
            string str_sql = "";
            string str_encryptedpwd;
            bool bool_pwdhistory;
            int int_rowsaffected = -1;
            
            try
            {
                // An empty or null password does nothing and returns -1.
                if (str_password != "" && str_password != null)
                {
                    // First check: the newest history entries, up to the policy's resetattempt
                    // count, are decrypted and compared with the new password. A non-zero code
                    // ends here, and a match skips all the writes and returns 62.
                    int_rowsaffected = checkpasswordhistory(str_userkid, str_password, out bool_pwdhistory);

                    if (int_rowsaffected != 0)
                        return int_rowsaffected;

                    if (bool_pwdhistory == false)
                    {
                        // checkpasswordpolicy checks complexity and the history-count rule, writes
                        // the new history entry, and returns the encrypted text used in the update
                        // below. A refusal there leaves the user row unchanged.
                        int_rowsaffected = checkpasswordpolicy(str_userkid, str_password, out str_encryptedpwd);

                        if (int_rowsaffected != 0)
                            return int_rowsaffected;

                        // Stores the encrypted password and stamps password_setdate with the
                        // server date, which is the date checkpasswordexpiry measures from.
                        str_sql = "update " + obj_db.sessiondb + "portal_user" + obj_db.rowlock + "set user_password=N'" + str_encryptedpwd + "',password_setdate=getdate() where  user_kid='" + str_userkid.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "' ";

                        int_rowsaffected = obj_db.Execute(str_sql);
                    }
                    else
                        int_rowsaffected = 62;
                }
            }
            catch (Exception e)
            {
                
                obj_db.logerror(e, "Fendetec.Security.user.updatepassword", "");
            }

            return int_rowsaffected;
        }

        /// <summary>
        /// Sets bool_pwdhistory when any fetched history password, once decrypted, equals the new
        /// one. The loop does not stop at a match, so every fetched row is decrypted. When
        /// resetattempt is Never, no DataSet is returned and the flag stays false.
        /// </summary>
        private int checkpasswordhistory(string str_userkid, string str_password, out bool bool_pwdhistory)
        {
            bool_pwdhistory = false;

            int int_rowsaffected = -1;

            DataSet obj_ds = null;
            
            string str_char = "";

            string str_enc = "";

            try
            {
                int_rowsaffected = getpasswordhistory(str_userkid, out obj_ds);

                if (int_rowsaffected != 0)
                    return int_rowsaffected;

                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int int_pwd = 0; int_pwd < obj_ds.Tables[0].Rows.Count; int_pwd++)
                        {
                            str_char = obj_ds.Tables[0].Rows[int_pwd]["fendetec_password"].ToString();

                            str_enc = getdecryptedpassword(str_char);

                            if (str_password == str_enc)
                            {
                                bool_pwdhistory = true;
                            }

                        }
                        // A DataSet with rows is disposed here inside the try. The finally block
                        // covers the empty and exception paths.
                        obj_ds.Dispose();
                    }

                    obj_ds = null;
                }
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.User.checkpasswordhistory", "");
            }
            finally
            {
                if (obj_ds != null)
                    obj_ds.Dispose();

                obj_ds = null;
            }

            return int_rowsaffected;
        }

        /// <summary>
        /// Loads the password policy and fetches the user's newest history rows by entry_date,
        /// limited to resetattempt. Never skips the query and reports 0 with obj_ds null. A
        /// non-numeric value parses to 0, and top(0) gives an empty result. A failing policy load
        /// returns its code unchanged.
        /// </summary>
        private int getpasswordhistory(string str_userkid, out DataSet obj_ds)
        {
            obj_ds = null;
            
            string str_sql = "";
            
            string str_attempt;

            int int_attempt;

            int int_rowsaffected = -1;

            passwordpolicy obj_pwdpolicy = null;

            try
            {
                obj_pwdpolicy = new passwordpolicy();
                obj_pwdpolicy.db = obj_db;
                int_rowsaffected = obj_pwdpolicy.load();

                if (int_rowsaffected == 0)
                {
                    str_attempt = obj_pwdpolicy.resetattempt;

                    if (str_attempt != "Never")
                    {
                        int.TryParse(str_attempt, out int_attempt);

                        // For example, a resetattempt of 3 selects the three latest entries for
                        // the user, newest first.
                        str_sql = "select top(" + int_attempt + ") * from " + obj_db.sessiondb + "portal_passwordhistory" + obj_db.nolock + "where user_kid='" + str_userkid.Replace("'", "''") + "'order by entry_date desc";

                        int_rowsaffected = obj_db.GetDataSet(str_sql, out obj_ds);
                    }
                    else
                        int_rowsaffected = 0;
                }

                obj_pwdpolicy.Dispose();
                obj_pwdpolicy = null;
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.User.getpasswordhistory", str_sql);
            }

            return int_rowsaffected;
        }

        /// <summary>
        /// This method is to update the password expiry date
        /// </summary>
        public int updateexpirydate()
        {
            string str_sql = "";
            int int_rowsaffected = -1;
            try
            {
                // Moves password_setdate to 30 days after the current server date for the loaded
                // user. checkpasswordexpiry's datediff therefore starts at -30, so a 30-day policy
                // reports 60 days left.
                str_sql = "update " + obj_db.sessiondb + "portal_user" + obj_db.rowlock + " set password_setdate=dateadd(dd,30,getdate()) where user_kid='" + this.user_kid + "' and tenant_id='" + obj_db.tenantid + "'";

                int_rowsaffected = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.updateexpirydate", str_sql);
            }

            return int_rowsaffected;
        }

        /// <summary>
        /// This method is to update the email id
        /// </summary>
        /// <param name="str_emailid">New Email id</param>
        public int updateemailid(string str_emailid)
        {
            string str_sql = "";
            int int_rowsaffected = -1;
            
            try
            {
                // Updates the loaded user's mail id. With no row loaded, user_kid is null and
                // concatenates as an empty kid. Duplicate addresses are checked by checkemailid,
                // not here.
                str_sql = "update " + obj_db.sessiondb + "portal_user" + obj_db.rowlock + " set user_mailid='" + str_emailid.Replace("'", "''") + "' where user_kid='" + user_kid + "' and tenant_id='" + obj_db.tenantid + "' ";

                int_rowsaffected = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.updateemailid", str_sql);
            }

            return int_rowsaffected;
        }

        /// <summary>
        /// This method is to update mobile number
        /// </summary>
        /// <param name="str_mobileno">mobile number</param>
        public int updatemobileno(string str_mobileno)
        {
            string str_sql = "";

            int int_rowsaffected = -1;
            
            try
            {
                // Writes the number as given; the format and duplicate checks live in
                // checkmobilenumber. The loaded row keeps the old value.
                str_sql = "update " + obj_db.sessiondb + "portal_user" + obj_db.rowlock + " set mobileno='" + str_mobileno.Replace("'", "''") + "' where user_kid='" + this.user_kid + "' and portal_user.tenant_id='" + obj_db.tenantid + "'";

                int_rowsaffected = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.updatemobileno", str_sql);
            }

            return int_rowsaffected;
        }

        /// <summary>
        /// This method is to set page count of the user
        /// </summary>
        /// <param name="int_pagecount">No of Pages</param>
        public int setpagecount(int int_pagecount)
        {
            int int_rowsaffected = -1;
            
            string str_sql = "";
            
            try
            {
                // pagecount is the column pagesize reads, so a later load returns the new value.
                // The row already loaded is not refreshed.
                str_sql = "update " + obj_db.sessiondb + "portal_user" + obj_db.rowlock + " set pagecount=" + int_pagecount + " where user_kid = '" + user_kid + "' and portal_user.tenant_id='" + obj_db.tenantid + "'";
                
                int_rowsaffected = obj_db.Execute(str_sql);

            }
            catch (Exception e)
            {
               
                obj_db.logerror(e, "Fendetec.Portal.user.setpagecount", str_sql);
            }
            return int_rowsaffected;
        }

        /// <summary>
        /// This method is to set the security question
        /// </summary>
        /// <param name="str_question">Security Question</param>
        /// <param name="str_answer">Answer for Security Question</param>
        public int setsecurityquestion(string str_question, string str_answer)
        {
            int int_rowsaffected = -1;

            string str_sql = "";

            try
            {
                // Stores both texts as N'' literals with their quotes doubled. The loaded row
                // keeps the old values until the user is loaded again.
                str_sql = "update " + obj_db.sessiondb + "portal_user" + obj_db.rowlock + " set security_question=N'" + str_question.Replace("'", "''") + "',security_answer=N'"+ str_answer.Replace("'","''") + "' where user_kid = '" + user_kid + "' and portal_user.tenant_id='" + obj_db.tenantid + "'";

                int_rowsaffected = obj_db.Execute(str_sql);    
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Portal.user.setsecurityquestion", "");
            }
            return int_rowsaffected;
        }

        /// <summary>
        /// This method is to set geo
        /// </summary>
        /// <param name="str_geo">geo id</param>
        public int setgeo(string str_geo)
        {
            int int_rowsaffected = -1;

            string str_sql = "";

            try
            {
                // Stores the geo index used by gettimezone and by the load queries' inner join on
                // portal_geo. A value with no matching geo_index makes every load query return no
                // row for this user.
                str_sql = "update " + obj_db.sessiondb + "portal_user" + obj_db.rowlock + " set geo=N'" + escapesql(str_geo) + "' where user_kid = '" + user_kid + "' ";

                int_rowsaffected = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.setgeo", str_sql);
            }
            return int_rowsaffected;
        }

        /// <summary>
        /// This method is to get user groups
        /// </summary>
        public string getusergroups()
        {
            DataSet obj_ds = null;

            string str_groupsin = "";
            
            // Builds a comma-separated, single-quoted list of the group ids held by this user or
            // by kid 000 in the current tenant, for example 'g1','g2'. The result is cached in
            // str_usergroups. An empty result is not distinguishable from the empty cache, so the
            // query runs again next time.
            if (str_usergroups == "")
            {
                string str_sql = "select portal_admin_ab_group.group_id from  " + obj_db.datadb + "portal_admin_ab_group portal_admin_ab_group " + obj_db.nolock + " inner join " + obj_db.datadb + "portal_admin_ab_user portal_admin_ab_user " + obj_db.nolock + " on portal_admin_ab_group.tenant_id='" + obj_db.tenantid + "' and ((portal_admin_ab_group.group_id=portal_admin_ab_user.group_id and portal_admin_ab_user.user_kid in ('" + this.user_kid + "','000')))";

                obj_db.GetDataSet(str_sql, out obj_ds);

                if (obj_ds != null)
                {
                    for (int int_groups = 0; int_groups < obj_ds.Tables[0].Rows.Count; int_groups++)
                    {
                        string str_groupid = obj_ds.Tables[0].Rows[int_groups][0].ToString();

                        if (str_groupsin != "")
                            str_groupsin += ",";

                        str_groupsin = str_groupsin + "'" + str_groupid + "'";
                    }

                    obj_ds.Dispose();
                }

                obj_ds = null;

                str_usergroups = str_groupsin;
            }

            return str_usergroups;

        }

        /// <summary>
        /// This method is to get user's role id
        /// </summary>
        public string getroleid()
        {
            // Reads the column named role.role_id from the first row loaded by loadroledata.
            // Returns an empty string when no role rows were loaded.
            string str_roleid = "";

            if (obj_roledataset != null && obj_roledataset.Tables[0].Rows.Count > 0)
                str_roleid = obj_roledataset.Tables[0].Rows[0]["role.role_id"].ToString();

            return str_roleid;
        }

        /// <summary>
        /// This method is to unlock the user
        /// </summary>
        /// <param name="str_userkid">Kid of the User</param>
        public int unlockuser(string str_userkid)
        {
            string str_sql = "";
            int int_rowsaffected = -1;
            
            try
            {
                // Deletes the user's portal_user_incorrect rows, then clears the lock flag and
                // lock date. The delete's result is overwritten by the update's, so only the
                // update's code decides whether the event is raised.
                str_sql = "delete from  " + obj_db.sessiondb + "portal_user_incorrect" + obj_db.rowlock + " where user_kid='" + str_userkid.Replace("'", "''") + "'";

                int_rowsaffected = obj_db.Execute(str_sql);

                str_sql = "update " + obj_db.sessiondb + "portal_user" + obj_db.rowlock + "set user_locked=0,user_lockeddate=null where user_kid='" + str_userkid.Replace("'", "''") + "' and portal_user.tenant_id='" + obj_db.tenantid + "'";

                int_rowsaffected = obj_db.Execute(str_sql);

                if (int_rowsaffected != 0)
                    return int_rowsaffected;

                // raisevent builds its event from the row and kid held by this instance, not from
                // str_userkid, so the event describes whichever user this object has loaded.
                int_rowsaffected = raisevent("00E0004");

                if (int_rowsaffected != 0)
                    return int_rowsaffected;
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.unlockuser", str_sql);
            }

            return int_rowsaffected;
        }

        /// <summary>
        /// This method is to lock the user
        /// </summary>
        /// <param name="str_userkid">Kid of the User</param>
        public int lockuser(string str_userkid)
        {
            string str_sql = "";
            int int_rowsaffected = -1;
            
            try
            {
                // Sets user_locked to 3, the value userlocked then reports, and records the lock
                // time. A non-zero update result skips the event.
                str_sql = "update " + obj_db.sessiondb + "portal_user " + obj_db.rowlock +" set user_locked = " + (int)3 + ",user_lockeddate=getdate() where user_kid = '" + str_userkid.Replace("'", "''") + "'";
                
                int_rowsaffected = obj_db.Execute(str_sql);
				
				if (int_rowsaffected != 0)
                    return int_rowsaffected;

                int_rowsaffected = raisevent("00E0071");

                if (int_rowsaffected != 0)
                    return int_rowsaffected;
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.unlockuser", str_sql);
            }

            return int_rowsaffected;
        }

        /// <summary>
        /// This method is to activate the user
        /// </summary>
        /// <param name="str_userkid">Kid of the User</param>
        public int activateuser(string str_userkid)
        {
            int int_rowsaffected = -1;
            string str_rowcount = "";
            string str_sql="";
            
            try
            {
                // Activation goes ahead only when checklicense returns 15. Any other license code
                // is returned as it is.
                int_rowsaffected = checklicense(this.obj_db.tenantid);

                if (int_rowsaffected == 15)
                {
                    // Requires exactly one user with this kid in the tenant; a count of zero or
                    // more than one returns 27. Convert.ToInt32 throws on empty count text, which
                    // ends in the catch.
                    str_sql = "select count(*) from " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " where user_kid='" + str_userkid.Replace("'", "''") + "' and portal_user.tenant_id='" + obj_db.tenantid + "'";

                    int_rowsaffected = obj_db.GetSingleValue(str_sql, 0, out str_rowcount);

                    if (int_rowsaffected != 0)
                        return int_rowsaffected;
                	
                    if (System.Convert.ToInt32(str_rowcount) == 1)
                    {
                        // Sets user_isactivated to 1, the value isactivated and getdefaultcreator
                        // treat as active, then raises the activation event.
                        str_sql = "update " + obj_db.sessiondb + "portal_user " + obj_db.rowlock + " set user_isactivated = " + (int)1 + "  where user_kid='" + str_userkid.Replace("'", "''") + "' and portal_user.tenant_id='" + obj_db.tenantid + "'";
                
                        int_rowsaffected = obj_db.Execute(str_sql);  
                		
                        if (int_rowsaffected != 0)
                            return int_rowsaffected;
                            
                        int_rowsaffected = raisevent("00E0003");

                        if (int_rowsaffected != 0)
                            return int_rowsaffected;
                    }
                    else
                        int_rowsaffected = 27;
                }
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.activateuser", str_sql);
            }

            return int_rowsaffected;
        }

        /// <summary>
        /// This method is to deactivate the user
        /// </summary>
        /// <param name="str_userkid">Kid of the User</param>
        public int deactivateuser(string str_userkid)
        {
            int int_rowsaffected = -1;

            string str_rowcount = "";
            string str_sql = "";

            try
            {
                // Same single-row count check as activateuser, but without a license check. It
                // then writes 2 and raises its own event.
                str_sql = "select count(*) from " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " where user_kid='" + str_userkid.Replace("'", "''") + "' and portal_user.tenant_id='" + obj_db.tenantid + "'";

                int_rowsaffected = obj_db.GetSingleValue(str_sql, 0, out str_rowcount);

                if (int_rowsaffected != 0)
                    return int_rowsaffected;

                if (System.Convert.ToInt32(str_rowcount) == 1)
                {
                    str_sql = "update " + obj_db.sessiondb + "portal_user " + obj_db.rowlock + " set user_isactivated = " + (int)2 + "  where user_kid='" + str_userkid.Replace("'", "''") + "' and portal_user.tenant_id='" + obj_db.tenantid + "'";

                    int_rowsaffected = obj_db.Execute(str_sql);

                    if (int_rowsaffected != 0)
                        return int_rowsaffected;

                    int_rowsaffected = raisevent("00E0002");

                    if (int_rowsaffected != 0)
                        return int_rowsaffected;
                }
                else
                    int_rowsaffected = 27;
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.activateuser", str_sql);
            }

            return int_rowsaffected;
        }

        /// <summary>
        /// This method is to add a new user.
        /// </summary>
        /// <param name="str_domainname">Name of the NT Domain for native authentication</param>
        /// <param name="str_loginname">Name of networklogin/Fendetec user</param>
        /// <param name="str_password">Password</param>
        /// <param name="str_mailid">Emailid of the user</param>
        /// <param name="str_fullname">Fullname of the user</param>
        /// <param name="str_roleid">Role id</param>
        /// <param name="str_userkid">Returns kid of the new user</param>
        /// <param name="str_locationid">Location id</param>
        /// <param name="str_departmentid">Department id</param>
        /// <param name="str_dob">Date of Birth</param>
        /// <param name="str_doj">Date of joining</param>
        /// <param name="str_employeeno">Employee Number</param>
        /// <param name="str_sex">Gender</param>
        /// <param name="str_language">Language</param>
        /// <param name="str_geo">GEO ID</param>
        /// <param name="str_tenantid">Guid of the Company</param>
        /// <param name="int_kusertype">Type of the user</param>
        public int add(string str_domainname, string str_loginname, string str_password, string str_mailid, string str_fullname, string str_roleid, string str_locationid, string str_departmentid, string str_dob, string str_doj, string str_employeeno, string str_sex, string str_language, string str_geo, int int_kusertype, string str_tenantid, out string str_userkid)
        {
            str_userkid = "";

            int int_rowsaffected = -1;
            
            try
            {
                // Draws a new kid from the portal_guid counter, then delegates to the overload
                // that takes the kid. str_userkid keeps the drawn kid even when creation fails
                // later.
                int_rowsaffected = getuniquenumber(out str_userkid);

                if (int_rowsaffected != 0)
                    return int_rowsaffected;

                int_rowsaffected = add(str_userkid,str_domainname, str_loginname, str_password, str_mailid, str_fullname, str_roleid, str_locationid,str_departmentid,str_dob,str_doj,str_employeeno,str_sex,str_language,str_geo,int_kusertype,str_tenantid);

            }
            catch (Exception e)
            {
                
                obj_db.logerror(e, "Fendetec.Security.user.add", "");
            }

            return int_rowsaffected;
        }

        public bool IsValiduserid(string str_tomatch)
        {
            // Accepts 3 to 30 characters from letters, digits, underscore, dot, at sign and
            // hyphen. For example, j.doe passes, while ab and names containing spaces fail.
            return Util.glbfunctions.Matchpattern(str_tomatch, @"^[A-Za-z0-9_.@-]{3,30}$");
        }

        /// <summary>
        /// This method is to add a new user.
        /// </summary>
        /// <param name="str_userkid">Unique id for the user</param>
        /// <param name="str_loginname">Name of networklogin/Fendetec user</param>
        /// <param name="str_password">Password</param>
        /// <param name="str_domainname">Name of the NT Domain for native authentication</param>
        /// <param name="str_mailid">Emailid of the user</param>
        /// <param name="str_fullname">Fullname of the user</param>
        /// <param name="str_roleid">Role id</param>
        /// <param name="str_locationid">Location id</param>
        /// <param name="str_departmentid">Department id</param>
        /// <param name="str_dob">Date of Birth</param>
        /// <param name="str_doj">Date of joining</param>
        /// <param name="str_employeeno">Employee Number</param>
        /// <param name="str_sex">Gender</param>
        /// <param name="str_language">Language</param>
        /// <param name="str_geo">GEO ID</param>
        /// <param name="str_tenantid">Guid of the Company</param>
        /// <param name="int_kusertype">Type of the user</param>
        public int add(string str_userkid, string str_domainname, string str_loginname, string str_password, string str_mailid, string str_fullname, string str_roleid, string str_locationid,string str_departmentid,string str_dob,string str_doj,string str_employeeno,string str_sex,string str_language,string str_geo,int int_kusertype,string str_tenantid)
        {
            string str_encrytedpwd;
            string str_authtype;
            string str_actualloginid;

            int int_geo = 0;

            int int_rowsaffected=-1;

            bool bool_intran = false;
            
            try
            {
                // Every non-null text input is trimmed. An empty full name is replaced by the
                // trimmed login name, which becomes user_lastname.
                if (str_domainname != null)
                    str_domainname = str_domainname.Trim();

                if (str_loginname != null)
                    str_loginname = str_loginname.Trim();

                if (str_mailid != null)
                    str_mailid = str_mailid.Trim();
                
                if (str_fullname != null)
                    str_fullname = str_fullname.Trim();

                if (str_fullname == null || str_fullname == "")
                    str_fullname =str_loginname;

                if (str_roleid != null)
                    str_roleid = str_roleid.Trim();

                if (str_locationid != null)
                    str_locationid = str_locationid.Trim();

                if (str_departmentid != null)
                    str_departmentid = str_departmentid.Trim();

                if (str_dob != null)
                    str_dob = str_dob.Trim();

                if (str_doj != null)
                    str_doj = str_doj.Trim();

                if (str_employeeno != null)
                    str_employeeno = str_employeeno.Trim();

                if (str_sex != null)
                    str_sex = str_sex.Trim();

                if (str_language != null)
                    str_language = str_language.Trim();

                if (str_geo != null)
                    str_geo = str_geo.Trim();

                // The license code is fetched here but acted on only below. The login-name format
                // check and the geo parsing run first, so an invalid login name returns 82
                // whatever the license says.
                int_rowsaffected = checklicense(str_tenantid);

                if (this.IsValiduserid(str_loginname) == false)
                    return 82;

                if (str_geo != "" && str_geo != null)
                {
                    // A geo that is not a number is stored as 0.
                    if (int.TryParse(str_geo, out int_geo) == false)
                        int_geo = 0;
                }

                if (int_rowsaffected == 15)
                {
                    string str_serverdomain = str_domainname;

                    // Compared case-sensitively with DATABASE, whereas loaduserbyname upper-cases
                    // the type before comparing.
                    str_authtype = obj_db.serverconfig.getauthenticationtype;

                    if (str_authtype == "DATABASE")
                        str_actualloginid = str_loginname;
                    else
                    {
                        // Outside database authentication the stored login is domain\login, using
                        // this machine's COMPUTERNAME when the domain is empty. For example, an
                        // empty domain and login jdoe on machine SRV1 gives SRV1\jdoe.
                        if (str_serverdomain == "")
                            str_serverdomain = System.Environment.GetEnvironmentVariable("COMPUTERNAME");

                        str_actualloginid = str_serverdomain + "\\" + str_loginname;
                    }

                    // Refuses a login already used in the tenant in its final form, with code 80,
                    // then checks password complexity. Both checks run before any write.
                    int_rowsaffected = checkloginname(str_actualloginid, str_authtype);

                    if (int_rowsaffected != 0)
                        return int_rowsaffected;

                    int_rowsaffected = checkpasswordcomplexity(str_password);

                    if (int_rowsaffected != 0)
                        return int_rowsaffected;

                    // A single encrypted value is used for both the user row and its first history
                    // entry.
                    str_encrytedpwd = getencryptedpassword(str_password);

                    // bool_intran stays true from here until commit or rollback, which is how the
                    // catch knows whether to roll back.
                    obj_db.begintran();
                    bool_intran = true;

                    // Both authentication branches make the same adduser call. A non-zero result
                    // rolls back the insert and its history entry together.
                    if (str_authtype == "DATABASE")
                    {
                        int_rowsaffected = adduser(str_userkid, str_authtype, str_loginname, str_actualloginid, str_fullname, str_encrytedpwd, int_kusertype, str_dob, str_doj, str_employeeno, str_sex, str_language, str_mailid, int_geo, str_tenantid);

                        if (int_rowsaffected != 0)
                        {
                            obj_db.rollbacktran();
                            return int_rowsaffected;
                        }
                    }
                    else
                    {
                        int_rowsaffected = adduser(str_userkid, str_authtype, str_loginname, str_actualloginid, str_fullname, str_encrytedpwd, int_kusertype, str_dob, str_doj, str_employeeno, str_sex, str_language, str_mailid, int_geo, str_tenantid);

                        if (int_rowsaffected != 0)
                        {
                            obj_db.rollbacktran();
                            return int_rowsaffected;
                        }
                    }

                    // The license is checked again with the new row inside the open transaction.
                    // Only 15 commits; otherwise the insert is rolled back and the license code is
                    // returned.
                    int_rowsaffected = checklicense(str_tenantid);

                    if (int_rowsaffected == 15)
                    {
                        // bool_intran is cleared right after commit, so an exception in the later
                        // steps does not try to roll back committed work.
                        obj_db.committran();
                        bool_intran = false;

                        // Role, location and department links are written after the commit,
                        // outside the transaction. A failure there leaves the user created and
                        // returns that failure code.
                        if ((str_departmentid != "" && str_departmentid != null) || (str_locationid != "" && str_locationid != null) || (str_roleid != "" && str_roleid != null))
                        {
                            int_rowsaffected = adduserparameters(str_userkid, str_locationid, str_departmentid, str_roleid);

                            if (int_rowsaffected != 0)
                                return int_rowsaffected;
                        }

                        // Loads the new user into this instance. raisevent needs this because it
                        // reads obj_dataset and user_kid.
                        int_rowsaffected = loaduser(str_userkid);

                        if (int_rowsaffected != 0)
                            return int_rowsaffected;
                        
                        int_rowsaffected = raisevent("00E0001");
                    }
                    else
                        obj_db.rollbacktran();
                }
                else
                    return int_rowsaffected;
            }
            catch (Exception e)
            {               
                if (bool_intran)
                {
                    obj_db.rollbacktran();
                }
                obj_db.logerror(e, "Fendetec.Security.user.add", "");
            }

            return int_rowsaffected;
        }

        private int sendmail(string str_mailid, string str_lastname, string str_password, string str_username)
        {
            user obj_user = null;

            string str_adminmailid = "";
            string str_mailsubject = "";
            string str_mailmessage = "";
            string str_mailbox = "";

            int int_rowsaffected = -1;
            
            try
            {                
                // Fills subject and message from the newusermail.xml template. The user's last
                // name, name and password then replace the {user.lastname}, {user.name} and
                // {user.password} placeholders, and {module.title} is replaced by a fixed title.
                // The mail is queued through the email object with the admin user's mail id as
                // sender.
                getmaildetails(out str_mailsubject, out str_mailmessage);

                loadadminuser(out obj_user);

                str_adminmailid = obj_user.mailid;

                str_mailmessage = str_mailmessage.Replace("{user.lastname}", str_lastname);
                str_mailmessage = str_mailmessage.Replace("{user.name}", str_username);
                str_mailmessage = str_mailmessage.Replace("{user.password}", str_password);
                str_mailmessage = str_mailmessage.Replace("{module.title}", "Fendetec");

                Fendetec.Messaging.email obj_email = new Fendetec.Messaging.email();
                obj_email.db = obj_db;
                obj_email.loggedinuser = obj_user;
                int_rowsaffected = obj_email.add(str_mailid, str_mailsubject, str_mailmessage, str_adminmailid, "", "", "", out str_mailbox);

                obj_email.Dispose();
                // The admin user comes from loadadminuser, which hands ownership to the caller, so
                // it is disposed here.
                obj_user.Dispose();
                obj_user = null;
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.sendmail", "");
            }

            return int_rowsaffected;
            
        }

        private int loadadminuser(out user obj_user)
        {
            obj_user = null;

            int int_rowsaffected = -1;

            try
            {
                // Loads a fresh user of kusertype 5. When that query succeeds but returns no row,
                // it retries with kusertype 1. The caller owns the returned user and must dispose
                // it.
                obj_user = new user();
                obj_user.db = obj_db;
                int_rowsaffected = obj_user.loadadmin();

                if (int_rowsaffected == 0 && obj_user.ifexists == false)
                    int_rowsaffected = obj_user.loadbytype(1);
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.loadadminuser", "");
            }

            return int_rowsaffected;
        }

        private void getmaildetails(out string str_subject, out string str_message)
        {
            str_subject = "";
            str_message = "";

            string str_finalmailxml = "";

            string str_newusermail="";
            
            try
            {

                str_newusermail = obj_db.serverconfig.installdir + @"user\confirm\newusermail.xml";

                // A missing template file leaves subject and message empty. SelectSingleNode
                // returns null when //Email/Subject or //Email/Message is absent, so InnerText
                // throws, and the catch logs it.
                if (System.IO.File.Exists(str_newusermail)==true)
                {
                    str_finalmailxml = getxmlfromfile(str_newusermail);

                    if (str_finalmailxml != "")
                    {
                        System.Xml.XmlDocument obj_xmldom = new System.Xml.XmlDocument();

                        obj_xmldom.LoadXml(str_finalmailxml);

                        str_subject = obj_xmldom.SelectSingleNode("//Email/Subject").InnerText;

                        str_message = obj_xmldom.SelectSingleNode("//Email/Message").InnerText;

                        obj_xmldom = null;
                    }
                }
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.getmaildetails", "");
            }
        }

        private string getxmlfromfile(string str_filename)
        {
            string str_finalxml = "";
            
            try
            {
                // Reads the whole file as text. On failure it logs and returns an empty string,
                // which getmaildetails treats as no template.
                System.IO.StreamReader str_reader = new System.IO.StreamReader(str_filename);

                str_finalxml = str_reader.ReadToEnd();

                str_reader.Close();
                str_reader.Dispose();
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.getxmlfromfile", "");
            }

            return str_finalxml;
        }

        private int adduser(string str_userkid, string str_authtype, string str_loginid, string str_actualloginid, string str_userlastname, string str_encrytedpwd, int int_kusertype, string str_dob, string str_doj, string str_employeeno, string str_sex, string str_language, string str_mailid, int int_geo, string str_tenantid)
        {
            string str_sql = "";

            int int_change = 1;

            int int_rowsaffected = -1;
            
            try
            {
                // A mail id that fails ValidateParameter with length limit 150 returns 3 before
                // any SQL runs.
                if (Util.glbfunctions.ValidateParameter(str_mailid, true, true, true, 150) == false)
                    return 3;

                // Inserts the row with an empty first name, user_change_password 0,
                // user_isactivated 1 through int_change, and user_locked 0. Employee number,
                // gender, language and tenant id all go through Replace, so a null in any of them
                // throws and ends in the catch with -1.
                str_sql="Insert into " + obj_db.sessiondb + "portal_user" + obj_db.rowlock + "(user_id_fendetec,user_id_nt,user_firstname,user_lastname,user_mailid,user_password,user_change_password,user_isactivated,user_kid,kusertype,user_locked,employeeid,dob,doj,sex,language_id,geo,tenant_id) values(N'"+str_loginid.Replace("'","''")+"',N'"+str_actualloginid.Replace("'","''")+"','',N'"+str_userlastname.Replace("'","''")+"',N'"+str_mailid.Replace("'","''")+"',N'"+ str_encrytedpwd.Replace("'", "''") + "',0," + int_change + ",'"+str_userkid.Replace("'","''") +"'," + int_kusertype + ",0,N'" + str_employeeno.Replace("'", "''") + "'";

                // Empty or null dates are stored as SQL null rather than as an empty string.
                if(str_dob!="" && str_dob!=null)
                    str_sql = str_sql + ",'" + str_dob.Replace("'", "''") + "'";
                else
                    str_sql = str_sql + ",null";

                if(str_doj!="" && str_doj!=null)
                    str_sql = str_sql + ",'" + str_doj.Replace("'", "''") + "'";
                else
                    str_sql = str_sql + ",null";
                    
                 str_sql = str_sql + ",'" + str_sex.Replace("'", "''") + "','" + str_language.Replace("'", "''") + "'," + int_geo + ",'" + str_tenantid.Replace("'", "''") + "')"; 
                 
                int_rowsaffected = obj_db.Execute(str_sql); 
                
                // The first password history entry, with entry id 1, is written only after the
                // insert succeeds. Its code becomes the result, and addpasshistory reports 0
                // unless it throws.
                if (int_rowsaffected == 0)
                {
                    int_rowsaffected = addpasshistory(str_userkid, str_encrytedpwd, 1);
                }                
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.adduser", "");
            }

            return int_rowsaffected;
        }

        public string getencryptedpassword(string str_password)
        {
            string str_encryptedpwd="";

            try
            {
                // Delegates to the password class. Any exception is logged and an empty string is
                // returned.
                Fendetec.Security.password obj_password = new Fendetec.Security.password();
                obj_password.createpassword(str_password, out str_encryptedpwd);
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.getencryptedpassword", "");
            }

            return str_encryptedpwd;
        }

        private string getdecryptedpassword(string str_password)
        {
            string str_decryptedpwd = "";

            try
            {
                // Reverses getencryptedpassword for the history comparisons. A failure gives an
                // empty string, which never equals a new password, because updatepassword rejects
                // empty ones.
                Fendetec.Security.password obj_password = new Fendetec.Security.password();
                obj_password.decodepassword(str_password, out str_decryptedpwd);
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.getencryptedpassword", "");
            }

            return str_decryptedpwd;
        }

        private int getuniquenumber(out string str_unique)
        {
            str_unique = "";
            
            Fendetec.Util.uniquenumber obj_uniquenumber = null;
            
            string str_sql="";
            
            string str_guid= "";

            long long_guid = 0;

            int int_rowsaffected = -1;
            
            try
            {
                // Reads the counter plus one and passes it, with 7, to uniquenumber.convert to
                // produce the kid. The incremented value is then written back; for example, a
                // stored guid of 41 is read as 42 and 42 is stored. A value that is not a long
                // returns -1 before the update.
                str_sql = "select guid+1" + " from " + obj_db.sessiondb + "portal_guid " + obj_db.nolock;
                int_rowsaffected = obj_db.GetSingleValue(str_sql, 0, out str_guid);

                if (long.TryParse(str_guid, out long_guid))
                {
                    obj_uniquenumber = new Fendetec.Util.uniquenumber();
                    str_unique = obj_uniquenumber.convert(long_guid, 7);
                    obj_uniquenumber = null;
                }
                else
                {
                    return -1;
                }

                str_sql = "update " + obj_db.sessiondb + "portal_guid " + obj_db.rowlock + "set guid=" + long_guid;

                int_rowsaffected = obj_db.Execute(str_sql);

                // The update's result is discarded, and success is reported once no exception has
                // occurred.
                int_rowsaffected = 0;
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.getuniquenumber", str_sql);
                int_rowsaffected = -1;
            }

            return int_rowsaffected;
        }

        private int addpasshistory(string str_userkid,string str_encrytedpwd,int int_entryid)
        {
            passwordhistory obj_pwdhistory = null;

            string str_entryid;

            int int_entry = 0;

            int int_rowsaffected = -1;

            try
            {
                // Adds the entry through passwordhistory.add with the given id. It then looks up
                // the user's highest entryid and adds a reset-history entry one above it; for
                // example, a maximum of 3 gives 4, and an unparsable maximum gives 1. The result
                // is forced to 0 whenever no exception occurs.
                obj_pwdhistory = new passwordhistory();
                obj_pwdhistory.db = obj_db;
                int_rowsaffected = obj_pwdhistory.add(str_userkid, str_encrytedpwd, int_entryid);

                if (int_rowsaffected == 0)
                {
                    int_rowsaffected = getentryid(str_userkid, out str_entryid);

                    int.TryParse(str_entryid, out int_entry);

                    int_entry++;

                    int_rowsaffected = obj_pwdhistory.addresetpwdhistory(str_userkid, str_encrytedpwd, int_entry);
                }

                obj_pwdhistory.Dispose();

                obj_pwdhistory = null;

                int_rowsaffected = 0;
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.addpasshistory", "");
            }

            return int_rowsaffected;
        }

        private int getentryid(string str_userkid, out string str_entryid)
        {
            str_entryid = null;
            
            string str_sql="";

            int int_rowsaffected = -1;
            
            try
            {
                // Highest entryid for the user in portal_passwordhistory, returned as text for
                // addpasshistory to parse.
                str_sql = "select max(entryid) from " + obj_db.sessiondb + "portal_passwordhistory where user_kid='" + str_userkid.Replace("'", "''") + "'";

                int_rowsaffected = obj_db.GetSingleValue(str_sql, 0, out str_entryid);
              
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.getentryid", str_sql);
            }

            return int_rowsaffected;
        }

        private int getpwdhistorycount(string str_userkid, out int int_historycount)
        {
            int_historycount = 0;
            string str_history = null;
            
            string str_sql="";

            int int_rowsaffected = -1;
            
            try
            {
                // Counts the user's history rows. An unparsable result leaves the count at 0.
                str_sql = "select count(*) from " + obj_db.sessiondb + "portal_passwordhistory where user_kid='" + str_userkid.Replace("'", "''") + "'";

                int_rowsaffected = obj_db.GetSingleValue(str_sql, 0, out str_history);

                int.TryParse(str_history, out int_historycount);
            }
            catch (Exception e)
            {               
                obj_db.logerror(e, "Fendetec.Security.user.getpwdhistorycount", str_sql);
            }

            return int_rowsaffected;
        }

        /// <summary>
        /// This method is to add password
        /// </summary>
        /// <param name="str_userkid">Guid of the user</param>
        /// <param name="str_encryptedpwd">Encrypted password</param>
        public int insertpwd(string str_userkid,string str_encryptedpwd)
        {
            passwordhistory obj_pwdhistory = null;

            int int_rowsaffected = -1;

            try
            {
                int int_pwdhistorycount;
                obj_pwdhistory = new passwordhistory();
                obj_pwdhistory.db = obj_db;
                // Writes entry 1 only when the count query succeeds and the user has no history
                // yet. With existing history nothing is written, and the count query's 0 is
                // returned.
                int_rowsaffected = getpwdhistorycount(str_userkid, out int_pwdhistorycount);
                if (int_rowsaffected == 0 && int_pwdhistorycount == 0)
                {
                    int int_entryid = 1;
                    int_rowsaffected = obj_pwdhistory.addresetpwdhistory(str_userkid, str_encryptedpwd, int_entryid); 
                }
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.insertpwd", "");
            }

            return int_rowsaffected;
        }

        /// <summary>
        /// This method is to add user paramters
        /// </summary>
        /// <param name="str_userkid">Kid of the User</param>
        /// <param name="str_locationid">Location Id</param>
        /// <param name="str_departmentid">Department Id</param>
        /// <param name="str_roleid">Role Id</param>
        private int adduserparameters(string str_userkid, string str_locationid, string str_departmentid, string str_roleid)
        {
            usermodules obj_usermodules = null;

            role obj_role = null;
            
            int int_rowsaffected = -1;

            try
            {
                // Module 1 receives the location id and module 2 the department id, each only when
                // loadmodule finds that module. The same usermodules object is set up again for
                // module 2. The role link is updated last.
                obj_usermodules = new usermodules();
                obj_usermodules.db = obj_db;
                obj_usermodules.moduleid = "1";
                obj_usermodules.loadmodule();

                if (obj_usermodules.ifexists)
                    int_rowsaffected = obj_usermodules.updateparamforuser(str_locationid, str_userkid);

                obj_usermodules.Dispose();

                obj_usermodules.db = obj_db;
                obj_usermodules.moduleid = "2";
                obj_usermodules.loadmodule();

                if (obj_usermodules.ifexists)
                    int_rowsaffected = obj_usermodules.updateparamforuser(str_departmentid, str_userkid); 

                obj_usermodules.Dispose();

                obj_usermodules.Dispose();
                obj_usermodules = null;

                obj_role = new role();
                obj_role.db = obj_db;
                int_rowsaffected = obj_role.updateparamforuser(str_roleid, str_userkid);
                obj_role.Dispose();

                // The result is forced to 0 once all three updates return, so their individual
                // codes do not reach add or edit.
                int_rowsaffected = 0;  
            }
            catch (Exception e)
            {
                
                obj_db.logerror(e, "Fendetec.Security.user.adduserparameters", "");
            }

            return int_rowsaffected;
        }

        /// <summary>
        /// This method is to get password expiry details
        /// </summary>
        /// <param name="str_message">Message to be displayed</param>
        public bool checkpasswordexpiry(out string str_message)
        {
            passwordpolicy obj_pwdpolicy = null;

            bool bool_pwdexpiry = false;
            
            string str_autentication="";
            
            string str_sql="";

            string str_ispwdexpired = "";

            int int_pwdexpiredays = 0;

            str_message = "";
            
            try
            {
                // Only database-authenticated users with a policy expirein above 0 are checked.
                // Everyone else gets false and an empty message.
                str_autentication = obj_db.serverconfig.getauthenticationtype;

                obj_pwdpolicy = new passwordpolicy();
                obj_pwdpolicy.db = obj_db;
                obj_pwdpolicy.load();

                if (obj_pwdpolicy.ifexists)
                {
                    int int_numexpiry = obj_pwdpolicy.expirein;

                    if (str_autentication == "DATABASE" && int_numexpiry > 0)
                    {
                        // Counts days from password_setdate to the server's current date for the
                        // loaded user; SQL Server's datediff counts the day boundaries crossed.
                        str_sql = "select datediff(dd,password_setdate,getdate()) from " + obj_db.sessiondb + "portal_user" + obj_db.nolock + " where user_kid='" + user_kid.Replace("'", "''") + "' and portal_user.tenant_id='" + obj_db.tenantid + "'";

                        int int_rowsaffected = obj_db.GetSingleValue(str_sql, 0, out str_ispwdexpired);


                        if (int_rowsaffected == 0)
                        {
                            int.TryParse(str_ispwdexpired, out int_pwdexpiredays);

                            // Messages start once 10 or fewer days remain. With expirein 30, 25
                            // elapsed days give a reminder with 5 days left and false. 30 gives
                            // the expires-today text and true, and 33 gives the has-expired text
                            // and true.
                            int int_noofdays = int_numexpiry - int_pwdexpiredays;

                            if (int_noofdays <= 10)
                            {
                                // Loads language resources for the user's culture and sets
                                // initialisation, so Dispose releases them.
                                loadlanguage(userculture);

                                initialisation = true;

                                if (int_pwdexpiredays == int_numexpiry)
                                {
                                    bool_pwdexpiry = true;

                                    str_message = obj_language.getvalue("USER_PASSWORD_EXPIRESTODAY");
                                }
                                else if (int_pwdexpiredays > int_numexpiry)
                                {
                                    bool_pwdexpiry = true;

                                    str_message = obj_language.getvalue("USER_PASSWORD_HASEXPIRED");
                                }
                                else
                                    str_message = obj_language.getvalue("USER_PASSWORD_EXPIREANOTHERDAY") + " " + int_noofdays + obj_language.getvalue("USER_PASSWORD_DAY");

                            }
                        }
                    }
                }

                obj_pwdpolicy.Dispose();
                obj_pwdpolicy = null;
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.checkpasswordexpiry", "");
            }

            return bool_pwdexpiry;
        }

        private int checkloginname(string str_loginname, string str_authtype)
        {
            string str_sql="";

            string str_rows="";

            int int_rows=-1;

            int int_rowsaffected=-1;
            
            try
            {
                // Counts users with this login in the tenant, matching user_id_fendetec for
                // DATABASE and user_id_nt otherwise. Any match returns 80, none returns 0, and an
                // unparsable count returns -1. An empty name skips the check and returns 0.
                if (str_loginname != "" && str_loginname != null)
                {
                    if (str_authtype == "DATABASE")
                        str_sql = "select count(*) from " + obj_db.sessiondb + "portal_user" + obj_db.nolock + " where user_id_fendetec=N'" + str_loginname.Replace("'", "''") + "' and portal_user.tenant_id='" + obj_db.tenantid + "'";
                    else
                        str_sql = "select count(*) from " + obj_db.sessiondb + "portal_user" + obj_db.nolock + " where user_id_nt=N'" + str_loginname.Replace("'", "''") + "' and portal_user.tenant_id='" + obj_db.tenantid + "'";

                    int_rowsaffected = obj_db.GetSingleValue(str_sql, 0, out str_rows);

                    if (int_rowsaffected == 0)
                    {
                        if (int.TryParse(str_rows, out int_rows))
                        {
                            if (int_rows > 0)
                                int_rowsaffected = 80;
                            else
                                int_rowsaffected = 0;
                        }
                        else
                            int_rowsaffected = -1;
                    }
                }
                else
                    int_rowsaffected = 0;
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.checkloginname", str_sql);
            }

            return int_rowsaffected;
        }

        private int checkpasswordcomplexity(string str_password)
        {
            passwordpolicy obj_pwdpolicy = null;

            int int_rowsaffected = -1;

            try
            {
                // Without a password policy any password passes with 0. Otherwise the policy's
                // checkcomplexity code is returned unchanged.
                obj_pwdpolicy = new passwordpolicy();
                obj_pwdpolicy.db = obj_db;
                obj_pwdpolicy.load();

                if (obj_pwdpolicy.ifexists)
                    int_rowsaffected = obj_pwdpolicy.checkcomplexity(str_password);
                else
                    int_rowsaffected = 0;
                
                obj_pwdpolicy.Dispose();
                obj_pwdpolicy = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.checkpasswordcomplexity", "");
            }

            return int_rowsaffected;
        }

        private int checkpasswordpolicy(string str_userkid, string str_password, out string str_encryptedpwd)
        {
            str_encryptedpwd = "";
            
            passwordpolicy obj_pwdpolicy = null;
            
            string str_pwdhistory = "";

            int int_pwdhistory;

            int int_pwdhistorycount = 0;

            int int_rowsaffected = -1;

            try
            {
                // With no policy the password is only encrypted, and no history entry is added.
                // With a policy, complexity is checked first, then the history setting, where
                // empty means 0 and non-numeric text returns 63.
                obj_pwdpolicy = new passwordpolicy();
                obj_pwdpolicy.db = obj_db;
                obj_pwdpolicy.load();

                if (obj_pwdpolicy.ifexists)
                {
                    int_rowsaffected = obj_pwdpolicy.checkcomplexity(str_password);

                    if (int_rowsaffected == 0)
                    {
                        str_pwdhistory = obj_pwdpolicy.history;

                        if (str_pwdhistory == "" || str_pwdhistory == null)
                            int_pwdhistory = 0;
                        else
                        {
                            if (int.TryParse(str_pwdhistory, out int_pwdhistory) == false)
                                int_rowsaffected = 63;
                        }

                        if (int_rowsaffected == 0)
                        {
                            // A positive history limit runs the list-based reuse check, which also
                            // yields the next entry id. A limit of 0 only asks passwordhistory for
                            // the next id.
                            if (int_pwdhistory > 0)
                                int_rowsaffected = checkpasswordhistory(str_userkid, str_password, int_pwdhistory, out int_pwdhistorycount);
                            else
                                int_rowsaffected = getnextentryid(str_userkid, out int_pwdhistorycount);
                        }

                        if (int_rowsaffected == 0)
                        {
                            // On success the password is encrypted once and recorded in history
                            // with the entry id found above. The same encrypted text is returned
                            // for the user row.
                            str_encryptedpwd = getencryptedpassword(str_password);

                            int_rowsaffected = addpasshistory(str_userkid, str_encryptedpwd, int_pwdhistorycount);
                        }
                    }
                }
                else
                {
                    str_encryptedpwd = getencryptedpassword(str_password);
                    int_rowsaffected = 0;
                }

                obj_pwdpolicy.Dispose();
                obj_pwdpolicy = null;
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.checkpasswordpolicy", "");
            }

            return int_rowsaffected;
        }

        private int checkpasswordhistory(string str_userkid, string str_newpwd, int int_pwdhistorycount, out int int_entryid)
        {
            int_entryid = 0;
            
            Fendetec.Security.passwordhistorylist obj_pwdhistorylist = null;
            
            string str_decryptedpwd = "";

            int int_rowsaffected=-1;

            try
            {
                obj_pwdhistorylist = new Fendetec.Security.passwordhistorylist();

                obj_pwdhistorylist.db = obj_db;
                
                // The getitems code is overwritten below, so only the comparison outcome and the
                // delete result decide the return value.
                int_rowsaffected = obj_pwdhistorylist.getitems(str_userkid);

                // Once the stored history reaches the policy count, all of the user's history is
                // deleted and numbering restarts at 1, with no comparison. For example, a limit of
                // 3 with 3 stored entries clears them, so a new password equal to one of them is
                // accepted.
                if (obj_pwdhistorylist.Count >= int_pwdhistorycount)
                {
                    Fendetec.Security.passwordhistory obj_pwdhistory = new Fendetec.Security.passwordhistory();
                    obj_pwdhistory.db = obj_db;

                    int_rowsaffected = obj_pwdhistory.delete(str_userkid);

                    obj_pwdhistory.Dispose();
                    int_entryid = 1;
                }
                else
                {
                    if (obj_pwdhistorylist.Count > 0)
                    {
                        // Each stored password is decrypted and compared, and a match returns 62.
                        // Without a match, int_entryid ends as the last iterated entry's id plus
                        // 1; for example, entries 1 and 2 iterated in that order give 3.
                        foreach (Fendetec.Security.passwordhistory obj_pwdhistory in obj_pwdhistorylist)
                        {
                            str_decryptedpwd = getdecryptedpassword(obj_pwdhistory.password);

                            if (str_newpwd == str_decryptedpwd)
                            {
                                int_rowsaffected = 62;
                                obj_pwdhistory.Dispose();
                                break;
                            }
                            else
                            {
                                int_entryid = obj_pwdhistory.entryid + 1;
                                obj_pwdhistory.Dispose();
                                int_rowsaffected = 0;
                            }
                        }
                    }
                    else
                    {
                        // An empty history starts numbering at 1.
                        int_entryid = 1;
                        int_rowsaffected = 0;
                    }
                }

                obj_pwdhistorylist.Dispose();
                obj_pwdhistorylist = null;
            }
            
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.checkpasswordhistory", "");
            }

            return int_rowsaffected;
        }

        private int getnextentryid(string str_userkid, out int int_entryid)
        {
            int_entryid = 0;
            int int_rowsaffected = -1;
            try
            {
                // Used when the policy keeps no history; passwordhistory.getnextentry supplies the
                // next id.
                Fendetec.Security.passwordhistory obj_pwdhistory = new Fendetec.Security.passwordhistory();
                obj_pwdhistory.db = obj_db;
                int_rowsaffected = obj_pwdhistory.getnextentry(str_userkid, out int_entryid);
                obj_pwdhistory.Dispose();
            }
            catch (Exception e)
            {                
                Fendetec.Util.errorlogger.logerror(e);
            }
            return int_rowsaffected;
        }

        public int checkemailid(string str_emailid)
        {
            string str_sql = "";

            string str_rows = "";

            int int_rows = -1;

            int int_rowsaffected = -1;
            try
            {
                // Looks for the address on any other user, across all tenants, since the query has
                // no tenant filter. When this instance holds a user, that user's own row is
                // excluded, so saving an unchanged address passes. A match returns 70; empty input
                // passes with 0.
                if (str_emailid != "" && str_emailid != null)
                {
                    if (user_kid == null || user_kid == "")
                    {
                        str_sql = "select count(*) from " + obj_db.sessiondb + "portal_user" + obj_db.nolock + "where user_mailid=N'" + str_emailid.Replace("'","''") + "'";
                    }
                    else
                    {
                        str_sql = "select count(*) from " + obj_db.sessiondb + "portal_user" + obj_db.nolock + "where user_kid<>'" + user_kid.Replace("'", "''") + "' and user_mailid=N'" + str_emailid.Replace("'", "''") + "'";
                    }
                    int_rowsaffected = obj_db.GetSingleValue(str_sql, 0, out str_rows);

                    if (int_rowsaffected == 0)
                    {
                        if (int.TryParse(str_rows, out int_rows))
                        {
                            if (int_rows > 0)
                                int_rowsaffected = 70;
                            else
                                int_rowsaffected = 0;
                        }
                        else
                            int_rowsaffected = -1;
                    }
                }
                else
                    int_rowsaffected = 0;
              
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.checkemailid", str_sql);
            }

            return int_rowsaffected;
        }

        public int checkmobilenumber(string str_mobileno)
        {
            string str_sql = "";

            string str_rows = "";

            int int_rows = -1;

            int int_rowsaffected = -1;
            try
            {
                // The number must be a plus sign followed by 12 or 13 digits. For example,
                // +123456789012 passes, while 0123456789012 and +12345 return 76. A null number
                // throws in Regex.Match and ends in the catch with -1.
                if (!System.Text.RegularExpressions.Regex.Match(str_mobileno, @"^((\+))[0-9]{12,13}$").Success)
                {
                    return 76;
                }
                // Checks for duplicates among other users, excluding this instance's own kid when
                // one is loaded. A match returns 69.
                if (user_kid == null || user_kid == "")
                {
                    if (str_mobileno != "" && str_mobileno != null)
                    {
                        str_sql = "select count(*) from " + obj_db.sessiondb + "portal_user" + obj_db.nolock + "where mobileno ='" + str_mobileno.Replace("'", "''") + "'";
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    str_sql = "select count(*) from " + obj_db.sessiondb + "portal_user" + obj_db.nolock + "where user_kid<>'" + user_kid.Replace("'", "''") + "' and mobileno ='" + str_mobileno.Replace("'", "''") + "'";
                }
                int_rowsaffected = obj_db.GetSingleValue(str_sql, 0, out str_rows);

                if (int_rowsaffected == 0)
                {
                    if (int.TryParse(str_rows, out int_rows))
                    {
                        if (int_rows > 0)
                            int_rowsaffected = 69;
                        else
                            int_rowsaffected = 0;
                    }
                    else
                        int_rowsaffected = -1;
                }
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.sessionuser.checkmobilenumber", str_sql);
            }

            return int_rowsaffected;
        }

        private int checklicense(string str_tenantid)
        {
            int int_retvalue = -1;

            try
            {
                // Initialises the license object with the company id and the enterprise directory,
                // turns off session verification, sets the tenant, and returns verifylicense's
                // code. add and activateuser proceed only on 15. Any exception gives -1.
                license obj_license;
                obj_license = new Fendetec.Security.license();
                obj_license.init(obj_db.companyid, obj_db.serverconfig.karomienterprisedirectory());
                obj_license.verifysession = false;
                obj_license.tenantid = str_tenantid;
                int_retvalue = obj_license.verifylicense();
                obj_license.Dispose();
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.checklicense", "");
            }

            return int_retvalue;
        }

        /// <summary>
        /// This method is to update the the user details
        /// </summary>
        /// <param name="str_fullname">Fullname of the user</param>
        /// <param name="str_emailid">Email Id of the user</param>
        /// <param name="str_locationid">Location id</param>
        /// <param name="str_departmentid">Department id</param>
        /// <param name="str_roleid">Role id</param>
        /// <param name="str_dob">Date of Birth</param>
        /// <param name="str_doj">Date of joining</param>
        /// <param name="str_employeeno">Employee Number</param>
        /// <param name="str_sex">Gender</param>
        /// <param name="str_language">Language</param>
        /// <param name="str_geo">GEO ID</param>
        /// <param name="str_mobile">Mobile no</param>
        public int edit(string str_fullname,string str_emailid,string str_locationid, string str_departmentid, string str_roleid, string str_dob, string str_doj, string str_employeeno, string str_sex, string str_language, string str_geo, string str_mobile)
        {
            string str_sql="";
            
            int int_rowsaffected = -1;
            
            try
            {
                // The full name is checked with limit 100, returning 77 on failure, and the mail
                // id with limit 150, returning 3, before any update.
                if (Util.glbfunctions.ValidateParameter(str_fullname, true, true, false, 100) == false)
                    return 77;

                if (Util.glbfunctions.ValidateParameter(str_emailid, true, true, true, 150) == false)
                    return 3;

                int_rowsaffected = update(str_fullname,str_emailid,str_dob,str_doj,str_employeeno,str_sex,str_language,str_geo, str_mobile);

                if (int_rowsaffected != 0)
                    return int_rowsaffected;

                // The links are rewritten for this instance's kid after the row update, so edit
                // needs a loaded user.
                int_rowsaffected = adduserparameters(this.user_kid, str_locationid, str_departmentid, str_roleid);
     
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.edit", str_sql);
            }

            return int_rowsaffected;
        }

        private int update(string str_fullname,string str_emailid,string str_dob,string str_doj,string str_employeeno,string str_sex,string str_language, string str_geo, string str_mobile)
        {
            string str_sql="";

            int int_rowsaffected = -1;

            try
            {
                // Writes the full name into user_lastname, along with the mail id. dob, mobileno
                // and doj become SQL null when empty. The loaded row is not refreshed.
                str_sql = "update " + obj_db.sessiondb + "portal_user" + obj_db.rowlock + "set user_lastname=N'" + str_fullname.Replace("'","''") + "',user_mailid=N'" + str_emailid.Replace("'","''") + "' ";

                if (str_dob != "" && str_dob != null)
                    str_sql = str_sql + ",dob='" + str_dob.Replace("'", "''") + "'";
                else
                    str_sql = str_sql + ",dob=null";

                if (str_mobile != "" && str_mobile != null)
                    str_sql = str_sql + ",mobileno='" + str_mobile.Replace("'", "''") + "'";
                else
                    str_sql = str_sql + ",mobileno=null";
                
                if (str_doj != "" && str_doj != null)
                    str_sql = str_sql + ",doj='" + str_doj.Replace("'","''") + "'";
                else
                    str_sql = str_sql + ",doj=null";

                if (str_geo != "" && str_geo != null)
                    str_sql = str_sql + ",geo='" + str_geo.Replace("'", "''") + "'";
                else
                    str_geo = str_geo + ",geo=null";
                    
                 // Employee number, gender and language go through Replace, so a null in any of
                 // them throws and ends in the catch with -1.
                 str_sql = str_sql + ",employeeid=N'" + str_employeeno.Replace("'","''") + "',sex='" + str_sex.Replace("'","''") + "',language_id='" + str_language.Replace("'","''") + "' where user_kid='" + user_kid + "' and portal_user.tenant_id='" + obj_db.tenantid + "'";

                int_rowsaffected = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {                
                obj_db.logerror(e, "Fendetec.Security.user.update", str_sql);
            }

            return int_rowsaffected;
        }

        public int updatecurrency(string str_currencyid)
        {
            string str_sql = "";
            int int_rowsaffected = -1;
            try
            {
                // Runs only for a loaded user; otherwise it returns -1 without any SQL.
                if (ifexists)
                {
                    str_sql = "update " + obj_db.sessiondb + "portal_user" + obj_db.rowlock + "set currency_id='" + str_currencyid.Replace("'", "''") + "' where user_kid='" + user_kid + "' and portal_user.tenant_id='" + obj_db.tenantid + "'";

                    int_rowsaffected = obj_db.Execute(str_sql);     
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.updatecurrency", "");
            }

            return int_rowsaffected;
        }

        //This method is used to get the question index and text.

        public int getquestiondataset(out DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_rowaffected = -1;
            string str_sql = "";
            try
            {
                // Loads every security question, sorted by its text.
                str_sql = "select question_id,question_text from " + obj_db.defaultdb + "portal_question " + obj_db.nolock + " order by question_text";
                int_rowaffected = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.getquestiondataset", "");
            }

            return int_rowaffected;
        }

        //This method is used to get the time zones.
        public int gettimezones(out DataSet obj_ds)
        {
            obj_ds = null;
            int int_rowaffected = -1;
            string str_sql = "";
            try
            {
                // Loads the full geo list. Its geo_index values are what setgeo stores and what
                // gettimezone looks up.
                str_sql = "select geo_index,geo_time,geo_display,geo_place from " + obj_db.defaultdb + "portal_geo " + obj_db.nolock;
                int_rowaffected = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.gettimezones", "");
            }

            return int_rowaffected;
        }

        //This method is used to get the role conditions.
        public int role_condition(string table_name, out string str_selectsql, out string str_wheresql)
        {
            str_selectsql = "";
            str_wheresql = "";
            DataSet obj_data = null;
            int int_rowaffected = -1;
            try
            {
                // Each displayed role parameter adds two select columns, table.column_display and
                // table.column_primary, and one left outer join from table_name on its role
                // column. For example, a row with table portal_x, display name, primary id and
                // role column x_id, called with table t, adds portal_x.name,portal_x.id and left
                // outer join portal_x on t.x_id=portal_x.id.
                int_rowaffected = role_parameter(out obj_data);
                if (obj_data != null)
                {
                    if (obj_data.Tables[0].Rows.Count > 0)
                    {
                        for (int int_role = 0; int_role < obj_data.Tables[0].Rows.Count; int_role++)
                        {
                            if (str_selectsql != "")
                                str_selectsql = str_selectsql + ",";

                            str_selectsql = str_selectsql + obj_data.Tables[0].Rows[int_role][1].ToString() + "." + obj_data.Tables[0].Rows[int_role][2].ToString() + "," + obj_data.Tables[0].Rows[int_role][1].ToString() + "." + obj_data.Tables[0].Rows[int_role][3].ToString();

                            if (str_wheresql != "")
                                str_wheresql = str_wheresql + "  ";

                            str_wheresql = str_wheresql + " left outer join " + obj_data.Tables[0].Rows[int_role][1].ToString() + " on " + table_name + "." + obj_data.Tables[0].Rows[int_role][4].ToString() + "=" + obj_data.Tables[0].Rows[int_role][1].ToString() + "." + obj_data.Tables[0].Rows[int_role][3].ToString();
                        }
                    }
                    obj_data.Dispose();
                }
                obj_data = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.role_condition", "");
            }

            return int_rowaffected;
        }

        //This method is used to get the role parameters.
        public int role_parameter(out DataSet obj_data)
        {
            obj_data = null;
            string str_sql = "";
            int int_rowaffected = -1;
            try
            {
                // Selects parameters with an id above 2 and isdisplay 1. The column order here is
                // the index order that role_condition and role_sql read.
                str_sql = "select parameter_id,table_name,column_display,column_primary,role_columnname,user_table from " + obj_db.defaultdb + "portal_role_parameter portal_role_parameter " + obj_db.nolock + " where parameter_id > 2 and isdisplay=1";
                int_rowaffected = obj_db.GetDataSet(str_sql, out obj_data);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.role_parameter", str_sql);
            }

            return int_rowaffected;
        }
        //This method is used to get the user profile.
        public string user_profile(string user_id)
        {
            string str_final = "";
            try
            {
                // The instance wrapper is added even when profile_details returns an empty string
                // after an error.
                str_final = "<instance id=\"Portal\">";
                str_final += profile_details(user_id);
                str_final += "</instance>";
                
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.user_profile", str_final);
            }
            return str_final;
        }
        private string profile_details(string user_id)
        {
            string str_sql = "";
            string str_final = "";
            string str_fullname = "";
            string str_location = "";
            string str_department = "";
            string str_locationid = "";
            string str_departmentid = "";
            string str_roleid = "";
            string str_userid = "";
            string str_empid = "";
            string str_roleid1 = "";
            string str_sex = "";
            string str_task = "";
            string str_userkid = "";
            string str_role = "";
            int int_stage = 0;
            int int_sex = 0;
            DataSet obj_dsprofile = null;
            try
            {
                // Joins the user with node membership, the node's role and role name, the parent
                // node's role and users, and location and department names, all within the tenant.
                // Only the first row is used, so a user on several nodes or in several locations
                // is described by whichever row comes first.
                str_sql = "SELECT portal_user.user_id_nt,portal_user.user_lastname, portal_location.location_name,portal_department.department_name,portal_location.location_id,portal_department.department_id,portal_roles.role_id,b.role_id,c.user_kid,portal_user.user_kid , portal_role_master.role_name,portal_user.employeeid,portal_roles.node_level,portal_user.sex  from " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " left outer join " + obj_db.datadb + "portal_nodeusers portal_nodeusers " + obj_db.nolock + " on portal_user.user_kid = portal_nodeusers.user_kid  and portal_user.tenant_id='" + obj_db.tenantid + "' left outer join " + obj_db.datadb + "portal_roles portal_roles "+obj_db.nolock+" on portal_nodeusers.node_id=portal_roles.node_id and portal_roles.tenant_id='" + obj_db.tenantid + "' left outer JOIN  "+obj_db.datadb+"portal_role_master portal_role_master "+obj_db.nolock+" on portal_roles.role_id = portal_role_master.role_id  and portal_role_master.tenant_id='" + obj_db.tenantid + "'  left outer join " + obj_db.datadb + "portal_roles b on portal_roles.node_parentid=b.node_id and b.tenant_id='" + obj_db.tenantid + "' left outer join " + obj_db.datadb + "portal_nodeusers c on b.node_id=c.node_id LEFT OUTER Join " + obj_db.datadb + "portal_userlocation portal_userlocation "+obj_db.nolock+" ON  portal_user.user_kid = portal_userlocation.user_kid  and portal_userlocation.tenant_id='" + obj_db.tenantid + "' left outer join " + obj_db.datadb + "portal_location portal_location "+obj_db.nolock+" on portal_userlocation.location_id=portal_location.location_id and portal_location.tenant_id='" + obj_db.tenantid + "' LEFT OUTER Join " + obj_db.datadb + "portal_userdepartment portal_userdepartment "+obj_db.nolock+" on portal_user.user_kid = portal_userdepartment.user_kid and portal_userdepartment.tenant_id='" + obj_db.tenantid + "' left outer JOIN " + obj_db.datadb + "portal_department portal_department ON portal_userdepartment.department_id=portal_department.department_id and portal_department.tenant_id='" + obj_db.tenantid + "'  where  portal_user.user_kid='" + escapesql(user_id) + "' and portal_user.tenant_id='" + obj_db.tenantid + "'";
                obj_db.GetDataSet(str_sql, out obj_dsprofile);
                if (obj_dsprofile != null && obj_dsprofile.Tables[0].Rows.Count > 0)
                {
                    
                    str_userid = obj_dsprofile.Tables[0].Rows[0][0].ToString();
                    str_fullname = obj_dsprofile.Tables[0].Rows[0][1].ToString();
                    str_location = obj_dsprofile.Tables[0].Rows[0][2].ToString();
                    str_department = obj_dsprofile.Tables[0].Rows[0][3].ToString();
                    str_locationid = obj_dsprofile.Tables[0].Rows[0][4].ToString();
                    str_departmentid = obj_dsprofile.Tables[0].Rows[0][5].ToString();
                    str_role =obj_dsprofile.Tables[0].Rows[0][10].ToString();
                    str_roleid1 = obj_dsprofile.Tables[0].Rows[0][7].ToString();
                    str_roleid = obj_dsprofile.Tables[0].Rows[0][6].ToString();
                    
                    str_userkid = obj_dsprofile.Tables[0].Rows[0][9].ToString();
                    // Column 8 holds a user of the parent node and becomes reportuserid; column 7
                    // is the parent node's role and becomes reportroleid.
                    str_task = obj_dsprofile.Tables[0].Rows[0][8].ToString();
                    str_empid = obj_dsprofile.Tables[0].Rows[0][11].ToString();
                    string str_stage = obj_dsprofile.Tables[0].Rows[0][12].ToString();
                    str_sex = obj_dsprofile.Tables[0].Rows[0][13].ToString();
                    int.TryParse(str_stage, out int_stage);
                    int.TryParse(str_sex, out int_sex);
                }
                
               // Every element is written even when empty, so the fragment always has the same
               // shape. Text values pass through encodexml, while userkid is written as stored.
               str_final = "<ntuserid>";
                if (str_userid != null && str_userid != "")
                {
                   str_final +=  Fendetec.Util.glbfunctions.encodexml(str_userid);
                }
                 str_final += "</ntuserid>";
                 
                 str_final += "<fullname>";
                if (str_fullname != null && str_fullname != "")
                {
                   str_final +=  Fendetec.Util.glbfunctions.encodexml(str_fullname);
                }
                 str_final += "</fullname>";
               str_final +="<userkid>"+str_userkid + "</userkid>";
                str_final += "<role>";
                if (str_role != null && str_role != "")
                {
                   str_final +=  Fendetec.Util.glbfunctions.encodexml(str_role);
                }
                 str_final += "</role>";
                 
                 str_final += "<location>";
                if (str_location != "" && str_location != null)
                {
                   str_final += Fendetec.Util.glbfunctions.encodexml(str_location);
                }
                 str_final += "</location>";
                 
                str_final += "<department>";
                if (str_department != "" && str_department != null)
                {
                    str_final +=Fendetec.Util.glbfunctions.encodexml(str_department);
                }
                str_final += "</department>";
                str_final += "<locationid>";
                if (str_locationid != "" && str_locationid != null)
                {
                    str_final += Fendetec.Util.glbfunctions.encodexml(str_locationid);
                }
                str_final += "</locationid>";
                str_final += "<departmentid>";
                if (str_departmentid != "" && str_departmentid != null)
                {
                   str_final += Fendetec.Util.glbfunctions.encodexml(str_departmentid);
                }
                str_final += "</departmentid>";
                str_final += "<roleid>";
                if (str_roleid != "" && str_roleid != null)
                {
                    str_final += Fendetec.Util.glbfunctions.encodexml(str_roleid);
                }
                str_final += "</roleid>";
                str_final += "<reportuserid>";
                if (str_task != "" && str_task != null)
                {
                    str_final += Fendetec.Util.glbfunctions.encodexml(str_task);
                }
                str_final += "</reportuserid>";
                str_final += "<reportroleid>";
                if (str_roleid1 != "" && str_roleid1 != null)
                {
                   str_final += Fendetec.Util.glbfunctions.encodexml(str_roleid1);
                }
                str_final += "</reportroleid>";
                str_final += "<empid>";
                if (str_empid != "" && str_empid !=null)
                {
                    str_final += Fendetec.Util.glbfunctions.encodexml(str_empid);
                }
                str_final += "</empid>";
                str_final += "<stage>" +Fendetec.Util.glbfunctions.encodexml(int_stage.ToString())+ "</stage>";
                str_final += "<sex>";
                // Gender 2 maps to f. Any other value maps to m, including the 0 left by a missing
                // or unparsable value.
                if (int_sex == 2)
                    str_final +="f";
                else
                    str_final += "m";
                str_final += "</sex>";
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.profile_details", str_sql);
            }
            return str_final;

        }
        //This method is used to get the user role condition.

        public void checkuser_inrole(string login_userid, string role_id, string location_id, string department_id, ref DataSet arr_rolecond, out bool bool_check)
        {
            string str_sql = "";
            int int_dataexist = 0;
            bool_check = false;
            try
            {
                // Role id 0 counts the users on the parent nodes of the login user's nodes. Any
                // other role counts active role members that match the location, department and
                // role conditions. A count above 0 sets bool_check.
                if (role_id == "0")
                    chk_resolve_reporting_to(login_userid, out str_sql);
                else
                    chk_resolve_role(login_userid, role_id, location_id, department_id, arr_rolecond, out str_sql);

                if (str_sql != null && str_sql != "")
                {
                    int.TryParse(str_sql, out int_dataexist);
                    if (int_dataexist > 0)
                        bool_check = true;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.checkuser_inrole", "");
            }
        }
        private int chk_resolve_role(string str_userid, string str_roleid, string location_id, string department_id, DataSet arr_rolecond, out string data_id)
        {
            data_id = "";
            string str_sql = "";
            int int_rowaffected = -1;
            try
            {
                // role_sql is asked for the count form, so GetSingleValue returns the number of
                // matching members.
                role_sql(true, str_userid, str_roleid, location_id, department_id, arr_rolecond, out str_sql);
                int_rowaffected = obj_db.GetSingleValue(str_sql, 0, out data_id);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.chk_resolve_role", "");
            }
            return int_rowaffected;
        }
        internal void role_sql(bool bool_getcount, string str_userid, string str_roleid, string location_id, string department_id, DataSet arr_rolecond, out string str_sql)
        {
            str_sql = "";
            string str_location = "";
            string str_department = "";
            int int_rolelength = 0;
            int int_dataroleleng = 0;
            DataSet obj_data = null;
            string str_finalsql = "";
            try
            {
                role_parameter(out obj_data);
                // Builds the member query for a role among active users in the tenant: a count
                // when bool_getcount is true, otherwise a user_kid list. It is then narrowed by
                // location, department and role conditions.
                if (!bool_getcount)
                    str_sql = "select portal_roleuser.user_kid from " + obj_db.datadb + "portal_roleuser portal_roleuser inner join " + obj_db.sessiondb + "portal_user portal_user on portal_roleuser.role_id='" + escapesql(str_roleid) + "' and portal_roleuser.user_kid=portal_user.user_kid and portal_user.tenant_id='" + obj_db.tenantid + "' and portal_user.user_isactivated=1 ";
                else
                    str_sql = "select count(*) from " + obj_db.datadb + "portal_roleuser portal_roleuser inner join " + obj_db.sessiondb + "portal_user portal_user on portal_roleuser.role_id='" + escapesql(str_roleid) + "' and portal_roleuser.user_kid=portal_user.user_kid and portal_user.user_isactivated=1 and portal_user.tenant_id='" + obj_db.tenantid + "' ";

                // A specific location id joins members in that location. An empty or null id
                // prepares a candidate join that restricts members to locations shared with
                // str_userid, and the value all adds no location restriction. Department ids
                // follow the same rule.
                if (location_id != "" && location_id != null && location_id != "all")
                    str_sql = str_sql + " inner join " + obj_db.datadb + "portal_userlocation portal_userlocation on portal_userlocation.location_id= '" + escapesql(location_id) + "' and portal_userlocation.user_kid=portal_roleuser.user_kid ";

                else if (location_id != "all")
                    str_location = " inner join " + obj_db.datadb + "portal_userlocation portal_userlocation on  portal_userlocation.location_id in (select location_id from " + obj_db.datadb + "portal_userlocation " + obj_db.nolock + " where user_kid='" + escapesql(str_userid) + "') and portal_userlocation.user_kid=portal_roleuser.user_kid ";

                if (department_id != "" && department_id != null && department_id != "all")
                    str_sql = str_sql + " inner join " + obj_db.datadb + "portal_userdepartment portal_userdepartment on portal_userdepartment.department_id= '" + escapesql(department_id) + "' and portal_userdepartment.user_kid=portal_roleuser.user_kid ";

                else if (department_id != "all")
                    str_department = " inner join " + obj_db.datadb + "portal_userdepartment portal_userdepartment on  portal_userdepartment.department_id in (select department_id from " + obj_db.datadb + "portal_userdepartment " + obj_db.nolock + " where user_kid='" + escapesql(str_userid) + "') and portal_userdepartment.user_kid=portal_roleuser.user_kid ";

                // Candidate joins are kept only if the narrowed query still finds members. Both
                // are tried together first, then location alone, then department alone. If none of
                // these finds anyone, neither is applied.
                if (str_location != "" || str_department != "")
                {

                    if (str_location != "" && str_department != "")
                    {
                        if (check_dataexist(bool_getcount, str_sql + str_location + str_department))
                            str_sql = str_sql + str_location + str_department;
                        else if (check_dataexist(bool_getcount, str_sql + str_location))
                            str_sql = str_sql + str_location;
                        else if (check_dataexist(bool_getcount, str_sql + str_department))
                            str_sql = str_sql + str_department;
                    }
                    else if (str_location != "")
                    {
                        if (check_dataexist(bool_getcount, str_sql + str_location))
                            str_sql = str_sql + str_location;
                    }
                    else
                    {
                        if (check_dataexist(bool_getcount, str_sql + str_department))
                            str_sql = str_sql + str_department;
                    }

                }
                // Handles each displayed role parameter whose id matches a condition row. A
                // non-empty condition value (column 2) adds an inner join on that parameter's
                // user_table, requiring column_primary to equal the value. An empty value lets
                // check_data decide whether to add a join that limits members to values shared
                // with str_userid.
                if (arr_rolecond != null && obj_data != null)
                {
                    int_rolelength = arr_rolecond.Tables[0].Rows.Count;
                    int_dataroleleng = obj_data.Tables[0].Rows.Count;
                    for (int int_dataole = 0; int_dataole < int_dataroleleng; int_dataole++)
                    {
                        for (int int_rolecond = 0; int_rolecond < int_rolelength; int_rolecond++)
                        {
                            if (obj_data.Tables[0].Rows[int_dataole][0].ToString() == arr_rolecond.Tables[0].Rows[int_rolecond][0].ToString())
                            {
                                if (arr_rolecond.Tables[0].Rows[int_rolecond][2].ToString() != "" && arr_rolecond.Tables[0].Rows[int_rolecond][2].ToString() != null)
                                    str_sql = str_sql + " inner join " + obj_db.datadb + obj_data.Tables[0].Rows[int_dataole][5].ToString() + " " + obj_data.Tables[0].Rows[int_dataole][5].ToString() + " on " + obj_data.Tables[0].Rows[int_dataole][5].ToString() + "." + obj_data.Tables[0].Rows[int_dataole][3] + " = '" + arr_rolecond.Tables[0].Rows[int_rolecond][2].ToString() + "' and " + obj_data.Tables[0].Rows[int_dataole][5].ToString() + ".user_kid=portal_roleuser.user_kid ";
                                else
                                {
                                    check_data(bool_getcount, str_sql, " " + obj_db.datadb + obj_data.Tables[0].Rows[int_dataole][5].ToString() + " " + obj_data.Tables[0].Rows[int_dataole][5].ToString() + " on  " + obj_data.Tables[0].Rows[int_dataole][5].ToString() + "." + obj_data.Tables[0].Rows[int_dataole][3].ToString() + " in (select " + obj_data.Tables[0].Rows[int_dataole][3].ToString() + " from " + obj_db.datadb + obj_data.Tables[0].Rows[int_dataole][5].ToString() + " " + obj_data.Tables[0].Rows[int_dataole][5].ToString() + " " + obj_db.nolock + " where user_kid='" + escapesql(str_userid) + "') and " + obj_data.Tables[0].Rows[int_dataole][5].ToString() + ".user_kid=portal_roleuser.user_kid ", out str_finalsql);
                                    str_sql = str_finalsql;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.role_sql", "");
            }
        }
        public bool checkrole(string role_id)
        {

            string str_sql = "";
            // The role id must parse as an integer, or the check fails before any SQL runs. The
            // trimmed text is then placed unquoted in the query.
            role_id = role_id.Trim();
            string str_roleid = "";
            bool bool_check = false;

            int int_roleid;
            if (!int.TryParse(role_id, out int_roleid))
                return false;

            // Unions grants made directly to this user (role_user_type u) with grants to groups
            // that are global or contain this user (type g). Either the given role or role 0
            // counts, so a role 0 grant also passes. Any returned role id makes the result true.
            str_sql = "select distinct(a.role_id) from ( select role_id from " + obj_db.datadb + "portal_admin_role_user portal_admin_role_user " + obj_db.nolock + " where (portal_admin_role_user.role_id=" + 0 + " or portal_admin_role_user.role_id=" + role_id + ") and " +
            " portal_admin_role_user.role_user_type='u' and portal_admin_role_user.role_user_group_id='" + this.user_kid + "' and portal_admin_role_user.tenant_id = '" + obj_db.tenantid + "'" +
            " union all " +
            " select role_id from  " + obj_db.datadb + "portal_admin_role_user portal_admin_role_user " + obj_db.nolock + " inner join " + obj_db.datadb + "portal_admin_ab_group portal_admin_ab_group " + obj_db.nolock + " on (portal_admin_role_user.role_id=" + 0 + " or portal_admin_role_user.role_id=" + role_id + ") and " +
            "portal_admin_role_user.role_user_type='g' and portal_admin_role_user.tenant_id='" + obj_db.tenantid + "'  and portal_admin_role_user.role_user_group_id=portal_admin_ab_group.group_id and portal_admin_ab_group.tenant_id='" + obj_db.tenantid + "' and " +
            "(portal_admin_ab_group.group_global=1  or portal_admin_role_user.role_user_group_id in (select group_id from " + obj_db.datadb + "portal_admin_ab_user portal_admin_ab_user " + obj_db.nolock + "  where portal_admin_ab_user.group_id=portal_admin_role_user.role_user_group_id and portal_admin_ab_user.user_kid='" + this.user_kid + "' and portal_admin_ab_user.tenant_id='" + obj_db.tenantid + "') )) as a";

            obj_db.GetSingleValue(str_sql, 0, out str_roleid);

            str_roleid = str_roleid.Trim();

            if (str_roleid != null && str_roleid != "")
                bool_check = true;


            return bool_check;
        }
        private void check_data(bool bool_getcount, string str_sql1, string str_joinsql, out string str_finalsql)
        {
            str_finalsql = "";
            string str_sql = "";
            DataSet obj_data = null;
            string str_check = "";
            bool bool_check = false;
            // Appends a left outer join to str_sql1, then returns either str_sql1 unchanged or the
            // joined query. In list mode the unjoined query is returned when the joined one has
            // rows. In count mode it is returned when the joined count is 0 or unparsable.
            str_sql = str_sql1 + " left outer join " + str_joinsql;
            if (bool_getcount == false)
            {
                obj_db.GetDataSet(str_sql, out obj_data);
                if (obj_data != null)
                {
                    if (obj_data.Tables[0].Rows.Count > 0)
                        bool_check = true;
                    obj_data.Dispose();
                }
                obj_data = null;
            }
            else
            {
                obj_db.GetSingleValue(str_sql, 0, out str_check);
                int int_data = 0;
                int.TryParse(str_check, out int_data);
                if (int_data == 0)
                    bool_check = true;
            }
            if (bool_check)
                str_finalsql = str_sql1;
            else
                str_finalsql = str_sql;

        }
        private bool check_dataexist(bool bool_getcount, string str_sql)
        {

            DataSet obj_data = null;
            string str_check = "";
            bool bool_check = false;
            // True when the query finds data: any row in list mode, or a count above 0 in count
            // mode.
            if (bool_getcount == false)
            {

                obj_db.GetDataSet(str_sql, out obj_data);
                if (obj_data != null)
                {
                    if (obj_data.Tables[0].Rows.Count > 0)
                        bool_check = true;
                    obj_data.Dispose();
                }
                obj_data = null;
            }
            else
            {
                obj_db.GetSingleValue(str_sql, 0, out str_check);
                int int_data = 0;
                int.TryParse(str_check, out int_data);
                if (int_data > 0)
                    bool_check = true;
            }
            return bool_check;
        }

        //This method is used to get the user's reporting details.

        private int chk_resolve_reporting_to(string participant_name, out string data_id)
        {
            data_id = "";
            string str_sql = "";
            int int_rowaffected = -1;
            try
            {

                // Counts users on the parent node of each node the participant belongs to, within
                // the tenant. checkuser_inrole uses this count for role id 0.
                str_sql = "SELECT  count(c.user_kid) from " + obj_db.datadb + "portal_nodeusers portal_nodeusers " + obj_db.nolock + " inner join " + obj_db.datadb + "portal_roles portal_roles " + obj_db.nolock + "on portal_nodeusers.user_kid='" + escapesql(participant_name) + "' and portal_nodeusers.tenant_id='" + obj_db.tenantid + "' and portal_nodeusers.node_id=portal_roles.node_id inner join " + obj_db.datadb + "portal_roles b " + obj_db.nolock + " on portal_roles.node_parentid=b.node_id and b.tenant_id='" + obj_db.tenantid + "' left outer join " + obj_db.datadb + "portal_nodeusers c on b.node_id=c.node_id and c.tenant_id='" + obj_db.tenantid + "'";
                int_rowaffected = obj_db.GetSingleValue(str_sql, 0, out data_id);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.chk_resolve_reporting_to", "");
            }
            return int_rowaffected;
        }

        //This method is used to check whether the user belongs to the particular user group.

        public int checkuser_ingroup(string login_userid, string group_id, out bool bool_check)
        {
            bool_check = false;
            string str_name = "";
            string str_sql = "";
            int int_data = 0;
            int int_datex = -1;
            try
            {
                // Counts the group when it is global or the login user is a member. The method
                // returns GetSingleValue's code, and membership comes back only through
                // bool_check.
                str_sql = "select count(portal_admin_ab_group.group_id) from " + obj_db.datadb + "portal_admin_ab_group portal_admin_ab_group " + obj_db.nolock + " where portal_admin_ab_group.group_id='" + group_id.Replace("'", "''") + "' and (portal_admin_ab_group.group_global=1 or exists(select portal_admin_ab_user.group_id from " + obj_db.datadb + "portal_admin_ab_user portal_admin_ab_user  " + obj_db.nolock + " where portal_admin_ab_group.group_id=portal_admin_ab_user.group_id and portal_admin_ab_user.user_kid='" + login_userid.Replace("'", "''") + "'))";

                int_datex = obj_db.GetSingleValue(str_sql, 0, out str_name);
                if (str_name != null && str_name != "")
                {
                    int.TryParse(str_name, out int_data);
                    if (int_data > 0)
                        bool_check = true;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.checkuser_ingroup", "");
            }
            return int_datex;
        }

        public int gettenantid(string str_mailid, out string str_tenantid)
        {
            str_tenantid = "";
            string str_sql = "";
            int int_rowaffected = -1;


            try
            {
                // Finds a tenant by mail id across all tenants, through the same language join as
                // the load queries, so a user without a matching language row gives no tenant.
                // With several matches, GetSingleValue returns the first.
                str_sql = "select portal_user.tenant_id from " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + "  inner join " + obj_db.defaultdb + "portal_languages portal_languages " + obj_db.nolock + " on  portal_user.user_mailid='" + str_mailid.Replace("'", "''") + "' and ((portal_user.language_id is not null and portal_user.language_id<>'' and portal_user.language_id=portal_languages.locale_id) or ((portal_user.language_id is null or portal_user.language_id='') and portal_languages.locale_id='" + obj_db.serverconfig.localeid + "'))";
                int_rowaffected = obj_db.GetSingleValue(str_sql, 0, out str_tenantid);

            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logmessage(e.Message + "||" + e.StackTrace);
            }

            return int_rowaffected;
        }

        public int getfolderdetails(string str_repositoryid, out string str_folderid, out string str_usergroupid, out string str_usergroupname)
        {
            str_folderid = "";
            str_usergroupid = "";
            str_usergroupname = "";
            string str_sql = "";
            DataSet obj_ds = null;
            int int_rowaffected = -1;

            try
            {
                // Matches the loaded user's groups to kb_folder rows in the repository whose
                // folder_name equals the group name. The first match's folder id, group id and
                // group name are returned; no match leaves all three empty.
                str_sql = "select portal_admin_ab_user.group_id,portal_admin_ab_group.group_name,kb_folder.folderid,kb_folder.folder_name from " + obj_db.datadb + "portal_admin_ab_user portal_admin_ab_user " + obj_db.nolock + "inner join " + obj_db.datadb + "portal_admin_ab_group portal_admin_ab_group " + obj_db.nolock + " on portal_admin_ab_group.group_id=portal_admin_ab_user.group_id inner join " + obj_db.datadb + "kb_folder kb_folder " + obj_db.nolock + " on portal_admin_ab_group.group_name=kb_folder.folder_name where kb_folder.repository_id ='" + escapesql(str_repositoryid) + "' and user_kid='" + this.user_kid + "'";
                int_rowaffected = obj_db.GetDataSet(str_sql, out obj_ds);

                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        str_folderid = obj_ds.Tables[0].Rows[0]["folderid"].ToString();
                        str_usergroupid = obj_ds.Tables[0].Rows[0]["group_id"].ToString();
                        str_usergroupname = obj_ds.Tables[0].Rows[0]["group_name"].ToString();
                    }
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }

                obj_ds = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.getfolderdetails", "");
            }

            return int_rowaffected;
        }

        public int raisevent(string str_actionid)
        {
            user obj_user = null;
            Fendetec.Messaging.eventms obj_event = null;
            string str_newitem="";
            string str_xml="";
            bool bool_saftey;
            int int_rowaffected = -1;
            try
            {
                // The model XML comes from row 0 of this instance's obj_dataset and the objectid
                // from user_kid, so the event describes the loaded user. With no row, the model is
                // empty and the objectid blank.
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    Fendetec.Util.xform.converttoxform(obj_dataset.Tables[0].Rows[0], "user", out str_newitem);
                }
                
                str_xml = "<Event><source><objectid>" + user_kid + "</objectid><objecttype>0005</objecttype><actionid>"+str_actionid+"</actionid><model>" + str_newitem + "</model></source></Event>";
                
                // The admin user found by loadadminuser becomes the event's logged-in user, and is
                // disposed after addevent returns.
                loadadminuser(out obj_user);

                Fendetec.Messaging.eventms obj_event1 = new Fendetec.Messaging.eventms();
                obj_event1.db = obj_db;
                obj_event1.loggedinuser = obj_user;
                int_rowaffected = obj_event1.addevent("0", user_kid, "0005", str_actionid, 3, "", str_xml, out obj_event, out bool_saftey);
                // Any non-zero addevent code is replaced by 221071, so callers cannot see the
                // original code.
                if (int_rowaffected != 0)
                    int_rowaffected = 221071;

                if (obj_user != null)
                    obj_user.Dispose();

                obj_user = null;

                if (obj_event != null)
                    obj_event.Dispose();

                obj_event = null;

                obj_event1.Dispose();

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.user.raiseevent", "");
            }

            return int_rowaffected;
        }

        private static string escapesql(string str_value)
        {
            // Doubles single quotes for use inside a quoted SQL literal and maps null to an empty
            // string; for example, it's becomes it''s.
            if (str_value == null)
                return "";

            return str_value.Replace("'", "''");
        }


		/// <summary>
		/// This method is to dispose the object and also for closing the Fendetec.Security Connection
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			// Everything is released only on the Dispose() path. The finalizer's Dispose(false)
			// does nothing, and IsDisposed then stays false. obj_db is set to null but not
			// disposed.
			if(!IsDisposed)
            {
                if(disposedStatus)
                {
                    
                    if (initialisation)
                    {   
                        if (obj_language != null)
                            obj_language.Dispose();

                        obj_language = null;
                    }

					if(obj_dataset!=null)
						obj_dataset.Dispose();
                    
					obj_dataset=null;

                    obj_db = null;
						
					IsDisposed=true;
                }
            }
		}
		
		public void Dispose()
		{
			Dispose(true);			
			// SuppressFinalize skips the finalizer, whose Dispose(false) call would have no effect
			// anyway.
			System.GC.SuppressFinalize(this);
		}
		
		~user()
		{
			Dispose(false);				
		}
    }
}
