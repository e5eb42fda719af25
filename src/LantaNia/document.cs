/*
 * Holds the state of one loaded workflow document: the forms collection built from XML by loadxml,
 * the current work item and object, the database settings and the logged-in user. Most helpers
 * either query the forms collection or a child collection of the current work item, using
 * XPath-style filters built from the given names and numbers, and then read or write element
 * values such as visible, instanceno, dataid, type and status. loadxml must run before any member
 * that touches the forms collection. currentworkitem must be set before the participant, deadline
 * and link helpers, because they use it without a null check. The date helpers return an empty
 * string while no database object is set.
 */
using System;
using System.Globalization;
using Fendetec.Util;
using Fendetec.Security;
namespace LantaNia
{
	public class document: IDisposable
	{
        /// <summary>
        /// Forms collection built by loadxml; it is null until then and again after Dispose.
        /// </summary>
        private forms obj_document;
        private Boolean IsDisposed;

        /// <summary>
        /// Work item whose participant, deadline and link collections are read and written by the
        /// helpers below; Dispose disposes it.
        /// </summary>
        private form obj_currentworkitem;
        private form obj_currentobject;

        private karomidb obj_db;
        private user obj_user;

        private string str_currentaction = "";
        /// <summary>
        /// Starts as "0" and is kept as a string; nothing in this class reads it except its own
        /// property.
        /// </summary>
        private string str_replicateindex = "0";

		public document()
		{
		}

        public form currentworkitem
        {
            get { return obj_currentworkitem; }
            set 
            {
                obj_currentworkitem = value;
            }
        }

        public string currentaction
        {
            get { return str_currentaction; }
            set { str_currentaction = value; }
        }

        public form currentobject
        {
            get { return obj_currentobject; }
            set 
            {
                obj_currentobject = null;
                obj_currentobject = value;
            }
        }

        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        public string replicateindex
        {
            get { return str_replicateindex; }
            set { str_replicateindex = value; }
        }

        /// <summary>
        /// Each call builds a new forms collection from the given XML and replaces the reference
        /// held here.
        /// </summary>
        public void loadxml( string str_xml )
        {
            obj_document = new forms();
            obj_document.initform( str_xml );
        }

        public string xml
        {
            // Throws a NullReferenceException if loadxml has not run yet.
            get { return obj_document.xml; }
        }

        public forms forms
        {
            get { return obj_document; }
        }
        public void reloadform()
        {
            obj_document.reloadform();
        }
        public void closeforms()
        {
            obj_document.closeforms();
        }
        /// <summary>
        /// Work happens only on an explicit Dispose (disposedStatus true). The current work item
        /// and the forms collection are disposed, while the current object, database and user
        /// references are only cleared. IsDisposed makes a second call do nothing. The forms
        /// collection is disposed without a null check, so loadxml must have run first.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    if (obj_currentworkitem != null)
                        obj_currentworkitem.Dispose();

                    obj_currentworkitem = null;
                    obj_currentobject = null;

                    obj_document.Dispose();
                    obj_document = null;

                    obj_db = null;
                    obj_user = null;

                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public form form_getform( string str_formname, string str_instanceno )
        {
            return obj_document.getformbyname( str_formname,"","",
                                              "/model/instance[@id='" + str_formname + "' and @no='" + str_instanceno + "']");
        }

        /// <summary>
        /// Instance "0" only updates the display name on the "form" entry with that name. Any other
        /// number creates a user form from that entry, sets its display name, clears dataid, and
        /// then closes and reloads the forms so the new instance joins the collection. In both
        /// cases the result is looked up again through form_getform, so it is null when no matching
        /// instance exists after the update.
        /// </summary>
        public form form_newinstance(string str_formname, string str_displayname, string str_instanceno)
        {
            form obj_col = null;
            form obj_tempform = null;
            int int_instanceno;
            if (str_instanceno == "0")
            {
                obj_tempform = obj_document.getformbyname( "form","name",str_formname,"");
                if(obj_tempform!=null)
                    obj_tempform.elements["displayname"].value = str_displayname;
            }
            else
            {
                obj_col = obj_document.getformbyname( "form","name",str_formname,"");
                // A non-numeric instance number leaves int_instanceno at 0.
                Int32.TryParse( str_instanceno,out int_instanceno);
                if (obj_col != null)
                {
                    obj_tempform = obj_col.createuserform(int_instanceno);
                    obj_tempform.elements["displayname"].value = str_displayname;
                    obj_tempform.elements["dataid"].value = "";

                    // rebuild form
                    this.obj_document.closeforms();
                    // The reload must follow closeforms so that the collection is rebuilt with the
                    // new user form in it.
                    this.obj_document.reloadform();
                }
            }

            obj_tempform = null;
            // Fetched again from the collection, which may have been rebuilt above, instead of
            // returning the earlier reference.
            obj_tempform = form_getform(str_formname,str_instanceno);
            obj_col = null;

            return obj_tempform;
        }

