/*
 * Wraps one form data record and drives its version workflow: check out, update, check in,
 * publish, undo check out, soft delete, restore and hard delete. load fills a one-row DataSet by
 * joining form_data_master, form_version, form_master and portal_user, and every column property
 * reads that row by ordinal position. Each state change writes form_data_version and
 * form_data_master rows, often reloads the row so later reads see the new values, and raises an
 * event through Messaging.eventms. Version numbers hold a major and a minor part as
 * major*512+minor. db and loggedinuser must be set before load, and pageconfig before menuxml.
 */
using System;
using System.Data;
using System.Xml;
using System.Reflection;

namespace Fendetec.Forms
{
    /// <summary>
    /// This class is used to handle Form Data.
    /// Form Data History is also handled by this class.
    /// </summary>
    public class formdata:IDisposable , Global.IFendetecDataObject
    {
        /// <summary>
        /// Database handle set through the db property. It supplies the table prefixes, lock hints,
        /// tenant id, date formats and error logging, and nearly every method dereferences it, so
        /// it must be assigned before load or any other operation.
        /// </summary>
        private  Util.karomidb obj_db;
        /// <summary>
        /// Logged-in user. Its user_kid is compared with lastcheckedoutby to decide who may check
        /// in or undo, and it is written as the updater and check-out holder in the SQL built
        /// below.
        /// </summary>
        private Security.user obj_user;
        /// <summary>
        /// Holds the result of load or datarow. Only Tables[0].Rows[0] is read, and each accessor
        /// picks a column by its position in selectedcolumns, so the query's column order is part
        /// of this object's contract.
        /// </summary>
        private System.Data.DataSet obj_dataset;
        /// <summary>
        /// External event handler created lazily by invokeadapter the first time checkexternal
        /// needs it, then reused for later calls on this instance.
        /// </summary>
        private IFORMSevents obj_formevents;
        /// <summary>
        /// Supplies localised texts and resource urls to the menu link builders. It is read only by
        /// menuxml and its helpers, so it is needed only when a menu is built.
        /// </summary>
        private Global.pageconfig obj_pageconfig;

        /// <summary>
        /// Becomes true after Dispose(true) runs, so a second Dispose call does nothing.
        /// </summary>
        public bool IsDisposed = false;
        /// <summary>
        /// Dispose disposes pageconfig only when this flag is true. Otherwise the pageconfig
        /// reference is just dropped and stays with whoever assigned it.
        /// </summary>
        private bool initialisation = false;

        /// <summary>
        /// Does no setup. The caller assigns db and loggedinuser, then calls load with a master id
        /// or datarow with an existing row before reading any property.
        /// </summary>
        public formdata()
        {
            
        }
        public Util.karomidb db                                         //this is the database that can be set on this object
        {                                                              //as like other objects
            get
            {
                return obj_db;
            }
            set
            {
                obj_db = value;
            }
        }

        public Security.user loggedinuser                              // this property is internally assigned when user gets logged in
        {                                                              // this can also be overwritten by other object to perform any operation
            get
            {
                return obj_user;
            }
            set
            {
                obj_user = value;
            }
        }

