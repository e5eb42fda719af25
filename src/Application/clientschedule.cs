/*
 * Loads one schedule row from appl_schedule, either by id through load or by copying a row out of
 * a parent dataset through datarow, and exposes its 31 columns as properties read by position.
 * invoke runs the schedule. It expands the markers in the stored SQL, executes it, and treats each
 * result row as a source record that carries its own repeat settings. For each record it takes the
 * record's XML, may create a form or workflow from it, and writes run dates, error text and status
 * back into the record inside a transaction. Failures are stamped on the schedule row through
 * logerror. db and loggedinuser must be set before load or invoke, because both reach obj_db at
 * once.
 */
using System;
using System.Linq;
using Fendetec.Messaging;
using System.Xml;

namespace Fendetec.Application
{
    public class clientschedule:IDisposable 
    {
        /// <summary>
        /// Database helper used for the queries, transactions and error logging here; load, invoke
        /// and logerror all dereference it.
        /// </summary>
        private Util.karomidb obj_db = null;
        /// <summary>
        /// User handed to most helper objects created here; addform acts as the schedule's creator
        /// instead, but still takes its status text language from this user.
        /// </summary>
        private Security.user obj_user = null;
        /// <summary>
        /// Holds the schedule row that the properties read from row 0 of the first table; null
        /// until load or datarow runs.
        /// </summary>
        private System.Data.DataSet obj_dataset = null;
        /// <summary>
        /// Set only by Dispose(true), so a second Dispose call does nothing.
        /// </summary>
        private bool IsDisposed = false;

        public clientschedule()
        {

        }

        public Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }


        /// <summary>
        /// Clones the parent's schema without its data and imports just this row, so the object
        /// holds its own copy of the row. The parent's first table must use the selectedcolumn
        /// order, because every property reads by index.
        /// </summary>
        internal void datarow(ref System.Data.DataSet obj_parentdataset, ref System.Data.DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// Column list for load. Its order is the contract for the properties below, which read by
        /// position (schedule_id is 0, error_text is 30), so a column added or moved here needs the
        /// matching property's index changed too.
        /// </summary>
        public string selectedcolumn
        {
            get
            {
                return " schedule_id,schedule_name,dest_objecttype,dest_objectid,source_objecttype,source_objectid,creator_id,startdate,enddate,previous_date,next_date,created_date,sch_sql,errorparam,errorstatusid," +
                         "repeat_type,every_repeat,every_frequency,specific_type,specific_hour,specific_monday,specific_tuesday,specific_wednesday,specific_thursday,specific_friday,specific_saturday,specific_sunday,specific_date," +
                         "iserror,error_no,error_text";
            }
        }

        /// <summary>
        /// Returns null rather than an empty string when no row is loaded. The other string
        /// properties follow the same rule, except error_no and error_text, which return an empty
        /// string.
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }

                return null;
            }
        }

        public string name
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }

                return null;
            }
        }

        public string destinationobjecttype
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }

                return null;
            }
        }

        public string destinationobjectid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }

                return null;
            }
        }

        public string sourceobjecttype
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }

                return null;
            }
        }

        public string sourceobjectid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                }

                return null;
            }
        }

        public string creatorid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                }

                return null;
            }
        }

        public string startdateparameter
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                }

                return null;
            }
        }

        public string enddateparameter
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                }

                return null;
            }
        }

        /// <summary>
        /// invoke passes this value, like nextdateparameter, errorparam and errorstatusid, through
        /// getparameter and keeps only the second dot-separated part as an XML element name.
        /// </summary>
        public string previousdateparameter
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][9].ToString();
                }

                return null;
            }
        }

        public string nextdateparameter
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][10].ToString();
                }

                return null;
            }
        }

        public string createddate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][11].ToString();
                }

                return null;
            }
        }

        public string schedulesql
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][12].ToString();
                }

                return null;
            }
        }

        public string errorparam
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][13].ToString();
                }

                return null;
            }
        }

        public string errorstatusid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][14].ToString();
                }

                return null;
            }
        }

        public string repeattype
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][15].ToString();
                }

                return null;
            }
        }

        public string everyrepeat
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][16].ToString();
                }

                return null;
            }
        }

        public string everyfrequency
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][17].ToString();
                }

                return null;
            }
        }

        public string specifictype
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][18].ToString();
                }

                return null;
            }
        }

        public string specifichour
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][19].ToString();
                }

                return null;
            }
        }

        public string specificmonday
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][20].ToString();
                }

                return null;
            }
        }

        public string specifictuesday
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][21].ToString();
                }

                return null;
            }
        }

        public string specificwednesday
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][22].ToString();
                }

                return null;
            }
        }

        public string specificthursday
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][23].ToString();
                }

                return null;
            }
        }

        public string specificfriday
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][24].ToString();
                }

                return null;
            }
        }

        public string specificsaturday
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][25].ToString();
                }

                return null;
            }
        }

        public string specificsunday
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][26].ToString();
                }

                return null;
            }
        }

        public string specificdate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][27].ToString();
                }

                return null;
            }
        }

        /// <summary>
        /// Reads column 28 as an integer. No row, a null column (DBNull turns into an empty string)
        /// or any non-integer text all give 0, and clientschedulecheck invokes only schedules where
        /// this is 0.
        /// </summary>
        public int iserror
        {
            get
            {
                int intvalue = 0;
                if (ifexists)
                {
                    if (!int.TryParse(obj_dataset.Tables[0].Rows[0][28].ToString(), out intvalue))
                    {
                        intvalue = 0;
                    }
                }

                return intvalue;
            }
        }


        public string error_no
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][29].ToString();
                }

                return "";
            }
        }

        public string error_text
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][30].ToString();
                }

                return "";
            }
        }

        /// <summary>
        /// True only when a dataset is loaded and its first table has at least one row; the column
        /// properties and invoke check it before touching row 0.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        return true;
                    }
                }

                return false;
            }
        }


        /// <summary>
        /// Returns the GetDataSet code, or -1 when building the query or the call throws. A null id
        /// throws inside Replace and so also gives -1. Doubling single quotes keeps the id inside
        /// its string literal.
        /// </summary>
        public int load(string str_scheduleid)
        {
            string query = "";
            int retvalue = -1;

            try
            {
                query = " select " + selectedcolumn  + " from " + obj_db.configdb + "appl_schedule appl_schedule " + obj_db.nolock +
                        " where appl_schedule.schedule_id = '" + str_scheduleid.Replace("'", "''") + "'";

                retvalue = obj_db.GetDataSet(query, out obj_dataset);
         }
	        catch (Exception ex)
	        {
                obj_db.logerror(ex, "Fendetec.Application.clientschedule.load", query);
	        }

            return retvalue;
        }


        /// <summary>
        /// Runs str_sql through a placeholder object that carries this user and database, and
        /// returns formatsql's code; invoke stops and records any nonzero code.
        /// </summary>
        private int getformattedsql(string str_sql, out string str_formattedsql)
        {
            str_formattedsql = "";
            int retvalue = 0;
            placeholder obj_placeholder = new placeholder();
            obj_placeholder.loggedinuser = obj_user;
            obj_placeholder.db = obj_db;
            retvalue = obj_placeholder.formatsql(str_sql, out str_formattedsql);
            obj_placeholder.Dispose();
            return retvalue;
        }

        /// <summary>
        /// For a source type of 2101, the stored SQL's {viewsql} marker is replaced with the source
        /// view's SQL from getviewsql. Any other type returns the stored SQL unchanged, markers
        /// included. With no row loaded the result is null.
        /// </summary>
        public string getschedulesql
        {
            get
            {
                string retvalue = "";
                string viewsql = "";
                if (sourceobjecttype == "2101")
                {
                    viewsql = getviewsql();
                    retvalue = schedulesql;
                    retvalue = retvalue.Replace("{viewsql}", viewsql);
                }
                else
                {
                    retvalue = schedulesql;
                }

                return retvalue;
            }
        }


        /// <summary>
        /// Source type as invoke sees it. A 2101 source is loaded as a clientview and the view's
        /// own objecttype is used. Any other source type is returned as stored, and the result is
        /// empty when no row is loaded.
        /// </summary>
        private string objecttype
        {
            get
            {
                string identifier = "";
                if (ifexists)
                {
                    if (sourceobjecttype == "2101")
                    {//View
                        clientview obj_view = new clientview();
                        obj_view.loggedinuser = obj_user;
                        obj_view.db = obj_db;
                        obj_view.load(sourceobjectid);
                        identifier = obj_view.objecttype;
                        obj_view.Dispose();
                    }
                    else
                    {
                        identifier = sourceobjecttype;
                    }
                }

                return identifier;
            }
        }

        /// <summary>
        /// Marks this schedule failed in appl_schedule. It sets iserror=1, the given error number,
        /// and the given text followed by the database helper's current error description, matching
        /// the row by id. Quotes are doubled in each value, and a null number, description or id
        /// falls back to empty text. A failure of this update is itself only written to the
        /// database log.
        /// </summary>
        private void logerror(string str_errorno, string str_errortext)
        {
            string query = "";
            try
            {
                query = "update " + obj_db.configdb + "appl_schedule set iserror=1,error_no=N'" + (str_errorno ?? "").Replace("'", "''") + "',error_text=N'" + str_errortext.Replace("'","''") + " " + (obj_db.error.description ?? "").Replace("'", "''") + "' where schedule_id = '" + (id ?? "").Replace("'", "''") + "'";
                obj_db.Execute(query);
            }
	        catch (Exception ex)
	        {
                obj_db.logerror(ex, "Fendetec.Application.clientschedule.logerror", "Schedule name : " + name + query);
	        }
        }

        /// <summary>
        /// Returns 2013 at once when no schedule row is loaded. An empty schedule SQL returns -1
        /// without doing any work. Otherwise the result is the code of the last step run, so an
        /// early row's failure can be replaced by a later row's 0. Failures are also stamped on the
        /// schedule row through logerror.
        /// </summary>
        public int invoke()
        {
            int retvalue = -1;
            string query = "";
            string getsql = "";
            string destsql = "";
            string objectid = "";
            string destoject = "";
            string objecttype = "";
            string previousdate = "";
            string nextdate = "";
            string errormessage = "";
            string creatorid = "";
            int repeattype = 0;
            string repeattypevalue = "";
            string repeatfrequency = "";
            string repeatfrequencytype = "";
            string specifictype = "";
            string specifichour = "";
            string monday = "";
            string tuesday = "";
            string wednesday = "";
            string thursday = "";
            string friday = "";
            string saturday = "";
            string sunday = "";
            string specificdate = "";
            System.Data.DataSet dataset = null;

            try
            {

                if (!ifexists)
                {
                    return 2013;
                }

                // Maps the source type to the type passed to getdataxml and updateparameter: 1702
                // becomes 1703, 2001 becomes 2002, 9001 becomes 9011, and any other type passes
                // through. updateparameter writes only for 1703, so only sources whose type is
                // 1702 or 1703 get their parameters updated.
                objecttype = this.objecttype;
                destoject = objecttype;
                if (objecttype == "1702")
                {
                    destoject = "1703";
                }
                else if (objecttype == "2001")
                {
                    destoject = "2002";
                }
                else if (objecttype == "9001")
                {
                    destoject = "9011";
                }

                getsql = getschedulesql;

                if (getsql != "")
                {
                    string tablename = "";
                    // Finds the table name of the source form version's top node (node_parentid
                    // '0'), so that {fmastertable} markers in the schedule SQL can be replaced
                    // before placeholder formatting.
                    obj_db.GetSingleValue("select table_name from " + obj_db.configdb + "form_tables  " + obj_db.nolock + " where form_version_id='" + (sourceobjectid ?? "").Replace("'", "''") + "' and node_parentid='0'", 0, out tablename);
                    getsql = replaceformplaceholder(getsql, tablename);  //Replace the tablename with {fmastertable} to be used in placeholders.
                    retvalue = getformattedsql(getsql, out query);
                    // A nonzero code from formatsql, or from GetDataSet below, is stored as the
                    // schedule's error number and returned before any row is processed.
                    if (retvalue != 0)
                    {
                        logerror(retvalue.ToString(), "");
                        return retvalue;
                    }
                    retvalue = obj_db.GetDataSet(query, out dataset);
                    if (retvalue != 0)
                    {
                        logerror(retvalue.ToString(), "");
                        return retvalue;
                    }
                    // A null or empty result ends the run with retvalue 0 from GetDataSet.
                    if (dataset != null)
                    {
                        if (dataset.Tables[0].Rows.Count > 0)
                        {
                            // Each result row must supply at least 19 columns in a fixed order.
                            // Column 0 is the source record id and 1 the creator id. Columns 6 to
                            // 18 are the repeat type, every-repeat count, frequency type, specific
                            // type, hour, the seven weekday flags from Monday, and the day of
                            // month. Columns 2 to 5 are not read.
                            for (int rowcount = 0; rowcount < dataset.Tables[0].Rows.Count; rowcount++)
                            {
                                // Clears every per-row value so nothing from the previous result
                                // row carries into this one, such as an error message from an
                                // earlier createinstance.
                                objectid = "";
                                destsql = "";
                                nextdate = "";
                                errormessage = "";
                                creatorid = "";
                                repeattypevalue = "";
                                repeatfrequency = "";
                                repeatfrequencytype = "";
                                specifictype = "";
                                specifichour = "";
                                monday = "";
                                tuesday = "";
                                wednesday = "";
                                thursday = "";
                                friday = "";
                                saturday = "";
                                sunday = "";
                                specificdate = "";

                                objectid = dataset.Tables[0].Rows[rowcount][0].ToString();
                                creatorid = dataset.Tables[0].Rows[rowcount][1].ToString();
                                repeattypevalue = dataset.Tables[0].Rows[rowcount][6].ToString();
                                repeatfrequency = dataset.Tables[0].Rows[rowcount][7].ToString();
                                repeatfrequencytype = dataset.Tables[0].Rows[rowcount][8].ToString();
                                specifictype = dataset.Tables[0].Rows[rowcount][9].ToString();
                                specifichour = dataset.Tables[0].Rows[rowcount][10].ToString();
                                monday = dataset.Tables[0].Rows[rowcount][11].ToString();
                                tuesday = dataset.Tables[0].Rows[rowcount][12].ToString();
                                wednesday = dataset.Tables[0].Rows[rowcount][13].ToString();
                                thursday = dataset.Tables[0].Rows[rowcount][14].ToString();
                                friday = dataset.Tables[0].Rows[rowcount][15].ToString();
                                saturday = dataset.Tables[0].Rows[rowcount][16].ToString();
                                sunday = dataset.Tables[0].Rows[rowcount][17].ToString();
                                specificdate = dataset.Tables[0].Rows[rowcount][18].ToString();
                                // A missing or non-numeric repeat type counts as 0, which takes
                                // the non-repeating branch below.
                                if (!int.TryParse(repeattypevalue, out repeattype))
                                {
                                    repeattype = 0;
                                }

                                // With an empty record id, destsql stays empty; LoadXml in
                                // updateparameter then throws and its catch logs the failure.
                                if (objectid != "")
                                {
                                    Fendetec.Global.objects obj_objects = new Fendetec.Global.objects();
                                    obj_objects.db = obj_db;
                                    obj_objects.loggedinuser = obj_user;
                                    // The record's XML fetched here serves twice: as the data
                                    // copied into a new form or workflow, and as the document
                                    // whose parameter nodes updateparameter rewrites.
                                    obj_objects.getdataxml(objectid, destoject, out destsql);
                                    obj_objects.Dispose();
                                }
                                //Operation to insert a new instance of the form /schedule.
                                if (repeattype == 1 || repeattype == 2)
                                {
                                    // The next run is computed from now, because an empty
                                    // str_nextdate is passed. If the settings fail validation,
                                    // this row gets no new instance and no parameter update, and
                                    // retvalue keeps getnextdate's error code.
                                    DateTime nxtdate;
                                    retvalue = getnextdate(repeattypevalue, repeatfrequency, repeatfrequencytype, specifictype, specifichour, monday, tuesday, wednesday, thursday, friday, saturday, sunday, specificdate, "", out nxtdate);
                                    if (retvalue == 0)
                                    {
                                        // Both dates are formatted with the database's
                                        // LInputDateFormat and locale before they are written into
                                        // the record XML.
                                        Util.date.systemtoinput(nxtdate, obj_db.LInputDateFormat, obj_db.locale, out nextdate);
                                        Util.date.systemtoinput(System.DateTime.Now, obj_db.LInputDateFormat, obj_db.locale, out previousdate);
                                        // Only createinstance's error text goes forward, as the
                                        // error parameter value. The status written is retvalue,
                                        // which is 0 at this point.
                                        createinstance(objectid, creatorid, destinationobjecttype, destinationobjectid, destsql, out errormessage);
                                        retvalue = updateparameter(destsql, objectid, destoject, getparameter(nextdateparameter), nextdate, getparameter(previousdateparameter), previousdate, getparameter(errorparam), errormessage, getparameter(errorstatusid), retvalue);
                                        if (retvalue != 0)
                                        {
                                            logerror(retvalue.ToString(), "");
                                        }
                                    }
                                }
                                else
                                {
                                    // Non-repeating rows only stamp the previous date, formatted
                                    // with InputDateFormat, and an empty error text. The empty
                                    // next-date name makes updatexmlparameter skip that node, and
                                    // the status written is the current retvalue.
                                    Util.date.systemtoinput(System.DateTime.Now, obj_db.InputDateFormat, obj_db.locale, out previousdate);
                                    retvalue = updateparameter(destsql, objectid, destoject, "", "", getparameter(previousdateparameter), previousdate, getparameter(errorparam), errormessage, getparameter(errorstatusid), retvalue);
                                    if (retvalue != 0)
                                    {
                                        logerror(retvalue.ToString(), "");
                                    }
                                }
                            }
                        }
                        dataset.Dispose();
                    }


                    dataset = null;
                }
         }
	        catch (Exception ex)
	        {
                // Any exception marks the schedule failed with error number -1 and the exception
                // message, then logs it with the schedule name; retvalue keeps whatever code it
                // had.
                logerror("-1", ex.Message.ToString());
                obj_db.logerror(ex, "Fendetec.Application.clientschedule.invoke", "Schedule name : " + name);
	        }

            return retvalue;
        }

        /// <summary>
        /// Replaces every {fmastertable} marker with the given table name; a null table name
        /// removes the markers.
        /// </summary>
        private string replaceformplaceholder(string str_input, string str_masterkey)
        {
            return str_input.Replace("{fmastertable}", str_masterkey);
        }


        /// <summary>
        /// Returns the second dot-separated part of a stored parameter name, so "f.duedate" gives
        /// "duedate" and "a.b.c" gives "b". Null, empty or undotted input gives an empty string,
        /// which makes updatexmlparameter skip that node.
        /// </summary>
        private string getparameter(string str_parameter)
        {
            string parameter = "";
            if (str_parameter != "")
            {
                if (str_parameter != null)
                {
                    string[] param = str_parameter.Split('.');
                    if (param != null)
                    {
                        if (param.Length > 1)
                        {
                            parameter = param[1].ToString();
                        }
                    }
                }
            }

            return parameter;
        }

        /// <summary>
        /// Loads the view named by sourceobjectid and returns its complete data SQL for the
        /// {viewsql} substitution, less the view's order by, which a derived table may not hold.
        /// </summary>
        private string getviewsql()
        {
            string viewsql = "";
            clientview obj_view = new clientview();
            obj_view.db = obj_db;
            obj_view.loggedinuser = obj_user;
            obj_view.load(sourceobjectid);
            obj_view.getcompletedatasql(out viewsql);
            // Only an exact trailing " order by " plus the view's ordersql is cut. With "select a
            // from t order by a" and ordersql "a" the result is "select a from t"; any other
            // ending is left as it is.
            string str_order = " order by " + obj_view.ordersql;
            if (viewsql.EndsWith(str_order))
                viewsql = viewsql.Substring(0, viewsql.Length - str_order.Length);
            obj_view.Dispose();
            return viewsql;
        }


        /// <summary>
        /// Writes the schedule's run values into the record XML. When any node changed, it saves
        /// the matching instance back through the form's check-out, update and check-in cycle
        /// inside one database transaction. Only the 1703 object type is handled, with the form
        /// loaded by str_objectid. A str_xml that is not well-formed throws in LoadXml and is
        /// logged by the catch.
        /// </summary>
        private int updateparameter(string str_xml, string str_objectid, string str_objecttype, string str_nextdateparam, string str_nextvalue, string str_prevdateparam, string str_prevvalue,
                                    string str_errorparam, string str_errorvalue, string str_errorstatusid, int int_statusid)
        {
            int retvalue = -1;
            Forms.formdata obj_form = null;
            XmlDocument xmldoc_instance = null;
            bool bool_update = false;
            bool bool_intran = false;
            try
            {
                xmldoc_instance = new XmlDocument();
                xmldoc_instance.LoadXml(str_xml);

                if (str_objecttype == "1703")
                {
                    obj_form = new Forms.formdata();
                    obj_form.db = obj_db;
                    obj_form.loggedinuser = obj_user;
                    obj_form.load(str_objectid);
                    updatexmlparameter(ref xmldoc_instance, str_nextdateparam, str_nextvalue, str_prevdateparam, str_prevvalue, str_errorparam, str_errorvalue, str_errorstatusid, int_statusid, out bool_update);
                    // Nothing is saved, and no transaction opened, when none of the named nodes
                    // exist in the XML.
                    if (bool_update)
                    {
                        // bool_intran tells the catch block whether a transaction is open, so an
                        // exception rolls back only a transaction this method began.
                        obj_db.begintran();
                        bool_intran = true;
                        retvalue = obj_form.checkout();
                        if (retvalue == 0)
                        {
                            string str_formname = obj_form.formversion.formname;
                            // Picks the instance element whose id equals the loaded form's name.
                            // If none matches, updatedata is skipped and check-in still runs with
                            // retvalue 0.
                            XmlNodeList nodelist_instance = xmldoc_instance.SelectNodes("//instance[@id='" + str_formname + "']");
                            if (nodelist_instance.Count > 0)
                            {
                                string instancexml = nodelist_instance[0].OuterXml;
                                retvalue = obj_form.updatedata(instancexml);
                            }
                            if (retvalue == 0)
                            {
                                retvalue = obj_form.checkin();
                            }
                        }

                        // Commits only when checkout, updatedata and checkin all returned 0; any
                        // nonzero code rolls back.
                        if (retvalue == 0)
                        {
                            obj_db.committran();
                        }
                        else
                        {
                            obj_db.rollbacktran();
                        }
                        bool_intran = false;
                    }
                    // Disposed and nulled here so the finally block does not dispose the form a
                    // second time.
                    obj_form.Dispose();
                    obj_form = null;
                }
                xmldoc_instance.RemoveAll();
                xmldoc_instance = null;
            }
	        catch (Exception ex)
	        {
                if (bool_intran)
                {
                    obj_db.rollbacktran();
                }
                obj_db.logerror(ex, "Fendetec.Application.clientschedule.updateparameter", "Schedule name : " + name);
	        }
            finally{
                if (obj_form != null)
                {
                    obj_form.Dispose();
                }
                obj_form = null;
            }

            return retvalue;
        }

        /// <summary>
        /// For each non-empty name, sets the text of the first element matching
        /// //instance/&lt;name&gt;: the next date, the previous date, the error text, and for the
        /// status name int_statusid as text. bool_updated turns true when at least one node was
        /// found. A document with no child nodes is left untouched and bool_updated stays false.
        /// </summary>
        private void updatexmlparameter(ref XmlDocument obj_xml, string str_nextdateparam, string str_nextvalue, string str_prevdateparam, string str_prevvalue,
                                        string str_errorparam, string str_errorvalue, string str_errorstatusid, int int_statusid, out bool bool_updated)
        {
            bool_updated = false;
            if (obj_xml.HasChildNodes)
            {
                if (str_nextdateparam != "")
                {
                    XmlNode obj_node = obj_xml.SelectSingleNode("//instance/" + str_nextdateparam);
                    if (obj_node != null)
                    {
                        obj_node.InnerText = str_nextvalue;
                        bool_updated = true;
                    }
                    obj_node = null;
                }

                if (str_prevdateparam != "")
                {
                    XmlNode obj_node = obj_xml.SelectSingleNode("//instance/" + str_prevdateparam);
                    if (obj_node != null)
                    {
                        obj_node.InnerText = str_prevvalue;
                        bool_updated = true;
                    }
                    obj_node = null;
                }

                if (str_errorparam != "")
                {
                    XmlNode obj_node = obj_xml.SelectSingleNode("//instance/" + str_errorparam);
                    if (obj_node != null)
                    {
                        obj_node.InnerText = str_errorvalue;
                        bool_updated = true;
                    }
                    obj_node = null;
                }


                if (str_errorstatusid != "")
                {
                    XmlNode obj_node = obj_xml.SelectSingleNode("//instance/" + str_errorstatusid);
                    if (obj_node != null)
                    {
                        obj_node.InnerText = int_statusid.ToString();
                        bool_updated = true;
                    }
                    obj_node = null;
                }
            }

        }

        /// <summary>
        /// Loads the creator as the acting user and, by destination type, adds a form (1702, with
        /// record values copied in) or starts a workflow (9001, without copying). A failed or
        /// missing user gives -1 and a "User not exists." text. Any other destination type creates
        /// nothing and returns loaduser's 0 with an empty error text.
        /// </summary>
        private int createinstance(string str_parentmasterid, string str_creator, string str_destobjecttype, string str_destobjectid, string str_schedulemodelxml, out string str_errortext)
        {
            int retvalue = -1;
            str_errortext = "";
            try
            {
                Security.user obj_formuser = new Security.user();
                obj_formuser.db = obj_db;
                retvalue = obj_formuser.loaduser(str_creator);
                if (retvalue != 0)
                {
                    str_errortext = "User not exists. " + str_creator;
                    retvalue = -1;
                }
                else if (obj_formuser.ifexists)
                {
                    if (str_destobjecttype == "1702")
                    {
                        retvalue = addform(true, ref obj_formuser, str_destobjectid, str_schedulemodelxml, out str_errortext);
                    }
                    else if (str_destobjecttype == "9001")
                    {
                        retvalue = createworkflow(false, str_parentmasterid, ref obj_formuser, str_destobjectid, str_schedulemodelxml, out str_errortext);
                    }
                }
                else
                {
                    str_errortext = "User not exists. " + str_creator;
                    retvalue = -1;
                }
                obj_formuser.Dispose();
                obj_formuser = null;
            }
	        catch (Exception ex)
	        {
                obj_db.logerror(ex, "Fendetec.Application.clientschedule.createinstance()", "Schedule name : " + name);
	        }

            return retvalue;
        }


        /// <summary>
        /// Parses the repeat settings, each falling back to 0 when not numeric, validates them for
        /// the resulting type, and hands them to scheduledate.process, which fills obj_nextdate.
        /// </summary>
        private int getnextdate(string str_repeattype, string str_everyrepeat, string str_everyfreq, string str_specifictype, string str_specifichour, string str_specificmonday,
                                string str_specifictuesday, string str_specificwed, string str_specificthursday, string str_specificfriday, string str_specificsat, string str_specificsunday,
                                string str_specificdate, string str_nextdate, out DateTime obj_nextdate)
        {
            int retvalue = -1;
            System.Globalization.CultureInfo l_culture = new System.Globalization.CultureInfo(obj_db.locale, false);
            System.Globalization.DateTimeFormatInfo dtfinfo = l_culture.DateTimeFormat;
            DateTime currentdate;
            int repeattype = 0;
            int rpt_icycleno = 0;
            int rpt_idaynoinweek = 0;
            int specifictype = 0;
            int specifichour = 0;
            int specificdate = 0;
            int specificmonday = 0;
            int specifictuesday = 0;
            int specificwed = 0;
            int specificthursday = 0;
            int specificfriday = 0;
            int specificsat = 0;
            int specificsunday = 0;

            // An empty or null str_nextdate starts from now. Otherwise the text is parsed with the
            // date format of obj_db.locale, and unparsable text throws.
            if (str_nextdate == "" || str_nextdate == null)
            {
                currentdate = System.DateTime.Now;
            }
            else
            {
                currentdate = Convert.ToDateTime(str_nextdate, dtfinfo);
            }

            int.TryParse(str_repeattype, out repeattype);

            int.TryParse(str_everyrepeat, out rpt_icycleno);
            int.TryParse(str_everyfreq, out rpt_idaynoinweek);

            int.TryParse(str_specifictype, out specifictype);
            int.TryParse(str_specifichour, out specifichour);
            int.TryParse(str_specificdate, out specificdate);
            int.TryParse(str_specificmonday, out specificmonday);
            int.TryParse(str_specifictuesday, out specifictuesday);
            int.TryParse(str_specificwed, out specificwed);
            int.TryParse(str_specificthursday, out specificthursday);
            int.TryParse(str_specificfriday, out specificfriday);
            int.TryParse(str_specificsat, out specificsat);
            int.TryParse(str_specificsunday, out specificsunday);

            int[] weekdays = {specificmonday,specifictuesday,specificwed,specificthursday,specificfriday,specificsat,specificsunday};

            // Type 2 defers to the specific type, so with specific type 4 the weekday rules below
            // apply.
            if (repeattype == 2)
            {
                repeattype = specifictype;
            }

            bool runtoday = false;
            Fendetec.Messaging.scheduledate obj_repeat = new Fendetec.Messaging.scheduledate();
            obj_repeat.db = obj_db;
            obj_repeat.loggedinuser = obj_user;

            obj_repeat.repeattype = repeattype;
            // Type 1 needs a positive every-repeat count and a frequency type from 1 to 6; count 3
            // with type 2 passes, while type 7 or count 0 gives 2005.
            if (repeattype == 1)
            {
                if (rpt_icycleno > 0 && rpt_idaynoinweek > 0 &&
                    ((rpt_idaynoinweek == 3) || (rpt_idaynoinweek == 4) || (rpt_idaynoinweek == 5) || (rpt_idaynoinweek == 6) ||
                     (rpt_idaynoinweek == 1) || (rpt_idaynoinweek == 2)))
                {
                    obj_repeat.repeatfrequency = rpt_icycleno;
                    obj_repeat.repeatfrequencytype = rpt_idaynoinweek;
                    retvalue = 0;
                }
                else
                {
                    retvalue = 2005;  //Error in Frequency value
                }
            }
            else if (repeattype == 3)
            {
                // Hours 1 to 22 pass; 0, 23 or an unparsed value (read as 0) give 2006. Types 4
                // and 5 below use the same range.
                if (specifichour > 0 && specifichour < 23)
                {
                    obj_repeat.specifiedhourinaday = specifichour;
                    retvalue = 0;
                }
                else
                {
                    retvalue = 2006;  //Error in Hour Value
                }
            }
            else if (repeattype == 4)
            {
                if(specifichour > 0 && specifichour < 23)
                {
                    obj_repeat.specifiedhourinaday = specifichour;
                    obj_repeat.specifiedweekdays = weekdays;
                    retvalue = 0;
                }
                else
                {
                    retvalue = 2006;  //Error in Hour Value
                }
            }
            else if (repeattype == 5)
            {
                if (specifichour > 0 && specifichour < 23)
                {
                    obj_repeat.specifiedhourinaday = specifichour;
                    // The day of month is passed on without a range check here.
                    obj_repeat.specifieddayinmonth = specificdate;
                    retvalue = 0;
                }
                else
                {
                    retvalue = 2006;  //Error in Hour Value
                }
            }
            // process runs whatever the validation gave, including types other than 1, 3, 4 and 5,
            // which leave retvalue at -1; invoke uses obj_nextdate only when the return is 0.
            obj_repeat.process(currentdate, out obj_nextdate, out runtoday);
            obj_repeat.Dispose();
            obj_repeat = null;

            return retvalue;
        }

        /// <summary>
        /// Creates one form from form version str_versionid on behalf of obj_formuser. It builds a
        /// blank instance from the version's model and, with bool_sinkvalues set, fills in the
        /// non-empty values of same-named fields from the record XML. A -1 from add takes the
        /// database error description as error text; any other code, 0 included, becomes its status
        /// text in the logged-in user's culture. A failed version load returns its code with no
        /// text.
        /// </summary>
        private int addform(bool bool_sinkvalues, ref Security.user obj_formuser, string str_versionid, string str_schedulemodelxml, out string str_errortext)
        {
            int retvalue = -1;
            Forms.formdata obj_form = null;
            string sinkedmodelxml = "";
            string sinkedinstancexml = "";
            string instancexml = "";
            str_errortext = "";
            try
            {
                Forms.formversion obj_formversion = new Forms.formversion();
                obj_formversion.db = obj_db;
                obj_formversion.loggedinuser = obj_formuser;
                retvalue = obj_formversion.load(str_versionid);
                if (retvalue != 0)
                {
                    return retvalue;
                }

                if (obj_formversion.ifexists)
                {
                    instancexml = Fendetec.Util.glbfunctions.getinstancexml(obj_formversion.formmodel, obj_formversion.formname, "", true);
                    if (bool_sinkvalues)
                    {
                        // Both sides are wrapped in <model> so sinkvalues can search //instance/
                        // in each; the merged model is then cut back to instance XML with
                        // getinstancexml before add.
                        sinkvalues("<model>" + instancexml + "</model>", "<model>" + str_schedulemodelxml + "</model>", out sinkedmodelxml);
                        sinkedinstancexml = Fendetec.Util.glbfunctions.getinstancexml(sinkedmodelxml, obj_formversion.formname, "", true);
                    }
                    else
                    {
                        sinkedinstancexml = instancexml;
                    }

                    retvalue = obj_formversion.add(sinkedinstancexml, "0", true, out obj_form);
                    if (retvalue == -1)
                    {
                        str_errortext = obj_db.error.description;
                    }
                    else
                    {
                        Fendetec.Global.errorconstants obj_error = new Fendetec.Global.errorconstants();
                        obj_error.loadlanguage(obj_user.userculture, obj_db.serverconfig.installdir);
                        str_errortext = obj_error.getstatustext(retvalue).ToString();
                        obj_error.Dispose();
                        obj_error = null;
                    }
                }
                else
                {
                    str_errortext = "Form not exists. " + str_versionid;
                    retvalue = -1;
                }
                obj_formversion.Dispose();
                obj_formversion = null;

                // The form created by add is not used further, so it is released right away.
                if (obj_form != null)
                {
                    obj_form.Dispose();
                }
                obj_form = null;
            }
	        catch (Exception ex)
	        {
                obj_db.logerror(ex, "Fendetec.Application.clientschedule.addform()", "");
	        }
            return retvalue;
        }


        /// <summary>
        /// Returns the model XML of form record str_objectid wrapped in &lt;model&gt;; an exception
        /// before the assignment leaves an empty string.
        /// </summary>
        private string getparentxml(string str_objectid)
        {
            string instancexml = "";
            try
            {
                Forms.formdata obj_formdata = new Forms.formdata();
                obj_formdata.db = obj_db;
                obj_formdata.loggedinuser = obj_user;
                obj_formdata.load(str_objectid);
                instancexml = obj_formdata.modelxml;
                obj_formdata.Dispose();
                instancexml = "<model>" + instancexml + "</model>";
            }
	        catch (Exception ex)
	        {
                obj_db.logerror(ex, "Fendetec.Application.clientschedule.getparentxml()", "");
	        }

            return instancexml;
        }

        /// <summary>
        /// Starts one workflow from definition str_definitionid, acting as the creator when that
        /// user exists and otherwise as the logged-in user, with the source record's model XML as
        /// the definition's default XML. A failed definition load or start activity returns its
        /// code with no error text. A failed create returns its code with error text built from the
        /// database helper's error source, description and function name.
        /// </summary>
        private int createworkflow(bool bool_sinkvalues, string str_objectid, ref Security.user obj_creator, string str_definitionid, string str_schedulemodelxml, out string str_errortext)
        {
            int retvalue = -1;
            int lastposition = 0;
            string lastgroup = "";
            string instancexml = "";
            string sinkedxml = "";
            str_errortext = "";
            try
            {
                Workflow.definition obj_definition = new Workflow.definition();
                obj_definition.db = obj_db;
                if (obj_creator.ifexists)
                {
                    obj_definition.loggedinuser = obj_creator; 
                }
                else
                {
                    obj_definition.loggedinuser = obj_user;
                }
                obj_definition.defaultxml = getparentxml(str_objectid);
                retvalue = obj_definition.load(str_definitionid);
                if (retvalue != 0)
                {
                    return retvalue;
                }

                string docmasterid = "";
                string doctitle = "";
                System.Data.DataSet obj_dataset = null;
                // When several files are linked to the record, only the first row is used; no link
                // leaves docmasterid empty and the start activity XML is used instead.
                obj_db.GetDataSet("select kb_contentdatalink.item_id,kb_file.title from " + obj_db.datadb + "kb_contentdatalink kb_contentdatalink " + obj_db.nolock +
                                    " inner join " + obj_db.datadb + "kb_file kb_file with (nolock) on  kb_contentdatalink.master_id='" + (str_objectid ?? "").Replace("'", "''")  + "' and kb_contentdatalink.item_type='2002' and kb_contentdatalink.item_id=kb_file.fileid", out obj_dataset);
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        docmasterid = obj_dataset.Tables[0].Rows[0][0].ToString();
                        doctitle = obj_dataset.Tables[0].Rows[0][1].ToString();
                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;

                if (obj_definition.ifexists)
                {
                    if (docmasterid != "")
                    {
                        obj_definition.relatedmodulexml(doctitle, docmasterid, out instancexml);
                    }
                    else
                    {
                        retvalue = obj_definition.startactivityxml(out instancexml);
                        if (retvalue != 0)
                        {
                            return retvalue;
                        }
                    }

                    // createinstance passes false, so the workflow starts from the definition's
                    // XML without the record values copied in.
                    if (bool_sinkvalues)
                    {
                        sinkvalues(instancexml, "<model>" + str_schedulemodelxml + "</model>", out sinkedxml);
                    }
                    else
                    {
                        sinkedxml = instancexml;
                    }

                    retvalue = obj_definition.createworkflow(str_definitionid, "", sinkedxml, "0", "", "", "", 1, "", "", out lastgroup, out lastposition);
                    if (retvalue != 0)
                    {
                        str_errortext = "Source: " + obj_db.error.source + " Description: " +obj_db.error.description + "  Function: " + obj_db.error.functionname ?? "";
                    }
                }
                else
                {
                    str_errortext = "Definition not exists. " + str_definitionid;
                    retvalue = -1;
                }

                obj_definition.Dispose();
                obj_definition = null;
            }
	        catch (Exception ex)
	        {
                obj_db.logerror(ex, "Fendetec.Application.clientschedule.createworkflow()", "");
	        }

            return retvalue;
        }

        /// <summary>
        /// For each child element of an instance in str_emptymodelxml, copies in the text of the
        /// first same-named element under an instance in str_scheduleobjectxml. Empty values are
        /// skipped, so the blank model keeps its defaults. Blank
        /// &lt;instance&gt;&lt;a/&gt;&lt;b&gt;x&lt;/b&gt;&lt;/instance&gt; with record
        /// &lt;instance&gt;&lt;a&gt;5&lt;/a&gt;&lt;b/&gt;&lt;/instance&gt; gives a=5 and b=x. A
        /// parse failure is logged and str_outputxml stays empty.
        /// </summary>
        private int sinkvalues(string str_emptymodelxml, string str_scheduleobjectxml, out string str_outputxml)
        {
            int retvalue = -1;
            string nodename = "";
            string nodevalue = "";
            str_outputxml = "";
            try
            {
                XmlDocument xmldoc_objectmodel = new XmlDocument();
                xmldoc_objectmodel.LoadXml(str_scheduleobjectxml);
                XmlDocument xmldoc_createmodel = new XmlDocument();
                xmldoc_createmodel.LoadXml(str_emptymodelxml);

                XmlNodeList nodelist_fields = xmldoc_createmodel.SelectNodes("//instance/*");
                if (nodelist_fields != null && nodelist_fields.Count > 0)
                {
                    for (int counter = 0; counter < nodelist_fields.Count; counter++)
                    {
                        nodename = "";
                        nodevalue = "";
                        nodename = nodelist_fields[counter].Name;
                        XmlNode obj_node = xmldoc_objectmodel.SelectSingleNode("//instance/" + nodename);
                        if (obj_node != null)
                        {
                            nodevalue = obj_node.InnerText;
                        }
                        obj_node = null;

                        if (nodevalue != "" && nodevalue != null)
                        {
                            nodelist_fields[counter].InnerText = nodevalue;
                        }
                    }
                }
                nodelist_fields = null;
                str_outputxml = xmldoc_createmodel.OuterXml;
                xmldoc_createmodel = null;
                xmldoc_objectmodel = null;
            }
	        catch (Exception ex)
	        {
                obj_db.logerror(ex, "Fendetec.Application.clientschedule.sinkvalues()", "");
	        }

            return retvalue;
        }


        /// <summary>
        /// Releases the references and disposes the loaded dataset only when called from Dispose();
        /// the finalizer path does nothing and leaves IsDisposed false.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;

                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;

                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~clientschedule()
        {
            Dispose(false);
        } 
    }
}