        /// <summary>
        /// Switches the named workitemform entry of the work item to another instance: it sets
        /// instanceno, clears dataid and marks the entry visible. Nothing happens if no entry with
        /// that name exists.
        /// </summary>
        public void form_changeinstance( form obj_workitem, string str_formname, string str_instanceno )
        {
            form obj_tempform = null;
            obj_tempform = obj_workitem.forms("workitemform","name[.='" + str_formname + "']");
            if (obj_tempform != null)
            {
                obj_tempform.elements["instanceno"].value = str_instanceno;
                obj_tempform.elements["dataid"].value = "";
                obj_tempform.elements["visible"].value = "1";
            }
            obj_tempform=null;            
        }

        /// <summary>
        /// Copies the named workitemform entry with createcopy and gives the copy the new instance
        /// number, an empty dataid and visible "1". The original entry is left unchanged, and the
        /// copy is not returned.
        /// </summary>
        public void form_createinstance(form obj_workitem, string str_formname, string str_instanceno)
        {
            form obj_tempform = null;

            obj_tempform = obj_workitem.forms("workitemform", "name[.='" + str_formname + "']");
            if (obj_tempform != null)
            {
                form obj_tempusernewform = obj_tempform.createcopy();
                obj_tempusernewform.elements["instanceno"].value = str_instanceno;
                obj_tempusernewform.elements["dataid"].value = "";
                obj_tempusernewform.elements["visible"].value = "1";                
            }
            obj_tempform = null;
                        
        }

        /// <summary>
        /// Returns the instanceno of the first item whose visible value is 1. For visible values
        /// "0","1","1" it returns the second item's number. It returns "" when no item is visible
        /// or the form is missing. An empty or non-numeric visible value makes Convert.ToInt32
        /// throw.
        /// </summary>
        public string form_workitem_curinstance( form obj_workitem, string str_formname )
        {
            form obj_tempform = null;
            string str_curinstance = "";
            int int_countform=0;

            obj_tempform = obj_workitem.forms("workitemform", "name[.='" + str_formname + "']");
            if (obj_tempform != null)
            {
                int_countform = obj_tempform.items.Count;
                for (int i = 0; i < int_countform; i++)
                {
                    if ( Convert.ToInt32( obj_tempform.items[i].elements["visible"].value ) == 1 )
                    {
                        str_curinstance = obj_tempform.items[i].elements["instanceno"].value;
                        break;
                    }
                }
            }
            obj_tempform = null;

            return str_curinstance;

        }

        public void form_changeinstanceno( string str_formname, string str_displayname, string str_oldinstanceno, string str_newinstanceno )
        {
            form obj_tempform = null;
            form obj_tempinstanceform = null;
            obj_tempform = obj_document.getformbyname("","","","/model/instance[@id='" + str_formname + "' and @no='" + str_oldinstanceno + "']");
            if (obj_tempform!=null)
            {
                obj_tempform.setattribute("no", str_newinstanceno.ToString());
                obj_tempinstanceform = obj_document.getformbyname("","","", "/model/instance[@id='form' and name='" + str_formname + "' and instanceno='" + str_oldinstanceno + "']");
                if (obj_tempinstanceform != null)
                {
                    obj_tempinstanceform.elements["instanceno"].value = str_newinstanceno;
                    obj_tempinstanceform.elements["displayname"].value = str_displayname;
                }
                obj_tempinstanceform=null;                
            }
            obj_tempform=null;
        }

        /// <summary>
        /// Returns 0 for empty, null, non-numeric or out-of-range text, e.g. "42" gives 42 and "4x"
        /// gives 0.
        /// </summary>
        public int tonumeric( string str_data )
        {
            int int_data = 0;
            if( str_data != "")
            {
                Int32.TryParse(str_data,out int_data);
            }
            return int_data;
        }