        /// <summary>
        /// Gives this object a record without running a query. Clone copies only the parent's
        /// schema, so the new DataSet holds just the imported row. Table 0 of the parent must have
        /// the selectedcolumns layout, or every ordinal accessor reads the wrong column.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row) //this procedure is called when you want to set the formdata object
        {                                                      //with only the single row of the dataset , this is fast and 
            obj_dataset = obj_parentdataset.Clone();           //it deals in the objects
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        public Global.pageconfig pageconfig                                               //object for pageconfig.
        {                                                       //as elsewhere explained pageconfig is available for all UI objects
            get
            {                                                   //helps in getting the localised text and urls 
                return obj_pageconfig;
            }
            set
            {
                obj_pageconfig = value;
            }
        }
        /// <summary>
        /// The guard used by almost every accessor and operation. It is false before load, after
        /// Dispose, and when the loaded table has no rows. When the DataSet is present it assumes
        /// that table 0 exists.
        /// </summary>
        public bool ifexists                                    // property to find out that formdata object is loaded
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Ordinal 0 is master_id in selectedcolumns. Each accessor below reads a fixed ordinal, so
        /// adding or reordering a column in selectedcolumns shifts every later accessor.
        /// </summary>
        public string id                                               //get the master id of formdata
        {
            get
            {
                if (ifexists)
                {
                    // This value is the key used in every UPDATE and DELETE on form_data_master,
                    // in raisevent, and for loading versions.
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string createdby                                         //get createdby of formdata
        {
            get
            {
                if (ifexists)
                {
                    // Ordinal 1 is created_by, a user id. The creator's readable last name comes
                    // from userlastname at ordinal 8.
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string createddate                                       //get the created date of formdata
        {
            get
            {
                if (ifexists)
                {
                    // Ordinal 2. The date comes back as the DataRow value's ToString, so its text
                    // format follows the running culture and is not a database format.
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns an empty string rather than null when nothing is loaded. That keeps
        /// concatenations such as dataxml, raisevent and getdataxml free of null.
        /// </summary>
        public string modelxml                                            //get the model form xml
        {
            get
            {
                if (ifexists)
                {
                    // Ordinal 3 is form_data_master.model_xml, the copy of the model that
                    // updatestatus writes at check-in and publish, and updatedata writes when
                    // asked.
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                else
                {
                    return "";
                }
            }
        }
        public string dataxml                                             //the model xml wrapped in a model element
        {
            get
            {
                if (ifexists)
                {
                    return "<model>" + modelxml + "</model>";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Ordinal 4 links this record to a form version. checkdatasecurity, addexternaldata, trash
        /// and the formversion property all use it.
        /// </summary>
        public string formversionid                                     //formversionid of the formdata its getting loaded with
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Each read builds and loads a new formversion object, so repeated reads repeat the query.
        /// The caller owns the returned object and should dispose it. It is null when no record is
        /// loaded.
        /// </summary>
        public formversion formversion                                //getting the formversion object of this formdata the object should be created locally
        {                                                           // in the function i.e destroyed locally in the function
            get
            {
                formversion obj_version = null;
                if (ifexists)
                {
                    obj_version = new formversion();
                    obj_version.db = obj_db;
                    obj_version.loggedinuser = obj_user;
                    obj_version.load(formversionid);
                }
                return obj_version;
            }
        }

        public string deleteflag                                     //get the deletedflag of formdata
        {                                                          //0 - not deleted         
            get                                                    // 1 - deleted
            {
                if (ifexists)
                {
                    // Ordinal 5. delete sets it to 1 and restore() sets it back to 0.
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The code below treats these values as follows: checkout needs 3 or 4, checkin needs 1 or
        /// 2, publish needs 3, and undocheckout needs 2. A DBNull column gives an empty string,
        /// which makes int.Parse throw.
        /// </summary>
        public int datastatus                                      //get the data status
        {                                                              //1-created
            get                                                 // 2 -checkedout
            {                                                   // 3 -checkedin
                if (ifexists)                                          // 4- published
                {
                    return int.Parse(obj_dataset.Tables[0].Rows[0][6].ToString());
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Splits the packed number into major and minor parts. For example, 1027 gives 1027/512 =
        /// 2 and 1027%512 = 3, so "2.3". 1024 gives minor 0, so just "2". Nothing loaded gives "0".
        /// </summary>
        public string versionno                                             //get the version no of the formdata
        {
            get
            {
                if (ifexists)
                {
                    int versionno = currentversionno / 512;
                    int minorversion = currentversionno % 512;
                    string returnval = versionno.ToString();
                    if (minorversion > 0)
                    {
                        returnval += "." + minorversion.ToString();
                    }
                    return returnval;
                }
                else
                {
                    return "0";
                }
            }
        }
        /// <summary>
        /// Ordinal 7 is the packed major*512+minor number. currentversion, versionno, checkout and
        /// undocheckout all start from it.
        /// </summary>
        public int currentversionno                                     //gives the integer value(0 by default if no version existd)
        {                                                               //of the current version
            get
            {
                if (ifexists)
                {
                    // As with datastatus, an empty or non-numeric column makes int.Parse throw,
                    // and the exception goes to the caller of the property.
                    return int.Parse(obj_dataset.Tables[0].Rows[0][7].ToString());
                }
                else
                {
                    return 0;
                }
            }
        }

        public string userlastname                                          //gives the last name of the creating user
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string lastcheckedinby                                    //gives the userid of lastcheckedinby
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][9].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Builds a new Security.user per read and loads it by the id at ordinal 9. The caller owns
        /// the object. lastpublishedbyuser and lastcheckedoutbyuser below follow the same pattern
        /// for ordinals 10 and 15.
        /// </summary>
        public Security.user lastcheckedinbyuser                           //gives the user object of lastcheckedin
        {
            get
            {
                Security.user obj_user;
                if (ifexists)
                {
                    obj_user = new Security.user();
                    obj_user.db = obj_db;
                    // loaduser is called with whatever string ordinal 9 holds, which is empty when
                    // the record has never been checked in.
                    obj_user.loaduser(lastcheckedinby);
                    return obj_user;
                }
                else
                {
                    return null;
                }
            }
        }
        public string lastpublishedby                                      //gives last publish by user id
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][10].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        public Security.user lastpublishedbyuser                                  //gives last publish by user object
        {
            get
            {
                Security.user obj_user;
                if (ifexists)
                {
                    obj_user = new Security.user();
                    obj_user.db = obj_db;
                    obj_user.loaduser(lastpublishedby);
                    return obj_user;
                }
                else
                {
                    return null;
                }
            }
        }
        public string lastpublisheddate                               //gives the value of the last publish date
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][11].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        public string lastcheckedindate                                //gives the value of last checkedin date
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][12].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The return code of getversionbyno is discarded. That method creates the object before
        /// the lookup, so this property returns a non-null object even when no version matched. The
        /// caller should check its ifexists and must dispose it.
        /// </summary>
        public formdataversion lastcheckedinversion                           //gives the formdata version object of last checkedinversion
        {
            get
            {
                formdataversion obj_version;
                getversionbyno(lastcheckedinversionno, out obj_version);
                return obj_version;
            }
        }
        /// <summary>
        /// Ordinal 13 holds the packed number of the last check-in. Convert.ToInt32 on an empty
        /// string throws FormatException.
        /// </summary>
        public int lastcheckedinversionno                             //gives the integer value of the lastcheckedinversion
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][13].ToString());
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Same pattern as lastcheckedinversion, using the packed number at ordinal 14. The caller
        /// disposes the result.
        /// </summary>
        public formdataversion lastpublishedversion                                 //gives the formdataversion object of last publish version
        {
            get
            {
                formdataversion obj_version;
                getversionbyno(lastpublishedversionno, out obj_version);
                return obj_version;
            }
        }
        public int lastpublishedversionno                                       //gives the integer value of lastpublish version no
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][14].ToString());
                }
                else
                {
                    return 0;
                }
            }
        }

        public string lastcheckedoutby                                 //gives the userid of lastcheckedoutby
        {
            get
            {
                if (ifexists)
                {
                    // Ordinal 15. getnormalmenu, checkout, checkin and undocheckout compare this
                    // id with the current user's user_kid.
                    return obj_dataset.Tables[0].Rows[0][15].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public Security.user lastcheckedoutbyuser                          //gives the user object of last checkedoutby
        {
            get
            {
                Security.user obj_user;
                if (ifexists)
                {
                    obj_user = new Security.user();
                    obj_user.db = obj_db;
                    obj_user.loaduser(lastcheckedoutby);
                    return obj_user;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Ordinal 16. updatedata and updatestatus rewrite it from the current version, and trash
        /// passes it on to formcontent.
        /// </summary>
        public string formdataid                                         //gives the value of formdataid(last saved dataid of formdata)
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][16].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        public string formname                                            //gives the value of form name (designed name of form )
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][17].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        public string displayname                                    //gives the display of form ( name to be shown on screen)
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][18].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
       
        public string tenantid                                      //gives value of tenantid
        {
            get
            {
                if (ifexists)
                {
                    // Ordinal 19 comes from form_data_master. The load query also filters on
                    // obj_db.tenantid, so a loaded row matches the db handle's tenant.
                    return obj_dataset.Tables[0].Rows[0][19].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Unlike most accessors, this returns an empty string when nothing is loaded.
        /// invokeadapter passes it to placeholder.formatassemblypath before loading the assembly.
        /// </summary>
        public string assemblypath                          //get the value of assembly path
        {
            get
            {
                string returnvalue = "";
                if (ifexists)
                {
                    returnvalue = obj_dataset.Tables[0].Rows[0][20].ToString();
                }
                return returnvalue;
            }
        }
        /// <summary>
        /// Type name that invokeadapter instantiates from the loaded assembly. It is an empty
        /// string when nothing is loaded.
        /// </summary>
        public string typename                          //gives the value of the type name
        {
            get
            {
                string returnvalue = "";
                if (ifexists)
                {
                    returnvalue = obj_dataset.Tables[0].Rows[0][21].ToString();
                }
                return returnvalue;
            }
        }
        /// <summary>
        /// TryParse leaves 0 for an empty or non-numeric column. checkexternal calls the external
        /// handler only when this value is exactly 1.
        /// </summary>
        public int hasassembly                         //gives value of whether has external assembly
        {
            get
            {
                string returnvalue = "";
                int hasvalue = 0;
                if (ifexists)
                {
                    returnvalue = obj_dataset.Tables[0].Rows[0][22].ToString();
                }
                int.TryParse(returnvalue, out hasvalue);
                return hasvalue;
            }
        }

        /// <summary>
        /// Wraps the three Links groups from getnormalmenu in an Object element whose id and type
        /// attributes are left empty.
        /// </summary>
        public string menuxml                                      //gives the menu xml 
        {
            get
            {
                string menuxml = "<Object id=\"\" type=\"\">";
                menuxml += getnormalmenu();
                menuxml += "</Object>";
                return menuxml;
            }
        }

        /// <summary>
        /// Builds three Links groups. The first depends on status and holder: status 2 with the
        /// current user as holder gives update, checkin and undocheckout; status 1 with the holder
        /// gives update and checkin; status 3 gives checkout and publish; status 4 gives checkout.
        /// The second group holds view and the third holds delete. obj_user, obj_db.serverconfig
        /// and obj_pageconfig must all be set.
        /// </summary>
        private string getnormalmenu()
        {
            string menu = "";
            int status = datastatus;
            menu += "<Links>";
            if (status == 1 || status == 2)
            {
                // A user who is not the check-out holder gets an empty first group for statuses 1
                // and 2.
                if (lastcheckedoutby == obj_user.user_kid)
                {
                    menu += checkinmenu;
                    if (status == 2 && lastcheckedoutby == obj_user.user_kid)
                    {
                        menu += undocheckoutmenu;
                    }
                }
            }
            else if (status == 3 || status == 4)
            {
                // At status 3 or 4 any user gets the checkout link. Permission is not checked here
                // but inside checkout itself.
                menu += checkoutmenu;
                if (status == 3)
                {
                    menu += publishmenu;
                }
            }
            menu += "</Links>";
            menu += "<Links>";
            // The view link is nested inside a non-leaf Link element named view, so it sits one
            // level deeper than the other actions.
            menu += "<Link img=\"\" cls=\"\" name=\"view\" FullText=\"View\">";
            menu += viewdocmenu;
            menu += "</Link></Links>";
            menu += "<Links>";
            menu += deletemenu;
            menu += "</Links>";
            return menu;
        }

        //xml generating functions for menulinks..
        private string checkinmenu
        {
            get
            {
                // Returns two sibling links: update, which points at the edit page, and checkin.
                // Every builder below uses the same shape: the icon path is the server virtual
                // folder plus a resource url, texts come from pageconfig.gettext, and the target
                // url comes from serverconfig.createurl.
                string checkin = "<Link img=\"" + obj_db.serverconfig.virtualfolderpath + obj_pageconfig.geturl("FORM_FILE_UPDATEIMG") + "\" cls=\"\" name=\"update\" FullText=\"" + obj_pageconfig.gettext("FORM_UPDATE") + "\"  url=\"" + obj_db.serverconfig.createurl(obj_pageconfig.geturl("FORM_CLIENT_DATA_EDIT")) + "\" serviceurl=\"\" leafnode=\"true\" TooltipText=\"" + obj_pageconfig.gettext("FORM_TT_UPDATE") + "\" />" +
                "<Link img=\"" + obj_db.serverconfig.virtualfolderpath + obj_pageconfig.geturl("FORM_FILE_CHECKINIMG") + "\" cls=\"\" name=\"checkin\" FullText=\"" + obj_pageconfig.gettext("FORM_CHECKIN") + "\"  url=\"" + obj_db.serverconfig.createurl(obj_pageconfig.geturl("FORM_CHECKIN")) + "\" serviceurl=\"\" leafnode=\"true\" TooltipText=\"" + obj_pageconfig.gettext("FORM_TT_CHECKIN") + "\" />"; 
                return checkin;
            }
        }

        private string undocheckoutmenu
        {
            get
            {

                // Checks the holder again, so this builder also yields an empty string when called
                // outside getnormalmenu for a user who does not hold the check-out.
                if (lastcheckedoutby == obj_user.user_kid)
                {
                    string undocheckout = "<Link img=\"" + obj_db.serverconfig.virtualfolderpath + obj_pageconfig.geturl("FORM_FILE_UNDOCHECKOUTIMG") + "\" cls=\"\" name=\"undocheckout\" FullText=\"" + obj_pageconfig.gettext("FORM_UNDOCHECKOUT") + "\"  url=\"" + obj_db.serverconfig.createurl(obj_pageconfig.geturl("FORM_UNDOCHECKOUT")) + "\"  serviceurl=\"\" leafnode=\"true\" TooltipText=\"" + obj_pageconfig.gettext("FORM_TT_UNDOCHECKOUT") + "\" />";
            		return undocheckout;
                }
                return "";
            }
        }

        private string checkoutmenu
        {
            get
            {
                // The checkout link is offered at status 3 and 4, and checkout only proceeds from
                // those statuses.
                string checkout = "<Link img=\"" + obj_db.serverconfig.virtualfolderpath + obj_pageconfig.geturl("FORM_FILE_CHECKOUTIMG") + "\" cls=\"\" name=\"checkout\" FullText=\"" + obj_pageconfig.gettext("FORM_CHECKOUT") + "\"   url=\"" + obj_db.serverconfig.createurl(obj_pageconfig.geturl("FORM_CHECKOUT"))+ "\"  serviceurl=\"\" leafnode=\"true\" TooltipText=\"" + obj_pageconfig.gettext("FORM_TT_CHECKOUT") + "\" />";
            	return checkout;
            }
        }

        private string publishmenu
        {
            get
            {
                // The publish link is offered only at status 3, the one status from which publish
                // proceeds.
                string publish = "<Link img=\"" + obj_db.serverconfig.virtualfolderpath + obj_pageconfig.geturl("FORM_FILE_PUBLISHIMG") + "\" cls=\"\" name=\"publish\" FullText=\"" + obj_pageconfig.gettext("FORM_PUBLISH") + "\"  url=\"" + obj_db.serverconfig.createurl(obj_pageconfig.geturl("FORM_PUBLISH")).ToString() + "\"  serviceurl=\"\" leafnode=\"true\" TooltipText=\"" + obj_pageconfig.gettext("FORM_TT_PUBLISH") + "\" />";
            	return publish;
            }
        }

    
        private string viewdocmenu
        {
            get
            {
                // Points at the client display page. It is added regardless of status or holder.
                string view = "<Link img=\"" + obj_db.serverconfig.virtualfolderpath + obj_pageconfig.geturl("FORM_FILE_VIEWDOCUMENTIMG") + "\" cls=\"\" name=\"viewdocument\" FullText=\"" + obj_pageconfig.gettext("FORM_VIEWDOC") + "\" url=\"" + obj_db.serverconfig.createurl(obj_pageconfig.geturl("FORM_CLIENT_DATA_DISPLAY")) + "\" serviceurl=\"\" leafnode=\"true\" TooltipText=\"" + obj_pageconfig.gettext("FORM_TT_VIEWDOC") + "\" />";
            	return view;            
            }	
        }
       

        private string deletemenu
        {
            get
            {
                // This is the only link carrying an action attribute, moveToRecycleBin, beside its
                // url.
                string delete = "<Link img=\"" + obj_db.serverconfig.virtualfolderpath + obj_pageconfig.geturl("FORM_FILE_DELETEIMG") + "\" cls=\"\" name=\"delete\" FullText=\"" + obj_pageconfig.gettext("FORM_DELETE") + "\" action=\"moveToRecycleBin\" url=\"" + obj_db.serverconfig.createurl(obj_pageconfig.geturl("FORM_DELETE")) + "\" serviceurl=\"\" leafnode=\"true\" TooltipText=\"" + obj_pageconfig.gettext("FORM_TT_DELETE") + "\" />";
				return delete;
            }
        }
        /// <summary>
        /// Column list shared by load and by any caller that builds a DataSet for datarow. Its 23
        /// entries map to ordinals 0 to 22: master_id at 0, data_status at 6, current_versionno at
        /// 7, form_data_id at 16, and hasassembly at 22.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                string strselectedcolumns = string.Empty;
                strselectedcolumns = "master_id,created_by,created_date,form_data_master.model_xml,form_version_id,deleteflag,data_status,current_versionno,portal_user.user_lastname,lastcheckedinby,lastpublishedby,lastpublisheddate,lastcheckedindate,lastcheckedinversion,lastpublishedversion,lastcheckedoutby,form_data_id,form_master.form_name,form_master.display_name,form_data_master.tenant_id,form_master.assembly_path,form_master.typename,form_master.hasassembly";
                return strselectedcolumns;
            }
        }

        /// <summary>
        /// Loads the record for one master id within obj_db.tenantid. The inner joins to
        /// form_version and form_master mean a record whose version or form row is missing returns
        /// no row. The left join to portal_user keeps the record even when the creator is absent,
        /// in which case userlastname is empty. An exception is logged with the SQL and returns
        /// SYSTEM_ERROR.
        /// </summary>
        public int load(string str_masterid)                       // load the formdat for the  master id and fill the properties of the object
        {
            string mySql = "";
            int rtCode = 0;
            try
            {
                // Each table gets its own prefix (datadb, configdb or sessiondb) plus the nolock
                // hint. The master id is quoted with its single quotes doubled, and the tenant
                // filter sits in the first join condition.
                mySql = "select " + selectedcolumns + " from " + obj_db.datadb + "form_data_master " + obj_db.nolock + " inner join " + obj_db.configdb + "form_version form_version " + obj_db.nolock +
                " on  form_data_master.master_id='" + (str_masterid ?? "").Replace("'", "''") + "' and  form_data_master.tenant_id='" + obj_db.tenantid + "' and form_data_master.form_version_id=form_version.version_id  inner join " + obj_db.configdb + "form_master form_master " + obj_db.nolock +
                " on form_version.form_id=form_master.form_id left outer join " + obj_db.sessiondb + "portal_user " + obj_db.nolock + " on portal_user.user_kid = form_data_master.created_by ";

                // GetDataSet replaces obj_dataset, so any previously loaded row is dropped even if
                // the new query fails.
                rtCode = obj_db.GetDataSet(mySql, out obj_dataset);
                if (rtCode != Global.errorstate.SUCCESS)
                {
                    return rtCode;
                }
            }
            catch(Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.load", mySql);
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }

        /// <summary>
        /// Builds an event payload from the loaded row converted to xform markup, followed by the
        /// stored model xml, and wraps both in Event/source with this id, object type 1703 and the
        /// action id. It then posts the payload through eventms.addevent. It reads Rows[0]
        /// directly, so a record must be loaded. Every caller here reaches it only after an
        /// ifexists check.
        /// </summary>
        public int raisevent(string str_actionid)                  //raise event when use operates on the formdata
        {
            int rtCode = 0;
            string modelxml;
            bool bool_asynch = false;
                Util.xform.converttoxform(obj_dataset.Tables[0].Rows[0], "formdata",out modelxml);
                modelxml += this.modelxml;
                string strdataxml = "<Event><source><objectid>" + id + "</objectid><objecttype>1703</objecttype><actionid>" + str_actionid + "</actionid><model>" + modelxml + "</model></source></Event>"; //dataxml

                Messaging.eventms tmp_events = null;

                Messaging.eventms events = new Messaging.eventms();
                
                events.db = obj_db;
                events.loggedinuser = obj_user;
                rtCode = events.addevent("17", id, "1703", str_actionid, 3, "", strdataxml, out tmp_events, out bool_asynch);
                // Any non-success code from addevent is replaced by 221071, so the caller cannot
                // see addevent's own code.
                if (rtCode != Global.errorstate.SUCCESS)
                {
                    rtCode = 221071;
                    return rtCode;
                }
                // addevent may hand back a follow-up events object. When it does, the form version
                // id is attached to it as object type 1702 and the object is disposed.
                if (tmp_events != null)
                {
                    tmp_events.addobjects(formversionid, "1702");
                    tmp_events.Dispose();
                }
                tmp_events = null;
                events.Dispose();
                events = null;
            
            return rtCode;
        }

        /// <summary>
        /// Doubles single quotes and maps null to an empty string so the value can sit inside a
        /// quoted SQL literal. For example, O'Neil becomes O''Neil.
        /// </summary>
        private static string sqltext(string str_value)
        {
            return (str_value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Returns a SQL expression, not a date string. It is either the converted date in single
        /// quotes or the bare text getdate(), so callers splice it into SQL without quotes. An
        /// empty conversion result or any exception falls back to getdate(), the database server's
        /// current time.
        /// </summary>
        private string checkdate(string str_inputdate)          //when user gives the input date and we have to check whether it is valid 
        {                                                      // date else we have to put date returned from getdate()

            string tmp_date = "getdate()";
            string str_date = "";                     // here we are storing converted date from input so we have to convert to sysdateformat
            try
            {
                // Converts from the user's input format to the database date format using the
                // export, system and database formats and the locale held by obj_db.
                Util.date.inputtodb(str_inputdate, obj_db.exportformat, obj_db.SysDateFormat, obj_db.DbDateFormat, obj_db.locale, out str_date);
                if (str_date != "" && str_date != null)  
                {
                    tmp_date = "'" + str_date.Replace("'", "''") + "'";
                }
           
              else
              {
                  tmp_date = "getdate()";
              }
            }
            catch (Exception exp)
            {
                tmp_date = "getdate()";
            }
            
            return tmp_date;
        }
        /// <summary>
        /// Inserts one form_data_version row for this record. For any status other than 1 it copies
        /// form_data_id and model_xml from the last checked-in version, so the new version starts
        /// with that content. Status 1 starts with both empty. After a successful insert it raises
        /// 17E0001, and that result is returned. An exception is logged and rtCode is returned as
        /// it stood at that point.
        /// </summary>
        internal int addversion(string str_versionid, string str_updatedby, string str_updatedate, string str_lockeddate, int int_versionno, int int_versionstatus)  //updating new version into a database
        {
            int rtCode = 0;
            string mySql = string.Empty;
            string model_xml = string.Empty;
            string str_tmpformdataid = "";
            string str_tmplastmodelxml = "";

            string str_tmpupdateddate = "";
            string str_tmplockeddate = "";
            formdataversion obj_tmplastcheckedin = null;
            try
            {
                // Returns 172159 when no record is loaded, before any query runs.
                if (!ifexists) 
                {
                    return 172159;
                }
                if (int_versionstatus != 1)
                {
                    // Reading lastcheckedinversion runs a query and returns an owned object. It is
                    // disposed right after its two values are copied out.
                    obj_tmplastcheckedin = lastcheckedinversion;
                    if (obj_tmplastcheckedin != null)
                    {
                        str_tmpformdataid = obj_tmplastcheckedin.formdataid;
                        str_tmplastmodelxml = obj_tmplastcheckedin.modelxml;
                        obj_tmplastcheckedin.Dispose();
                    }
                    obj_tmplastcheckedin = null;
                }
                model_xml = str_tmplastmodelxml;

                // A null or empty update date becomes getdate(). Any other value goes through
                // checkdate, which also falls back to getdate() when it cannot convert.
                if (str_updatedate == "" || str_updatedate == null)
                {
                    str_tmpupdateddate = "getdate()";
                }
                else
                {
                    str_tmpupdateddate = checkdate(str_updatedate);
                }

                // Here only the empty string takes the direct getdate() path. Any other value,
                // null included, goes through checkdate.
                if (str_lockeddate == "")
                {
                    str_tmplockeddate = "getdate()";
                }
                else
                {
                    str_tmplockeddate = checkdate(str_lockeddate);
                }
                // The date expressions are inserted without quotes because checkdate already
                // returns either a quoted literal or getdate(). The N prefix keeps the model xml
                // as a Unicode literal.
                mySql = "insert into " + obj_db.datadb + "form_data_version " + obj_db.rowlock + " (master_id,form_data_id,version_id,updated_by,updated_date,version_no,model_xml,locked_date,data_status) values ('" + sqltext(id) + "','" + sqltext(str_tmpformdataid) + "','" + (str_versionid ?? "").Replace("'", "''") + "','" + (str_updatedby ?? "").Replace("'", "''") + "'," + str_tmpupdateddate + "," + int_versionno + ",N'" + model_xml.Replace("'","''") + "'," + str_tmplockeddate + "," + int_versionstatus + ")";
                rtCode = obj_db.Execute(mySql);
                if (rtCode != Global.errorstate.SUCCESS)
                    return rtCode;
                rtCode = raisevent("17E0001");

            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.addversion", mySql);
            }
            return rtCode;
        }

        /// <summary>
        /// Shortcut used by checkout and publish. It creates a fresh version id from
        /// getuniquenumber seeded with the current user's id, records that user as the updater, and
        /// passes empty dates so both timestamps become getdate().
        /// </summary>
        internal int addversion(int int_versionno, int int_versionstatus)                     //add the formdata version with the default parameters
        {
            int rtcode = 0;
            string versionid = "";
            try
            {
                if (!ifexists)
                {
                    return 172159;
                }
                versionid = Util.glbfunctions.getuniquenumber(obj_user.user_kid);
                rtcode = addversion(versionid, obj_user.user_kid, "", "", int_versionno, int_versionstatus);
                if (rtcode != Global.errorstate.SUCCESS)
                {
                    return rtcode;
                }
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.addversion", "");
            }
            return rtcode;
        }

        /// <summary>
        /// Imports every Object element as a new version of this record. A version id not yet
        /// present in form_data_version is kept. An id already in use is replaced by a new unique
        /// id when bool_newreference is true, or otherwise stops the import with -1. The first
        /// failing Object ends the loop, and versions inserted before it remain.
        /// </summary>
        public int importdata(XmlNode obj_dataversionnode, bool bool_newreference)
        {
            int rtCode = Global.errorstate.SUCCESS;
            string str_versionid = "";
            string str_versionidtosave = "";
            try
            {
                // An XPath starting with // searches the whole document that owns the node, not
                // only the node's own subtree, so Object elements elsewhere in that document are
                // imported too.
                XmlNodeList objectnodes = obj_dataversionnode.SelectNodes("//Object");
                if (objectnodes != null)
                {
                    if (objectnodes.Count > 0)
                    {
                        for (int count = 0; count < objectnodes.Count; count++)
                        {
                            XmlNode node = objectnodes.Item(count);
                            Util.xmlutil.getattribute(null, node, "id", out str_versionid);
                            if (!checkversionidexist(str_versionid))
                            {
                                str_versionidtosave = str_versionid;
                            }
                            else
                            {
                                if (bool_newreference)
                                {
                                    str_versionidtosave = Util.glbfunctions.getuniquenumber(obj_user.user_kid);
                                }
                                else
                                {
                                    // Returns -1 straight away without undoing the Objects already
                                    // imported in earlier loop passes.
                                    return -1;
                                }
                            }
                            rtCode = this.importdata_details(node, str_versionidtosave);
                            if (rtCode != Global.errorstate.SUCCESS)
                            {
                                return rtCode;
                            }
                            node = null;
                        }
                    }
                }
                objectnodes = null;
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.importdata", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }

        /// <summary>
        /// Counts form_data_version rows with this id across the whole table, with no master or
        /// tenant filter. The GetSingleValue return code is not examined, and an unparsable count
        /// reads as 0, meaning the id is treated as unused.
        /// </summary>
        private bool checkversionidexist(string str_versionid)
        {
            string str_count = "";
            int count = 0;
            string sqlquery = "select count(*) from " + obj_db.datadb + "form_data_version form_data_version " + obj_db.nolock + " where version_id='" + str_versionid.Replace("'","''") + "'";
            int rtcode = obj_db.GetSingleValue(sqlquery, 0, out str_count);
            int.TryParse(str_count, out count);
            if (count == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Reads updatedby, updateddate, lockeddate, versionno, datastatus and modelxml from the
        /// Version child. Non-numeric numbers become 0. It inserts the version with addversion,
        /// reloads that version by its id, and writes the imported model into it through
        /// formdataversion.updatedata. An Object with no Version child is skipped with SUCCESS.
        /// </summary>
        private int importdata_details(XmlNode obj_objectnode, string str_versionid)
        {
            int rtCode = Global.errorstate.SUCCESS;
            string str_updatedby = "";
            string str_updatedon = "";
            string str_lockedon = "";
            string str_versionno = "";
            int int_versionno = 0;
            string str_datastatus = "";
            int int_datastatus = 0;
            string str_modelxml = "";
            try
            {
                XmlNode versionnode = obj_objectnode.SelectSingleNode("Version");
                if (versionnode != null)
                {
                    Util.xmlutil.getattribute(null, versionnode, "updatedby", out str_updatedby);
                    Util.xmlutil.getattribute(null, versionnode, "updateddate", out str_updatedon);
                    Util.xmlutil.getattribute(null, versionnode, "lockeddate", out str_lockedon);
                    Util.xmlutil.getattribute(null, versionnode, "versionno", out str_versionno);
                    Util.xmlutil.getattribute(null, versionnode, "datastatus", out str_datastatus);
                    Util.xmlutil.getattribute(null, versionnode, "modelxml", out str_modelxml);
                    int.TryParse(str_versionno, out int_versionno);
                    int.TryParse(str_datastatus, out int_datastatus);
                    // For a status other than 1, addversion first copies the last checked-in model
                    // into the new row. The updatedata call below then overwrites it with the
                    // imported model.
                    rtCode = this.addversion(str_versionid, str_updatedby, str_updatedon, str_lockedon, int_versionno, int_datastatus);
                    if (rtCode != Global.errorstate.SUCCESS)
                    {
                        return rtCode;
                    }
                    formdataversion obj_formdataversion = new formdataversion();
                    obj_formdataversion.db = obj_db;
                    obj_formdataversion.loggedinuser = obj_user;
                    rtCode = obj_formdataversion.load(str_versionid);
                    if (rtCode != Global.errorstate.SUCCESS)
                    {
                        return rtCode;
                    }
                    rtCode = obj_formdataversion.updatedata(str_modelxml);
                    if (rtCode != Global.errorstate.SUCCESS)
                    {
                        return rtCode;
                    }
                    obj_formdataversion.Dispose();
                    obj_formdataversion = null;
                }
                versionnode = null;

            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.importdata_details", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }

            return rtCode;

        }

        /// <summary>
        /// Rewrites date values in str_xml for every form parameter whose parameter_datatype is 4,
        /// matched by element_id. The result is an empty string, not the input, when str_xml is
        /// empty or the form version has no such parameters, so callers must handle an empty
        /// result.
        /// </summary>
        public string transformdate(string str_formversionid, string str_xml)
        {
            //aim of this function is to transform the with dates to system format 

            string returnval = "";
            string elementid = "";
            
            
            DataRow[] datemappingrows = null;
            DataSet obj_parameterset = null;
            if (str_xml != "" && str_xml != null)
            {
                 formversion  obj_version = new formversion();
                obj_version.db = obj_db;
                obj_version.loggedinuser = obj_user;
                // Loads the form version named by the argument, which is not necessarily this
                // record's formversionid, and disposes it once its parameters are read.
                obj_version.load(str_formversionid);
                
                
                obj_version.getparameters(out obj_parameterset);
                obj_version.Dispose();

                //form_mapping dates
                if (obj_parameterset != null && obj_parameterset.Tables[0].Rows.Count > 0)
                {
                    // The DataTable.Select filter becomes parameter_datatype=4.
                    datemappingrows = obj_parameterset.Tables[0].Select("parameter_datatype=" + 4);
                }


                //form_mapping dates
                if (datemappingrows != null && datemappingrows.Length > 0)
                {
                    XmlDocument xmldoc = new XmlDocument();
                    // Clearing XmlResolver stops the document from resolving external entities or
                    // DTDs while the input is parsed.
                    xmldoc.XmlResolver = null;
                    xmldoc.LoadXml(str_xml);
                    //loop on the date parameter rows getting element_id
                    for (int count = 0; count < datemappingrows.Length; count++)
                    {
                        // Each matching parameter row supplies an element name. Every element with
                        // that name anywhere in the document is rewritten.
                        elementid = datemappingrows[count]["element_id"].ToString();
                        updateelementvalue(ref xmldoc, elementid);
                        
                    }
                    returnval = xmldoc.OuterXml;
                    xmldoc = null;
                }
            }
            return returnval;
        }
        /// <summary>
        /// Finds elements by name anywhere in the document through //name. Elements with empty text
        /// are skipped, and a value updateconverteddate cannot convert keeps its original text.
        /// </summary>
        private void updateelementvalue(ref XmlDocument obj_doc,string str_elementid)
        {
            string str_elementvalue = "";
            string str_convertedvalue = "";
            
            XmlNodeList nodelist = obj_doc.SelectNodes("//" + str_elementid);
            if (nodelist != null && nodelist.Count > 0)
            {
                for (int counter = 0; counter < nodelist.Count; counter++)
                {
                    XmlNode node = nodelist[counter];
                    str_elementvalue = node.InnerText;
                    if (str_elementvalue != "" && str_elementvalue != null)
                    {
                        updateconverteddate(str_elementvalue, out str_convertedvalue);
                        if (str_convertedvalue != "" && str_convertedvalue != null)
                        {
                            node.InnerText = str_convertedvalue;
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Converts a date typed in the user's culture into the same input format written in the
        /// database locale. It acts only when the value is valid for the user's culture and that
        /// culture differs from obj_db.locale. Otherwise the out value stays empty, and the caller
        /// leaves the element unchanged.
        /// </summary>
        private void updateconverteddate(string str_elementvalue,out string str_updatedvalue)
        {
            //this is an function which gets xmlsting and date format and converts to converteddate of format

            str_updatedvalue = "";
           
            if (Util.date.isvalidinputformat(str_elementvalue, obj_db.InputDateFormat, obj_db.SysDateFormat, obj_user.userculture, false))
            {
                //gets the valid data
                if (obj_db.locale != obj_user.userculture)
                {
                    string tmp_date = "";
                    // First converts the value to the system date format as read in the user's
                    // culture.
                    Util.date.inputtosystem(str_elementvalue, obj_db.InputDateFormat, obj_db.SysDateFormat, obj_user.userculture, out tmp_date);
                    if (tmp_date != "")
                    {
                        // Passing false to CultureInfo ignores user overrides of the machine's
                        // culture settings, so parsing uses the locale's default date patterns.
                        System.Globalization.DateTimeFormatInfo infoCancun = new System.Globalization.CultureInfo(obj_db.locale, false).DateTimeFormat;
                        // DateTime.Parse is not guarded here, so an unparsable intermediate value
                        // throws out of transformdate.
                        DateTime dt = DateTime.Parse(tmp_date, infoCancun);
                        string updatedelementvalue = "";
                        // Formats the parsed date back into the input date format for the database
                        // locale, which the caller writes into the element.
                        Util.date.systemtoinput(dt, obj_db.InputDateFormat, obj_db.locale, out updatedelementvalue);
                        str_updatedvalue = updatedelementvalue;
                    }
                }
            }
      
        }
        /// <summary>
        /// Updates the current version and the master's form_data_id but leaves the master's
        /// model_xml as it is. It passes false as bool_updatemaster.
        /// </summary>
        public int updatedata(string str_modelxml)
        {
            int rtCode = Global.errorstate.SUCCESS;
            try
            {
                rtCode = updatedata(str_modelxml, false);
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.updatedata", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }

        /// <summary>
        /// Passes the model through the external handler only when hasassembly is 1, with event id
        /// 17E0023. The handler receives this object and may return a rewritten model in
        /// str_opmodelxml. When it returns false, error 905001 is logged and SYSTEM_ERROR is
        /// returned. Without an assembly, the output equals the input and 0 is returned.
        /// </summary>
        private int checkexternal(string str_eventid, string str_modelxml, out string str_opmodelxml)
        {
            int rtcode = 0;
            string str_msg = "";
            str_opmodelxml = str_modelxml;
            if (hasassembly == 1)
            {
                if (obj_formevents == null)
                {
                    obj_formevents = invokeadapter();
                    // source is set only when the handler is created. db and the user are
                    // refreshed below on every call, so they follow this object's current values.
                    obj_formevents.source = obj_db.source;
                }
                if (obj_formevents != null)
                {
                    obj_formevents.db = obj_db;
                    obj_formevents.loggedinuser = obj_user;
                    if (!obj_formevents.processdataevent(str_eventid, this, str_modelxml, out str_msg, out str_opmodelxml))
                    {
                        if (str_msg != "" || str_msg != null)
                        {
                            obj_db.logerror(905001.ToString(), "formdata.checkexternal", str_msg, "");
                            rtcode = Global.errorstate.SYSTEM_ERROR;
                        }
                    }
                }
            }
            return rtcode;
        }

        /// <summary>
        /// Resolves placeholders in the stored assembly path through Application.placeholder, loads
        /// the file with Assembly.LoadFrom, and creates typename by reflection. The as cast yields
        /// null when the created object does not implement IFORMSevents. An assembly loaded this
        /// way stays loaded for the life of the application domain.
        /// </summary>
        private IFORMSevents invokeadapter()
        {
            string assemblypath = "";
            Application.placeholder obj_placeholder = new Application.placeholder();
            obj_placeholder.loggedinuser = obj_user;
            obj_placeholder.db = obj_db;
            obj_placeholder.formatassemblypath(this.assemblypath, out assemblypath);
            obj_placeholder.Dispose();
            Assembly assemblyload = Assembly.LoadFrom(assemblypath);
            return (assemblyload.CreateInstance(typename) as IFORMSevents);
        }
       /// <summary>
       /// Parses the xml and, for every leaf element whose text contains "&lt;script" (a
       /// case-sensitive match), deletes tag-like runs from that text. Example:
       /// "&lt;script&gt;alert(1)&lt;/script&gt;" matches "&lt;script&gt;", then
       /// "alert(1)&lt;/script", then "&gt;", so the whole text becomes empty. Empty input returns
       /// an empty string, and a parse error is logged and returns the input unchanged.
       /// </summary>
       public string  StripHtml(string xml, bool allowHarmlessTags)
        {
            string returnval = xml;
            try
            {
                if (xml == null || xml==string.Empty)
                {
                    return "";
                }
                XmlDocument obj_doc = new XmlDocument();
                obj_doc.XmlResolver = null;
                obj_doc.LoadXml(xml);
               XmlNodeList nodelist=  obj_doc.SelectNodes("//*");
               if (nodelist.Count > 0)
               {
                   for (int counter = 0; counter < nodelist.Count; counter++)
                   {
                       // Only elements with no child elements are examined. Text in mixed-content
                       // parents is reached through their leaf descendants, not directly.
                       if (nodelist[counter].SelectNodes("*").Count==0)
                       {
                           string elementval = nodelist[counter].InnerText;
                           if (elementval != null && elementval != "" )
                           {
                               if (elementval.IndexOf("<script") >= 0)
                               {
                                   
                                   // The pattern removes a tag followed by everything up to the
                                   // next closing angle bracket. Text without "<script" is never
                                   // passed through it.
                                   string updatedelementval = System.Text.RegularExpressions.Regex.Replace(elementval, "<[^>]*>[^>]*>", string.Empty);
                                   
                                   
                                   nodelist[counter].InnerText = updatedelementval;
                               }
                           }
                       }
                   }
                   // The returned string is the re-serialised document, so formatting such as the
                   // XML declaration may differ from the input even when nothing was stripped.
                   returnval = obj_doc.OuterXml;
               }
               nodelist = null;
               obj_doc = null;
               
                
               
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.StripHtml", "");
                return xml;
            }
            return returnval;
            
           
        }

        /// <summary>
        /// The order is: fetch the current version, run the external hook, fall back to the input
        /// if the hook returned nothing, strip script text, and save the result into the version.
        /// If that save succeeds and the version has a form_data_id, form_data_master gets that id
        /// (and the model too when bool_updatemaster is true), and addexternaldata then receives
        /// the final model.
        /// </summary>
        public int updatedata(string str_ipmodelxml, bool bool_updatemaster)
        {
            int rtCode = Global.errorstate.SUCCESS;
            string mySql = string.Empty;
            string tmpmodelxml = "";
            string tmpformdataid = "";
            string tmplastmodelxml = "";
            string str_opmodelxml = str_ipmodelxml;
            
            

            formdataversion formdataversion = null;
            try
            {
                // currentversion returns an owned object that is non-null even when no version
                // matched. Its own updatedata call decides the outcome.
                formdataversion = currentversion;
                rtCode = checkexternal("17E0023", str_ipmodelxml, out str_opmodelxml);
                if (rtCode != Global.errorstate.SUCCESS)
                {
                    return rtCode;
                }
                if (str_opmodelxml == "" || str_opmodelxml == null)
                {
                    str_opmodelxml = str_ipmodelxml;
                }
                //strip xss here ... 
                string tmp_striptemp = str_opmodelxml;
                // Script stripping runs after the external hook, so markup the handler adds is
                // stripped as well.
                tmp_striptemp = StripHtml(tmp_striptemp, false);
                
                //strippedxss
                if (tmp_striptemp == "" || tmp_striptemp == null)
                {
                    tmp_striptemp = str_opmodelxml;
                }
                str_opmodelxml =  tmp_striptemp;
                rtCode = formdataversion.updatedata(str_opmodelxml);
                if (rtCode == Global.errorstate.SUCCESS)
                {
                    tmpformdataid = formdataversion.formdataid;
                    tmpmodelxml = formdataversion.modelxml;
                    formdataversion.Dispose();
                    // An empty form_data_id after the version update skips the master update and
                    // addexternaldata. The version update's code, success in that case, is
                    // returned.
                    if (tmpformdataid != "" && tmpformdataid != null)
                    {
                        if (bool_updatemaster)
                        {
                            // This branch also copies the version's model xml, read back after its
                            // update, into form_data_master.model_xml.
                            mySql = "update " + obj_db.datadb + "form_data_master " + obj_db.rowlock + " set form_data_id = '" + sqltext(tmpformdataid) + "',model_xml=N'" + tmpmodelxml.Replace("'","''") + "' Where master_id = '" + sqltext(id) + "'";
                        }
                        else
                        {
                            mySql = "update " + obj_db.datadb + "form_data_master " + obj_db.rowlock + " set form_data_id = '" + sqltext(tmpformdataid) + "' Where master_id = '" + sqltext(id) + "'";

                        }
                        rtCode = obj_db.Execute(mySql);
                        if (rtCode == Global.errorstate.SUCCESS)
                        {
                            rtCode = addexternaldata(str_opmodelxml);
                        }
                        
                    }
                }
                if (formdataversion != null)
                {
                    formdataversion.Dispose();
                }
                formdataversion = null;
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.updatedata(string,bool)", mySql);
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }
        /// <summary>
        /// Sends the final model to formexternalupdate for this record's form version. An exception
        /// is logged through Util.errorlogger rather than obj_db and returns 0.
        /// </summary>
        private int addexternaldata(string str_xml)
        {
            int rtcode = 0;
            try
            {
                formexternalupdate obj_external = new formexternalupdate();
                obj_external.db = obj_db;
                obj_external.loggedinuser = obj_user;
                rtcode = obj_external.updateexternal(formversionid, str_xml);
                obj_external.Dispose();
            }
            catch (Exception exp)
            {
                Util.errorlogger.logerror(exp);
            }
            return rtcode;

        }

        //checkingout

        public int checkout()
        {
            // Public entry point that always applies the permission check.
            int rtCode = Global.errorstate.SUCCESS;
            try
            {
                rtCode = checkout(true);
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.checkout", "");
            }
            return rtCode;
        }

        /// <summary>
        /// From status 3 or 4, with write permission unless the check is skipped, this opens a new
        /// draft. It takes the current version's model, inserts the next minor version with status
        /// 2, reloads, sets the master to status 2 under the current user, reloads again, and saves
        /// the captured model into the new draft. At status 1 or 2, the current holder passes
        /// without a new version, while another user gets 172022. Any other case, including denied
        /// permission at status 3 or 4, gives 172162.
        /// </summary>
        internal int checkout(bool bool_checksecurity)
        {
            int rtCode = Global.errorstate.SUCCESS;
            formdataversion lockedversion;
            string tmpmodelxml = "";
            
            try
            {
                if (!ifexists)
                {
                    return 172154;
                }

                int _datastatus = datastatus;
                int newversionno;
                bool bool_allow = false;
                if (_datastatus == 3 || _datastatus == 4)
                {
                    if (bool_checksecurity)
                    {
                        if (checkdatasecurity(3))
                        {
                            bool_allow = true;
                        }
                    }
                    else
                    {
                        bool_allow = true;
                    }
                }
                if (bool_allow)
                {
                    _datastatus = datastatus;

                    if (_datastatus == 3 || _datastatus == 4)
                    {
                        // The model is captured before the new version exists, because afterwards
                        // currentversion points to the new row.
                        lockedversion = currentversion;
                        if (lockedversion != null)
                        {
                            tmpmodelxml = lockedversion.modelxml;
                            lockedversion.Dispose();
                        }
                        lockedversion = null;
                        // Minor increment. For example, current 1024 (shown as "2") becomes 1025
                        // (shown as "2.1").
                        newversionno = getnextversionno(currentversionno, 2);
                        rtCode = addversion(newversionno, 2);
                        if (rtCode != Global.errorstate.SUCCESS)
                        {
                            return rtCode;
                        }
                        // Reloading makes id, currentversionno and the other accessors reflect the
                        // inserted version before updatestatus runs.
                        rtCode = load(id);
                        if (rtCode != Global.errorstate.SUCCESS)
                        {
                            return rtCode;
                        }
                        // After the master update, currentversion resolves to the new version
                        // number, so its form_data_id and model become the master's values.
                        rtCode = updatestatus(2, currentversion.formdataid, newversionno, currentversion.modelxml);
                        if (rtCode != Global.errorstate.SUCCESS)
                        {
                            return rtCode;
                        }
                         rtCode = load(id);
                        if (rtCode != Global.errorstate.SUCCESS)
                        {
                            return rtCode;
                        }
                       
                        // Saves the captured model into the new draft through the external hook
                        // and script stripping. The draft therefore starts with the content of the
                        // version that was current before check-out.
                        rtCode = updatedata(tmpmodelxml);
				        if(rtCode!=Global.errorstate.SUCCESS)
				        {
					        return rtCode;
				        }
                    }
                }
                else
                {
                    if (_datastatus == 2 || _datastatus == 1)
                    {
                        if (lastcheckedoutby != obj_user.user_kid)
                        {
                            // A second checkout by the current holder leaves rtCode at SUCCESS, so
                            // the 17E0003 event is raised again with no new version.
                            rtCode = 172022;
                        }
                    }
                    else
                    {
                        rtCode = 172162;

                    }
                }
                if (rtCode != Global.errorstate.SUCCESS)
                {
                    return rtCode;
                }
                // Exceptions in this method are logged and rtCode is returned as it stood, not
                // replaced by SYSTEM_ERROR.
                rtCode = raisevent("17E0003");

            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.checkout(bool)", "");
            }
            return rtCode;
        }

        public int checkin()
        {
            int rtCode = Global.errorstate.SUCCESS;
            try
            {
                rtCode = checkin(true);
				
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.checkin", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }

        /// <summary>
        /// From status 1 or 2, allowed for the check-out holder, for others with write permission,
        /// or for anyone when the check is skipped. It marks the current version as status 3
        /// through formdataversion.update, then sets the master to status 3 with that version's
        /// number, id and model, records the current user as last check-in, reloads, and raises
        /// 17E0005.
        /// </summary>
        internal int checkin(bool bool_checksecurity)
        {
            int rtCode = Global.errorstate.SUCCESS;
            int _datastatus;
            string formdataid;
            formdataversion formversion = null;
            
            try
            {
                if (!ifexists)
                {
                    return 172154;
                }
                _datastatus = datastatus;
                bool bool_allow = false;
                if (_datastatus == 2 || _datastatus == 1)
                {
                    if (lastcheckedoutby == obj_user.user_kid)
                    {
                        bool_allow = true;
                    }
                    else if (bool_checksecurity)
                    {
                        if (checkdatasecurity(3))
                        {
                            bool_allow = true;
                        }
                    }
                    else
                    {
                        bool_allow = true;
                    }
                }
                if (bool_allow)
                {
                    formversion = currentversion;
                    rtCode = formversion.update(3);
                    if (rtCode != Global.errorstate.SUCCESS)
                    {
                        return rtCode;
                    }
                    formdataid = formversion.formdataid;
                    // The current version number is kept at check-in. Only checkout and publish
                    // allocate new numbers.
                    rtCode = updatestatus(3, formdataid, this.currentversionno, formversion.modelxml);
                    if (rtCode != Global.errorstate.SUCCESS)
                    {
                        return rtCode;
                    }
                     rtCode = load(id);
                    if (rtCode != Global.errorstate.SUCCESS)
                    {
                        return rtCode;
                    }
                    formversion.Dispose();
                    formversion = null;
                }
                else if (_datastatus == 2 || _datastatus == 1)
                {
                    // Returns 172155 when a user who is not the holder lacks write permission.
                    rtCode = 172155;
                }
                else if (_datastatus != 3)
                {
                    // Status 3 is not an error here, so checking in an already checked-in record
                    // returns SUCCESS and raises the event again. Status 4 or any other value
                    // gives 172162.
                    rtCode = 172162;
                }
                if (rtCode != Global.errorstate.SUCCESS)
                {
                    return rtCode;
                }
                rtCode = raisevent("17E0005");

            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.checkin(bool)", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }

        /// <summary>
        /// Writes the master row for a target status. Status 2 records the check-out holder. Status
        /// 3 records the check-in user, date, version and model. Status 4 records the same for
        /// publish. Status 5 rolls back to the version before the current one and deletes the
        /// current version row. Any other status runs no SQL and returns 0.
        /// </summary>
        private int updatestatus(int int_datastatus,string str_formdataid,int int_versiono,string str_modelxml)         //change the status of the form 
        {                                                                            //to checkedout,checkedin,publish,undocheckout
            string mySql = string.Empty;                                             //also changes the last updated information
            int rtCode = 0;
            try
            {
                if (int_datastatus == 2)
                {
                     mySql = "update " + obj_db.datadb + "form_data_master " + obj_db.rowlock + " set data_status = " + int_datastatus + ",current_versionno = " + int_versiono + ",lastcheckedoutby = '" + sqltext(obj_user.user_kid) + "' Where master_id = '" + sqltext(id) + "'";

                    rtCode = obj_db.Execute(mySql);

                }
                else if (int_datastatus == 3)
                {
                     // The current version number also becomes lastcheckedinversion, which publish
                     // later reads through lastcheckedinversion.
                     mySql = "update " + obj_db.datadb + "form_data_master " + obj_db.rowlock + " set data_status = " + int_datastatus +",current_versionno = " + int_versiono ;
                    mySql += ",lastcheckedinby = '" + sqltext(obj_user.user_kid) + "',lastcheckedindate=getdate(),lastcheckedinversion = " + int_versiono + ",model_xml = N'" + str_modelxml.Replace("'","''") + "' where master_id = '" + sqltext(id) + "'";
                    rtCode = obj_db.Execute(mySql);

                   

                }
                else if (int_datastatus == 4)
                {
                    // The published version number is stored in both current_versionno and
                    // lastpublishedversion. lastpublishedversion is what the lastpublishedversion
                    // property loads.
                    mySql = "update " + obj_db.datadb + "form_data_master " + obj_db.rowlock + " set data_status = " + int_datastatus + ",current_versionno = " + int_versiono + ",model_xml = N'" + str_modelxml.Replace("'","''") + "',lastpublishedby = '" + sqltext(obj_user.user_kid) + "',lastpublisheddate=getdate(),lastpublishedversion = " + int_versiono + " where master_id = '" + sqltext(id) + "'";
                    rtCode = obj_db.Execute(mySql);
                }
                else if (int_datastatus == 5)
                {
                    formdataversion obj_version = currentversion;
                    formdataversion obj_previousversion;
                    if (obj_version.ifexists)
                    {
                        // getpreviousversion belongs to formdataversion. When no earlier version
                        // exists, restore and trash are skipped and the master row is left
                        // unchanged.
                        rtCode = obj_version.getpreviousversion(out obj_previousversion);
                        if (rtCode != Global.errorstate.SUCCESS)
                        {
                            return rtCode;
                        }
                        if (obj_previousversion.ifexists)
                        {
                            // The master row is rolled back before the current version is trashed.
                            // If restore fails, the version row is kept.
                            rtCode = restore(obj_previousversion);
                            if (rtCode != Global.errorstate.SUCCESS)
                            {
                                return rtCode;
                            }
                            rtCode = obj_version.trash();
                            if (rtCode != Global.errorstate.SUCCESS)
                            {
                                return rtCode;
                            }
                        }
                        if (obj_previousversion != null)
                        {
                            obj_previousversion.Dispose();
                        }
                        obj_previousversion = null;
                    }
                    // Any non-success code that reaches this check is replaced by 172157.
                    if (rtCode != Global.errorstate.SUCCESS)
                    {
                        rtCode = 172157;
                        return rtCode;
                    }
                    if (obj_version != null)
                    {
                        obj_version.Dispose();
                    }
                    obj_version = null;
                }
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.updatestatus", mySql);
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }

        /// <summary>
        /// Copies the previous version's status and packed number back into form_data_master, with
        /// its updater as last publisher (status 4) or last checker-in (status 3). Only those two
        /// statuses build an UPDATE statement. The master id comes from the version object, not
        /// from this record.
        /// </summary>
        private int restore(formdataversion obj_prevfdv)                                        //restore the version...after undo checkout to the previous version
        {
            int rtCode = Global.errorstate.SUCCESS;
            string mySql = string.Empty;
            try
            {
                if (obj_prevfdv.datastatus == 4)
                {
                    mySql = "Update " + obj_db.datadb + "form_data_master " + obj_db.rowlock + " set data_status = " + obj_prevfdv.datastatus+ ",current_versionno = " + obj_prevfdv.internalversionno + ",lastpublishedby = '" + sqltext(obj_prevfdv.updatedby) + "',lastpublishedversion = " + obj_prevfdv.internalversionno + " Where master_id = '" + sqltext(obj_prevfdv.masterid) + "'";
                }
                else if (obj_prevfdv.datastatus == 3)
                {
                    mySql = "Update " + obj_db.datadb + "form_data_master " + obj_db.rowlock + " set data_status = " + obj_prevfdv.datastatus + ",current_versionno = " + obj_prevfdv.internalversionno + ",lastcheckedinby = '" + sqltext(obj_prevfdv.updatedby) + "',lastcheckedinversion = " + obj_prevfdv.internalversionno + " Where master_id = '" + sqltext(obj_prevfdv.masterid) + "'";
                }
                rtCode = obj_db.Execute(mySql);
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.restore", mySql);
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }
        
        //publish
        public int publish()
        {
            int rtCode = Global.errorstate.SUCCESS;
            try
            {
                // Public entry point that always checks modify permission before publishing.
                rtCode = publish(true);
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.publish", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }
     
        /// <summary>
        /// Allowed only from status 3, with modify permission unless the check is skipped. It takes
        /// the form_data_id and model of the last checked-in version, inserts a version with the
        /// next major number and status 4, updates the master's publish fields, raises 17E0025, and
        /// then reloads. A status other than 3 gives 172163, and denied permission at status 3
        /// gives 172162.
        /// </summary>
        internal int publish(bool bool_checksecurity)
        {
            int rtCode = Global.errorstate.SUCCESS;
            int _datastatus;
            int newversionno;
            formdataversion formdversion = null;
            string formdataid = string.Empty;
            string tmpmodelxml = "";
            try
            {
                if (!ifexists)
                {
                    return 172159;
                }
                _datastatus = datastatus;
                bool bool_allow = false;
                if (_datastatus == 3)
                {
                    if (bool_checksecurity)
                    {
                        if (checkdatasecurity(4))
                        {
                            bool_allow = true;
                        }
                    }
                    else
                    {
                        bool_allow = true;
                    }
                }
                if (bool_allow)
                {
                    formdversion = lastcheckedinversion;
                    if (formdversion != null)
                    {
                        formdataid = formdversion.formdataid;
                        tmpmodelxml = formdversion.modelxml;
                        formdversion.Dispose();
                    }
                    formdversion = null;
                    // Major step. For example, 1027 ("2.3") becomes (2+1)*512 = 1536, shown as
                    // "3".
                    newversionno = getnextversionno(currentversionno, 4);
                    rtCode = addversion(newversionno, 4);
                    if (rtCode != Global.errorstate.SUCCESS)
                    {
                        return rtCode;
                    }
                    rtCode = updatestatus(4, formdataid, newversionno,tmpmodelxml);
                    if (rtCode != Global.errorstate.SUCCESS)
                    {
                        return rtCode;
                    }
                    rtCode = raisevent("17E0025");
                    if (rtCode != Global.errorstate.SUCCESS)
                    {
                        return rtCode;
                    }
                     // The reload comes after the event, so raisevent still sees the row as it was
                     // before publishing.
                     rtCode = load(id);
                    if (rtCode != Global.errorstate.SUCCESS)
                    {
                        return rtCode;
                    }
                }
                else
                {
                    if (_datastatus != 3)
                    {
                        rtCode = 172163;
                    }
                    else
                    {
                        rtCode = 172162;
                    }
                }
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.publish(bool)", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }
        
        //undocheckout
        public int undocheckout()
        {
            // Only status 2 does anything. The check-out holder, or another user with write
            // permission, is rolled back through updatestatus(5), and 17E0027 is raised. Other
            // statuses return SUCCESS with no change and no event. The row is not reloaded here,
            // so properties keep the checked-out values until load is called again.
            int rtCode = Global.errorstate.SUCCESS;

            try
            {
                if (!ifexists)
                {
                    return 172154;
                }
                int _datastatus = datastatus;
                if (_datastatus == 2)
                {
                    if (lastcheckedoutby != obj_user.user_kid && !checkdatasecurity(3))
                    {
                        return Global.errorconstants.FORM_CHECKOUTOUTBYANOTHERUSER;
                    }
                    rtCode = updatestatus(5, id,currentversionno,"");
                    if (rtCode != Global.errorstate.SUCCESS)
                    {
                        return rtCode;
                    }
                    rtCode = raisevent("17E0027");
                }
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.undocheckout", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }

        /// <summary>
        /// Creates a resolvesecurity object for this record's form version and calls the check that
        /// matches int_type. Type 1 asks without the master id, while types 2 to 5 pass it. Any
        /// other value leaves the result false. A denial logs the resolver's message. An exception
        /// or an unloaded record returns false.
        /// </summary>
        public bool checkdatasecurity(int int_type)                  //checking the ADS security for form for various operations like
        {                                                           // 1-create,2-read,3-write,4-modify,5-delete         
            bool bool_allow = false;
            try
            {

                if (!ifexists)
                {
                    return false;
                }
                Forms.resolvesecurity obj_securityresolve = new Forms.resolvesecurity();
                obj_securityresolve.db = obj_db;
                obj_securityresolve.loggedinuser = obj_user;
                obj_securityresolve.formversionid = formversionid;
                if (int_type == 1)
                {
                    obj_securityresolve.check_create(out bool_allow);
                }
                else if (int_type == 2)
                {
                    obj_securityresolve.check_read(id,out bool_allow);
                }
                else if (int_type == 3)
                {
                    obj_securityresolve.check_write(id,out bool_allow);
                }
                else if (int_type == 4)
                {
                    obj_securityresolve.check_modify(id,out bool_allow);
                }
                else if (int_type == 5)
                {
                    obj_securityresolve.check_delete(id,out bool_allow);
                }

                if (!bool_allow)
                {
                    obj_db.logmessage(obj_securityresolve.message);
                }
                obj_securityresolve.Dispose();
                obj_securityresolve = null;
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.delete", "");
            }
            return bool_allow;
        }


        /// <summary>
        /// Requires delete permission (type 5) and clears deleteflag, undoing delete(). Unlike
        /// delete(), it raises no event. Denial returns 172206.
        /// </summary>
        public int restore()
        {
            string mySql = string.Empty;
            int rtCode = Global.errorstate.SUCCESS;
            try
            {
                if (!ifexists)
                {
                    return 172154;
                }

                if (checkdatasecurity(5))
                {
                    mySql = "Update " + obj_db.datadb + "form_data_master " + obj_db.rowlock + " set deleteflag=0 Where master_id = '" + sqltext(id) + "'";
                    rtCode = obj_db.Execute(mySql);
                    if (rtCode != Global.errorstate.SUCCESS)
                    {
                        return rtCode;
                    }
                }
                else
                {
                    return 172206;
                }
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.restore", mySql);
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }

        public int delete()
        {
            int rtCode = Global.errorstate.SUCCESS;
            try
            {
                rtCode = delete(true);
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.delete", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }

        /// <summary>
        /// Soft delete: sets deleteflag to 1 and leaves the row and its versions in place, then
        /// raises 17E0007. restore() reverses it. Denial returns 172206.
        /// </summary>
        internal int delete(bool bool_checksecurity)              //marks the formdata as deleted
        {
            string mySql = string.Empty;
            int rtCode = Global.errorstate.SUCCESS;
            try
            {
                if (!ifexists)
                {
                    return 172154;
                }
                bool bool_allow = false;
                if (bool_checksecurity)
                {
                    if (checkdatasecurity(5))
                    {
                        bool_allow = true;
                    }
                }
                else
                {
                    bool_allow = true;
                }
                if (bool_allow)
                {
                    mySql = "Update " + obj_db.datadb + "form_data_master " + obj_db.rowlock + " set deleteflag=1 Where master_id = '" + sqltext(id) + "'";
                    rtCode = obj_db.Execute(mySql);
                    if (rtCode != Global.errorstate.SUCCESS)
                    {
                                return rtCode;
                    }
                    rtCode = raisevent("17E0007");
                }
                else
                {
                    return 172206;
                }

            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.delete(bool)",mySql);
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }

        public int trash()
        {
            int rtCode = Global.errorstate.SUCCESS;
            try
            {
                rtCode = trash(true);
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.trash", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }
        /// <summary>
        /// Hard delete. It trashes the minor versions, then the major versions, then the form
        /// content for this form version and form_data_id, and finally the master row restricted to
        /// the db's tenant. It stops at the first failure, and deletions already done stay done. It
        /// finishes by raising 17E0007, the same event as the soft delete.
        /// </summary>
        internal int trash(bool bool_checksecurity)                                                                                                       //actually delete from the database by putting the master id
        {                                                                                                  //from forumdata and everything which is not logically attached to it.
            string mySql = string.Empty;
            formdataversionlist list;
            int rtCode = Global.errorstate.SUCCESS;
            try
            {
                if (!ifexists)
                {
                    return 172154;
                }
                bool bool_allow = false;
                if (bool_checksecurity)
                {
                    if (checkdatasecurity(5))
                    {
                        bool_allow = true;
                    }
                }
                else
                {
                    bool_allow = true;
                }
                if (!bool_allow)
                {
                    return 172206;
                }
                // The minor list is fetched and emptied before the major list. Each item is
                // trashed and disposed one at a time.
                rtCode = getminorversion(out list);
                if (rtCode != Global.errorstate.SUCCESS)
                {
                    return rtCode;
                }
                if (list != null)
                {
                    foreach (formdataversion item in list.items)
                    {
                        rtCode = item.trash();
                        if (rtCode != Global.errorstate.SUCCESS)
                        {
                            return rtCode;
                        }
                        item.Dispose();
                    }
                }
                list.Dispose();
                list = null;
                rtCode = getmajorversion(out list);
                if (rtCode != Global.errorstate.SUCCESS)
                {
                    return rtCode;
                }
                if (list != null)
                {
                    foreach (formdataversion item in list.items)
                    {
                        rtCode = item.trash();
                        if (rtCode != Global.errorstate.SUCCESS)
                        {
                            return rtCode;
                        }
                        item.Dispose();
                    }
                }
                list.Dispose();
                list = null;
                if (rtCode != Global.errorstate.SUCCESS)
                {
                    return rtCode;
                }
                if (formdataid != null || formdataid != "")
                {
                    formcontent obj_formcontent = new formcontent();
                    obj_formcontent.db = obj_db;
                    obj_formcontent.loggedinuser = obj_user;
                    rtCode = obj_formcontent.trash(formversionid, formdataid);
                    if (rtCode != Global.errorstate.SUCCESS)
                    {
                        return rtCode;
                    }
                    obj_formcontent.Dispose();
                    obj_formcontent = null;
                }
                // The in-memory row is kept, so raisevent below can still build its payload after
                // the database row is gone.
                mySql = "delete from " + obj_db.datadb + "form_data_master " + obj_db.rowlock + " Where master_id = '" + sqltext(id) + "' and form_data_master.tenant_id='"+obj_db.tenantid+"'";
                rtCode = obj_db.Execute(mySql);
                if (rtCode != Global.errorstate.SUCCESS)
                {
                    return rtCode;
                }
                rtCode = raisevent("17E0007");
            }
            catch (Exception exp)
            {
                 obj_db.logerror(exp, "Fendetec.Forms.formdata.trash", mySql);
                 rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }

     
        /// <summary>
        /// Fills a formdataversionlist with this record's minor versions. obj_list is set only on
        /// success, and the caller then owns it and must dispose it.
        /// </summary>
        public int getminorversion(out formdataversionlist obj_list)  //get the minor version list for the formdata
        {                                                           //with the object of formdata
            obj_list = null;
            int rtCode = Global.errorstate.SUCCESS;
            formdataversionlist tmp_list = new formdataversionlist();
            try
            {
                tmp_list.db= obj_db;
                tmp_list.loggedinuser=obj_user;
                tmp_list.id=id;
                rtCode = tmp_list.getminorversions();
                if (rtCode != Global.errorstate.SUCCESS)
                {
                    return rtCode;
                }
                obj_list = tmp_list;
                tmp_list = null;
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.getminorversion(Out formdataversionlist)", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }
        
        /// <summary>
        /// Same as getminorversion but calls getmajorversions, returning the list only on success.
        /// </summary>
        public int getmajorversion(out formdataversionlist obj_list) //get the major version list for the formdata
        {                                                           //with the object of formdata
            obj_list = null;
            int rtCode = Global.errorstate.SUCCESS;
            formdataversionlist tmp_list = new formdataversionlist();
            try
            {
                tmp_list.db = obj_db;
                tmp_list.loggedinuser = obj_user;
                tmp_list.id = id;
                rtCode = tmp_list.getmajorversions();
                if (rtCode != Global.errorstate.SUCCESS)
                {
                    return rtCode;
                }
                obj_list = tmp_list;
                tmp_list = null;
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.getmajorversion(Out formdataversionlist)", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }

        /// <summary>
        /// Status 4 jumps to the next multiple of 512, and any other status adds 1. For example,
        /// from 1027 status 4 gives 1536 and status 2 gives 1028. Because the minor part lives in
        /// the low 512 values, adding 1 to 1535 gives 1536, which reads as major 3.
        /// </summary>
        private int getnextversionno(int int_versionno, int int_status)                     //gets the next version no of the form
        {
            int rtVal;
            if (int_status == 4)
            {
                rtVal = ((Convert.ToInt32(int_versionno / 512)) + 1) * 512;
            }
            else
            {
                rtVal = int_versionno + 1;
            }
            return rtVal;
        }


        /// <summary>
        /// Loads the version whose packed number equals currentversionno. Each read runs a new
        /// query and returns a new object the caller must dispose.
        /// </summary>
        public formdataversion currentversion                        //gets the current formdata version
        {
            get
            {
                formdataversion obj_version;
                getversionbyno(currentversionno, out obj_version);
                return obj_version;
            }
        }
        /// <summary>
        /// The object is created before the lookup, so the out value is never null even when
        /// loadbyno fails or finds nothing. Callers check the code or the object's ifexists.
        /// </summary>
        public int getversionbyno(int int_versionno, out formdataversion obj_version)          //gets the version by the no of the formdataversion
        {
            
            int rtCode = Global.errorstate.SUCCESS;
            obj_version = new formdataversion();
            try
            {
                obj_version.db = obj_db;
                obj_version.loggedinuser = obj_user;

                rtCode = obj_version.loadbyno(id, int_versionno);
                if (rtCode != Global.errorstate.SUCCESS)
                {
                    return rtCode;
                }
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.getversionbyno", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }
        /// <summary>
        /// Loads a version by its own version id instead of its number. As in getversionbyno, the
        /// out object is created even when the load fails.
        /// </summary>
        public int getversionbyid(string str_versionid, out formdataversion obj_version)
        {
            int rtCode = Global.errorstate.SUCCESS;
            obj_version = new formdataversion();
            try
            {
                obj_version.db = obj_db;
                obj_version.loggedinuser = obj_user;
                rtCode = obj_version.load(str_versionid);
                if (rtCode != Global.errorstate.SUCCESS)
                {
                    return rtCode;
                }
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.getversionbyid", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }

        /// <summary>
        /// The out parameter named obj_dataset hides the field of the same name, so this call
        /// leaves the loaded record untouched.
        /// </summary>
        public int getdataversions(out DataSet obj_dataset)
        {
            
            int rtCode = Global.errorstate.SUCCESS;
            obj_dataset = null;
            try
            {
                Forms.formdataversionlist list = new Forms.formdataversionlist();
                list.db = obj_db;
                list.loggedinuser = obj_user;
                list.id = this.id;
                rtCode = list.getitems(out obj_dataset);
                if (rtCode != Global.errorstate.SUCCESS)
                {
                    return rtCode;
                }
                list.Dispose();
                list = null;
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.getdataversions", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }

        /// <summary>
        /// Writes this record and all its versions to formdata{id}.xml under str_path, and appends
        /// a Zip element of type 17 naming that file to obj_zipnode. The Zip entry is appended
        /// before the file is written, and addfile logs its own errors without reporting them, so
        /// the entry exists even when no file is written.
        /// </summary>
        public int export(string str_path, XmlNode obj_zipnode)
        {
            int rtCode = Global.errorstate.SUCCESS;
            string filename = "";
            string elements = "";
            string dataversionelement = "";
            try
            {
                filename = "formdata" + this.id + ".xml";
                Util.xmlutil.appendnode((XmlNamespaceManager)null, obj_zipnode, "<Zip type=\"" + Util.glbfunctions.encodexml("17") + "\" filename=\"" + Util.glbfunctions.encodexml(filename) + "\"/>", "", false);
                elements = "<Object id=\"" + Util.glbfunctions.encodexml(id) + "\" type=\"1703\" >";
                rtCode = this.getdataxml(out dataversionelement);
                if (rtCode != Global.errorstate.SUCCESS)
                {
                    return rtCode;
                }
                elements += dataversionelement;
                rtCode = this.getdataversionxml(out dataversionelement);
            if (rtCode != Global.errorstate.SUCCESS)
            {
                return rtCode;
            }
            elements += dataversionelement;
            
            // getdataxml leaves the Formdata element open, so the Formdataversions block is nested
            // inside it and both are closed here.
            elements += "</Formdata>";
            elements += "</Object>";


            // Joins the path with a backslash, which suits Windows-style paths.
            addfile(str_path + @"\" + filename, elements);
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.export","");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
                   
        }

        /// <summary>
        /// Concatenates the export output of every version inside a Formdataversions element. The
        /// code from getdataversions is returned, but versions are still written whenever a list
        /// came back.
        /// </summary>
        private int getdataversionxml(out string str_dataversionxml)                    //gives the xml for the form data version
        {
            str_dataversionxml = "";
            string xmldata = "";
            int rtCode = Global.errorstate.SUCCESS;
            Forms.formdataversionlist list = null;
            try
            {
                str_dataversionxml = "<Formdataversions>";
                rtCode = this.getdataversions(out list);
                if (list != null)
                {
                    if (list.items.Count > 0)
                    {
                        foreach (Forms.formdataversion obj_version in list.items)
                        {
                            obj_version.export(out xmldata);
                            if (xmldata != "" && xmldata != null)
                            {
                                str_dataversionxml = str_dataversionxml + xmldata;
                            }
                            obj_version.Dispose();
                        }
                    }
                    list.Dispose();
                }
                list = null;

                str_dataversionxml = str_dataversionxml + "</Formdataversions>";

            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.getversionxml", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }

        

        /// <summary>
        /// The list is created and assigned before getitems runs, so on failure the caller still
        /// receives a non-null list to dispose.
        /// </summary>
        public int getdataversions(out formdataversionlist obj_list)
        {
            int rtCode = Global.errorstate.SUCCESS;
            obj_list = null;
            try
            {
                obj_list = new formdataversionlist();
                obj_list.db = obj_db;
                obj_list.loggedinuser = obj_user;
                obj_list.id = id;
                rtCode = obj_list.getitems();
                if (rtCode != Global.errorstate.SUCCESS)
                {
                    return rtCode;
                }
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.getdataversions(out obj_list)", "");
                rtCode = Global.errorstate.SYSTEM_ERROR;
            }
            return rtCode;
        }

        /// <summary>
        /// Builds the opening Formdata tag with every core column as an XML-encoded attribute.
        /// formname, displayname, tenantid and the assembly columns are not included. The element
        /// is left unclosed for export to finish, and the result is always SUCCESS.
        /// </summary>
        private int getdataxml(out string str_dataxml)
        {                                                              //this sends the xml row for the formdata 
            str_dataxml = "";
            int rtCode = Global.errorstate.SUCCESS;
            str_dataxml = "<Formdata masterid=\"" + Util.glbfunctions.encodexml(id) + "\" createdby=\"" + Util.glbfunctions.encodexml(createdby) + "\" createddate=\"" + Util.glbfunctions.encodexml(createddate) + "\" modelxml=\"" + Util.glbfunctions.encodexml(modelxml) + "\" formversionid=\"" + Util.glbfunctions.encodexml(formversionid) + "\" deleteflag=\"" + Util.glbfunctions.encodexml(deleteflag) + "\" datastatus=\"" + Util.glbfunctions.encodexml(datastatus.ToString()) + "\" currentversionno=\"" + Util.glbfunctions.encodexml(currentversionno.ToString()) + "\" userlastname=\"" + Util.glbfunctions.encodexml(userlastname) + "\" lastcheckedinby=\"" + Util.glbfunctions.encodexml(lastcheckedinby) + "\" lastpublishedby=\"" + Util.glbfunctions.encodexml(lastpublishedby) + "\" lastpublisheddate=\"" + Util.glbfunctions.encodexml(lastpublisheddate) + "\" lastcheckedindate=\"" + Util.glbfunctions.encodexml(lastcheckedindate) + "\" lastcheckedinversion=\"" + Util.glbfunctions.encodexml(lastcheckedinversionno.ToString()) + "\" lastpublishedversion=\"" + Util.glbfunctions.encodexml(lastpublishedversionno.ToString()) + "\" lastcheckedoutby=\"" + Util.glbfunctions.encodexml(lastcheckedoutby) + "\" formdataid=\"" + Util.glbfunctions.encodexml(formdataid) + "\" >";
            return rtCode;
            
        }

        /// <summary>
        /// Writes the xml only when it is non-empty and the file does not exist yet, so an existing
        /// file is left as it is. FileMode.CreateNew throws if the file appears between the check
        /// and the open, and that error is logged here. StreamWriter writes UTF-8 by default.
        /// </summary>
        private void addfile(string str_filename, string str_xml)
        {
            try
            {
                if (str_xml != null && str_xml != "")
                {
                    if (!System.IO.File.Exists(str_filename))
                    {
                        System.IO.FileStream fs = new System.IO.FileStream(str_filename, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
                        System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
                        sw.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                        sw.Write(str_xml);
                        sw.Flush();
                        sw.Close();
                        sw.Dispose();
                        fs.Close();
                        fs.Dispose();
                    }
                }
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Forms.formdata.addfile", "");
            }
        }
        /// <summary>
        /// Runs cleanup only when called from Dispose(). The finalizer path does nothing, including
        /// leaving IsDisposed unchanged. db and the user are only dereferenced, not disposed.
        /// pageconfig is disposed only when initialisation is true.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    
                  
                    if (initialisation)
                    {
                        if (obj_pageconfig != null)
                            obj_pageconfig.Dispose();
                    }
                    
                    obj_pageconfig = null;
                    obj_db = null;
                    obj_user = null;
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// Standard dispose pattern: clean up managed state, then tell the garbage collector the
        /// finalizer no longer needs to run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Calls Dispose(false), which in this class releases nothing.
        /// </summary>
        ~formdata()
        {
            Dispose(false);
        }
        }
    }