        /// <summary>
        /// Copies a repeating section row by row. Parent row 0 goes into the child's existing first
        /// row, and each further parent row goes into a new row appended with addrow. Child rows
        /// that already exist are not removed. With 3 parent rows and 2 child rows, the child ends
        /// with 4 rows: row 0 overwritten, the old row 1 kept, and two new rows. The child is
        /// expected to have at least one row.
        /// </summary>
        public void form_sinkrepeatsection( field obj_parentnode, field obj_childnode)
        {

            elementitems obj_parentfield = null;
            elementitems obj_childfield = null;
            fields obj_currentParentfield = null;
            fields obj_currentChildfield = null;

            obj_parentfield = obj_parentnode.items;
            obj_childfield = obj_childnode.items;

            if (obj_parentfield.Count > 0)
            {
                for (int j = 0; j < obj_parentfield.Count; j++)
                {
                    obj_currentParentfield = obj_parentfield[j];
                    if (j == 0)
                    {
                        obj_currentChildfield = obj_childfield[j];
                        repeat_movevalues(obj_currentParentfield, obj_currentChildfield);
                        obj_currentChildfield = null;
                    }
                    else
                    {
                        obj_currentChildfield = obj_childnode.addrow();
                        repeat_movevalues(obj_currentParentfield, obj_currentChildfield);
                        obj_currentChildfield = null;
                    }
                    obj_currentParentfield = null;
                }
            }
            obj_childfield = null;
            obj_parentfield = null;
        }
        /// <summary>
        /// For each parent column whose id also exists in the child row, the value is copied.
        /// Columns found on only one side are left alone. Nothing is copied if either row has no
        /// columns.
        /// </summary>
        private void repeat_movevalues( fields obj_parentcol, fields obj_childcol)
        {
            field obj_currentParentField = null;
            string str_parentColid;
            if (obj_parentcol.Count > 0 && obj_childcol.Count>0)
            {
                for (int j = 0; j < obj_parentcol.Count; j++)
                {
                    obj_currentParentField = obj_parentcol[j];
                    str_parentColid = obj_currentParentField.id;
                    if (obj_childcol.Contains(str_parentColid))
                    {
                        obj_childcol[str_parentColid].value = obj_currentParentField.value;
                    }
                    obj_currentParentField=null;
                }
            }
        }

        /// <summary>
        /// Copies every parent element into the child element with the same id. Repeating elements
        /// go through form_sinkrepeatsection, and plain elements have their value assigned, which
        /// also marks the child form as updated. Ids found on only one side are ignored.
        /// </summary>
        public void form_sinkelements(form obj_parentform, form obj_childform)
        {
            fields obj_parentfield = null;
            fields obj_childfield = null;
            field obj_currentParentfield = null;
            string str_parentid;

            obj_parentfield = obj_parentform.elements;
            obj_childfield = obj_childform.elements;

            if (obj_parentfield.Count > 0 && obj_childfield.Count>0)
            { 
                for (int i = 0; i < obj_parentfield.Count; i++)
                {
                    obj_currentParentfield = obj_parentfield[i];

                    str_parentid = obj_currentParentfield.id;

                    if (obj_childfield.Contains(str_parentid))
                    {
                        // ismultiple is true when the element has row children.
                        if (obj_currentParentfield.ismultiple)
                        {
                            form_sinkrepeatsection(obj_currentParentfield,obj_childfield[str_parentid]);
                        }
                        else
                        {
                            obj_childfield[str_parentid].value = obj_currentParentfield.value;
                        }
                    }
                    obj_currentParentfield = null;
                }
            }
            obj_childfield = null;
            obj_parentfield = null;
            
        }

        /// <summary>
        /// The empty filter selects every workitemform entry, so all of them are set to visible
        /// "0".
        /// </summary>
        public void form_makeinvisible(form obj_workitem)
        {
            form obj_tempform = null;
            int int_countform = 0;

            obj_tempform = obj_workitem.forms("workitemform", "");
            if (obj_tempform != null)
            {
                int_countform = obj_tempform.items.Count;
                for (int i = 0; i < int_countform; i++)
                {
                    obj_tempform.items[i].elements["visible"].value = "0";
                }
            }
            obj_tempform = null;
        }

        /// <summary>
        /// Same as form_makeinvisible, but limited to entries with the given name.
        /// </summary>
        public void form_makeforminvisible(form obj_workitem, string str_formname)
        {
            form obj_tempform = null;
            int int_countform = 0;

            obj_tempform = obj_workitem.forms("workitemform", "name[.='" + str_formname + "']");
            if (obj_tempform != null)
            {
                int_countform = obj_tempform.items.Count;
                for (int i = 0; i < int_countform; i++)
                {
                    obj_tempform.items[i].elements["visible"].value = "0";
                }
            }
            obj_tempform = null;
        }

        /// <summary>
        /// Sets visible "1" on every workitemform entry with the given name, whatever its instance
        /// number.
        /// </summary>
        public void form_makevisible(form obj_workitem, string str_formname)
        {
            form obj_tempform = null;
            int int_countform = 0;

            obj_tempform = obj_workitem.forms("workitemform", "name[.='" + str_formname + "']");
            if (obj_tempform != null)
            {
                int_countform = obj_tempform.items.Count;
                for (int i = 0; i < int_countform; i++)
                {
                    obj_tempform.items[i].elements["visible"].value = "1";
                }
            }
            obj_tempform = null;
        }

        /// <summary>
        /// Narrows the filter to one name and instance number, so only matching entries become
        /// visible. Other instances keep their current visibility.
        /// </summary>
        public void form_makeinstancevisible( form obj_workitem, string str_formname, string str_instanceno )
        {
            form obj_tempform = null;
            int int_countform = 0;

            obj_tempform = obj_workitem.forms("workitemform", "name[.='" + str_formname + "'] and instanceno[.='"+ str_instanceno +"']");
            if (obj_tempform != null)
            {
                int_countform = obj_tempform.items.Count;
                for (int i = 0; i < int_countform; i++)
                {
                    obj_tempform.items[i].elements["visible"].value = "1";
                }
            }
            obj_tempform = null;            
        }

        /// <summary>
        /// Sets the Sform attribute to "1" on the registry entry for this form name and instance;
        /// form_dontsaveform removes the same attribute again.
        /// </summary>
        public void form_saveform( string str_formname, string str_instanceno )
        {
            form obj_tempform = null;

            obj_tempform = obj_document.getformbyname("form", "", "", "/model/instance[@id='form' and name[.='" + str_formname + "'] and instanceno[.='" + str_instanceno + "']]");
            if (obj_tempform != null)
            {
                obj_tempform.setattribute("Sform", "1");
            }
            obj_tempform = null;
        }

        public void form_dontsaveform(string str_formname, string str_instanceno)
        {
            form obj_tempform = null;

            obj_tempform = obj_document.getformbyname("form", "", "", 
                "/model/instance[@id='form' and name[.='" + str_formname + "'] and instanceno[.='" + str_instanceno + "']]");
            if (obj_tempform != null)
            {
                obj_tempform.removeattribute("Sform");
            }
            obj_tempform = null;
        }

        /// <summary>
        /// Replaces the destination repeat with rows from the source repeat. deleteallrows first
        /// leaves one blank destination row. Source row 0 fills that row, and later rows are
        /// appended with addrow. Each row of arr_mapparameters is a (source column, destination
        /// column) pair; for example {{"qty","quantity"}} copies each row's qty into quantity. If
        /// the source has no rows, the destination is left untouched. An unknown column name throws
        /// from the fields indexer.
        /// </summary>
        public void form_moverepeatsection( form obj_sourceform, form obj_destform, string str_sourcerepeat, 
                                            string str_destrepeat, string[,] arr_mapparameters)
        {
            elementitems obj_parentfield = null;
            field obj_currentChildfield = null;
            int int_items = 0;

            obj_parentfield = obj_sourceform.elements[str_sourcerepeat].items;
            obj_currentChildfield = obj_destform.elements[str_destrepeat];

            if (obj_parentfield.Count > 0)
            {
                //delete old rows
                obj_currentChildfield.deleteallrows();

                for (int j = 0; j < obj_parentfield.Count; j++)
                {
                        fields obj_tempcol = obj_parentfield[j];

                        fields obj_childcol = null;
                        if (j == 0)
                        {
                            // deleteallrows has already reloaded items, so index 0 is the single
                            // remaining blank row.
                            obj_childcol = obj_currentChildfield.items[j];
                        }
                        else
                        {
                            obj_childcol = obj_currentChildfield.addrow();
                        }                    
                                        
                        int_items = arr_mapparameters.GetLength(0);
                        for (int k = 0; k < int_items; k++)
                        {
                            string str_soureceelement = arr_mapparameters[k, 0];
                            string str_destelement = arr_mapparameters[k, 1];
                            obj_childcol.elements[str_destelement].value = obj_tempcol.elements[str_soureceelement].value;
                        }
                        obj_childcol = null;
                        obj_tempcol = null;
                }
            }
            obj_currentChildfield = null;
            obj_parentfield = null;
        }

        /// <summary>
        /// Reads one element of the "workflow" form, or returns "" when that form is absent.
        /// </summary>
        public string workflowcreator( string str_element )
        {
            string str_value = "";
            form obj_col = null;
            obj_col = obj_document["workflow"];
            if (obj_col != null)
            {
                str_value = obj_col.elements[str_element].value;
            }
            obj_col = null;
            return str_value;

        }

        /// <summary>
        /// Scans all participants without stopping early, so the value comes from the last one with
        /// type "5" and status "2". It returns "" when none matches.
        /// </summary>
        public string approvedparticipant(string str_element)
        {
            string str_value = "";
            int int_count;
            form obj_col = null;

            obj_col = obj_currentworkitem.forms("participant");
            if (obj_col != null)
            {
                {
                    int_count = obj_col.items.Count;
                    for (int i = 0; i < int_count; i++)
                    {
                        if (obj_col.items[i].elements["type"].value == "5" && obj_col.items[i].elements["status"].value == "2")
                        {
                            str_value = obj_col.items[i].elements[str_element].value;
                        }
                    }
                }
            }
            return str_value;
        }


        /// <summary>
        /// Like approvedparticipant but checks only type "5", whatever the status; the last match
        /// wins.
        /// </summary>
        private string gvar_curparticipant(string str_element)
        {
            string str_value = "";
            int int_count;
            form obj_col = null;
            {
                obj_col = obj_currentworkitem.forms("participant");

                if (obj_col != null)
                {
                    {
                        int_count = obj_col.items.Count;
                        for (int i = 0; i < int_count; i++)
                        {
                            if (obj_col.items[i].elements["type"].value == "5" )
                            { 
                                str_value = obj_col.items[i].elements[str_element].value;
                            }
                        }
                    }
                }
            }

            return str_value;
        }

        /// <summary>
        /// Returns the last deadline item whose deadlineid matches, or null when there is none or
        /// no deadline collection.
        /// </summary>
        public form getdeadline(string str_deadlineid)
        {
            int int_count;
            form obj_col = null;
            form obj_result = null;

            obj_col = obj_currentworkitem.forms("deadline");

            if (obj_col != null && obj_col.items != null)
            {

                {
                    int_count = obj_col.items.Count;
                    for (int i = 0; i < int_count; i++)
                    {
                        if (obj_col.items[i].elements["deadlineid"].value == str_deadlineid)
                        {
                            obj_result = obj_col.items[i];
                        }
                    }
                }
            }

            return obj_result;
        }

        public string curparticipant( string str_element )
        {
            return gvar_curparticipant( str_element );             
        }

        /// <summary>
        /// Uses the current work item's workitemid to load link instances whose toworkitemid
        /// matches. It returns the element from the last link with status "1". It returns "" when
        /// the work item id is empty or no link matches.
        /// </summary>
        public string incominglink(string str_element)
        {
            string str_value = "";
            form obj_col = null;
            int int_count;
            string str_workitemid = "";
            str_workitemid = obj_currentworkitem.elements["workitemid"].value;
            if (str_workitemid != "")
            { 
                obj_col = obj_document.getformsbyname("link", "", "", "/model/instance[@id='link' and toworkitemid[.='" + str_workitemid + "']]");
                if( obj_col != null )
                {
                    {
                        int_count = obj_col.items.Count;
                        for (int i = 0; i < int_count; i++)
                        {
                            if (obj_col.items[i].elements["status"].value == "1")
                            {
                                str_value = obj_col.items[i].elements[str_element].value;
                            }
                        }

                    }
                }
            }
            return str_value;
        }

        /// <summary>
        /// Returns true unless at least one participant has status "2"; it is also true when there
        /// is no participant collection.
        /// </summary>
        public bool isautocomplete()
        {
            bool bool_result = true;
            form obj_col = null;

            obj_col = obj_currentworkitem.forms("participant");
            if( obj_col != null )
            { 
                int int_formcount = 0;
                int_formcount = obj_col.items.Count;
                for( int i=0; i <  int_formcount; i++ )
                {
                    if (obj_col.items[i].elements["status"].value == "2")
                    {
                        bool_result = false;
                    }
                }                
            }
            return bool_result;
        }

        /// <summary>
        /// Writes the value into the named element of every participant with type "3".
        /// </summary>
        public void setroleparameter(string str_element, string str_value)
        {
            form obj_col = null;

            obj_col = obj_currentworkitem.forms("participant");
            if (obj_col != null)
            {
                int int_formcount = 0;
                int_formcount = obj_col.items.Count;
                for (int i = 0; i < int_formcount; i++)
                {
                    if (obj_col.items[i].elements["type"].value == "3")
                    {
                        obj_col.items[i].elements[str_element].value = str_value;
                    }
                }
            }
        }

        /// <summary>
        /// Calls setpreviousvalue on each top-level element; field.setpreviousvalue itself recurses
        /// into the rows of repeating elements.
        /// </summary>
        public void setpreviousvalue(form obj_form)
        {
            fields obj_elementcol = null;
            obj_elementcol = obj_form.elements;
            if (obj_elementcol.Count > 0)
            {
                for (int i = 0; i < obj_elementcol.Count; i++)
                {
                    obj_elementcol[i].setpreviousvalue();
                }
            }
            obj_elementcol = null;
        }

        /// <summary>
        /// Writes the value into userid of every participant with type "4".
        /// </summary>
        public void setparticipantgroup(string str_value)
        {
            form obj_col = null;

            obj_col = obj_currentworkitem.forms("participant");
            if (obj_col != null)
            {
                int int_formcount = 0;
                int_formcount = obj_col.items.Count;
                for (int i = 0; i < int_formcount; i++)
                {
                    if (obj_col.items[i].elements["type"].value == "4")
                    {
                        obj_col.items[i].elements["userid"].value = str_value;
                    }
                }
            }
        }

        public string getcurrentipdate()
        {
            string str_result="";
            if (obj_db != null)
            {
                // Current date and time for the database locale, converted by date.systemtoinput
                // into the database's input date format.
                date.systemtoinput(date.getcurrentdatetime(obj_db.locale), obj_db.InputDateFormat, obj_db.locale, out str_result);
            }
            return str_result;
        }

        public string getcurrentsystemdate()
        {
            string str_result = "";
            if (obj_db != null)
            {
                // Uses the value's default ToString rather than any of the database's date
                // formats.
                str_result = date.getcurrentdatetime(obj_db.locale).ToString();
            }
            return str_result;
        }

        public string getcurrentdbdate()
        {
            string str_result = "";
            if (obj_db != null)
            {
                // Same as getcurrentipdate, but converted into the database date format.
                date.systemtodb(date.getcurrentdatetime(obj_db.locale), obj_db.DbDateFormat, obj_db.locale, out str_result);
            }
            return str_result;
        }

        /// <summary>
        /// Converts the input-format date to the system format. It then parses that string with the
        /// database locale's date format (user overrides off), adds the days (a negative count
        /// subtracts) and converts back to the input format. DateTime.Parse throws if the converted
        /// text cannot be parsed.
        /// </summary>
        public string adddays(string str_date, int int_nodays)
        {
            string str_result = "";
            string str_temp = "";
            if (obj_db != null)
            {
                date.inputtosystem(str_date, obj_db.InputDateFormat, obj_db.SysDateFormat, obj_db.locale, out str_temp);
                DateTimeFormatInfo dtinfo = new CultureInfo(obj_db.locale, false).DateTimeFormat;
                date.systemtoinput((DateTime.Parse(str_temp, dtinfo)).AddDays(int_nodays), obj_db.InputDateFormat, obj_db.locale, out str_result);
            }
            return str_result;
        }

    }
}
