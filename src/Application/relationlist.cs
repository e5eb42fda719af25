/*
 * Holds a typed, in-memory list of relation objects and fills it from the database.
 * getitems(string) calls the query-building overload, which combines the version id, the optional
 * module id and the search text into a SQL select over relationship records ordered by name. It
 * then turns each returned row into a relation that carries this list's db and logged-in user. The
 * caller sets db, versionid and loggedinuser before loading, while moduleid is optional. Load
 * errors are logged and rethrown, and Dispose empties the list and drops the db and user
 * references.
 */
using System; 
using System.Collections;
using System.Data;
using System.Collections.Generic;
using Fendetec.Util;
using Fendetec.Security;
 
namespace Fendetec.Application
 { 
public class relationlist : System.Collections.CollectionBase, IDisposable ///'list of relation
 { 
	/// <summary>
	/// Supplies query execution, the database prefixes and the nolock hint used in the SQL text; it
	/// must be set before getitems runs.
	/// </summary>
	karomidb obj_db; 
	user obj_user;
	string str_moduleid;
	string str_versionid;
	#region  'Public Properties

	public karomidb db
	 { 
		 set
		 { 
			obj_db=value;
		 } 

		get
		 { 
			return obj_db;
		 } 
		 
	 } 
 
    public user loggedinuser
	 { 
		 set
		 { 
			 obj_user=value;
		 } 

		get
		 { 
			 return obj_user;
		 } 
		 
	 }
    /// <summary>
    /// Write-only and required before getitems, since the query calls Replace on it.
    /// </summary>
    public string versionid
    {
        set
        {
            str_versionid = value;
        }
    }
    /// <summary>
    /// Write-only; a null or empty value leaves the module filter out of the query.
    /// </summary>
    public string moduleid
    {
        set
        {
            str_moduleid = value;
        }
    }

	#endregion 

	#region  'public methods

	public relationlist ()
	 { 
	 }


	
 public int Add(relation item)
 { 
return List.Add(item);
 }

 public void Remove(relation item)
 { 
List.Remove(item);
 }

 public bool Contains(relation item)
 { 
return List.Contains(item);
 }

 public int IndexOf(relation item)
 { 
return List.IndexOf(item);
 }

 public void CopyTo(relation [] array, int index)
 { 
List.CopyTo(array, index);
 }
 
 
public relation this[int index]
 { 
get
 						 { 
 // Casts the stored object back to relation; an out-of-range index throws from the underlying
 // list.
 return (relation) List[index];
 }
	set
	{ 
List[index] = value;
}
}

	public ICollection  items
	 { 
		 get
		 { 
		return this.List;
		 } 
	 }

//--------------------------------------
/// 'name : getitems
/// 'desc : fills the list with the relations based on the search string
/// 'params:
/// ' 1. str_search-->string   --> string to search
/// 'retutns: 0 --> success
/// '         <>0 --> error no.
/// 
//---------------------------------------

public int getitems(string str_search)
{ 
 DataSet obj_dataset=null;		
 DataRow obj_datarow;
 relation obj_item=null;	
 int int_retvalue=-1;
 try 
 { 
	// A nonzero code is returned before any rows are added, so items already in the list are kept.
	int_retvalue=getitems(str_search, out obj_dataset);
	if (int_retvalue!=0)
	 { 
		 return int_retvalue;
	 } 
	if (obj_dataset!=null)
	 { 
		// Only the first table is read; zero rows leave the list unchanged and return 0.
		if (obj_dataset.Tables[0].Rows.Count>0) 
		 { 
			for (int int_rowcnt=0;int_rowcnt< obj_dataset.Tables[0].Rows.Count;int_rowcnt++)
			 { 
				obj_item=new relation();
 obj_datarow=obj_dataset.Tables[0].Rows[int_rowcnt];		
 obj_item.db=obj_db; 
obj_item.loggedinuser=obj_user;		
obj_item.datarow( ref obj_dataset,ref obj_datarow);
 Add(obj_item);
                // Because the item is cleared after Add, the finally block only disposes an item
                // left unadded by an exception.
                obj_item = null;
                obj_datarow = null;
			 } 
		 } 
			obj_dataset.Dispose();
	} 
	obj_dataset=null;
	return int_retvalue;
 } 
 catch (Exception ex) 
 { 
 errorlogger.logerror(ex);
throw; 
 } 

finally 
 { 
   if (obj_item!= null) 
		 {obj_item.Dispose();}
		obj_item=null;	
	   if (obj_dataset!= null) 
		 {obj_dataset.Dispose();}
		obj_dataset=null;	

 } 


} 


    /*-----------------------------------------------------------
 'name : getcondition  
 'desc : returns the condition based on the passed parameters 
 'params:
 ' 1. str_moduleid-->string    --> str_moduleid
 ' 2. str_text-->string        --> str_text
 ' 3. str_objectid-->string    --> str_objectid
 ' 
 ' returns:String containing the search condition
------------------------------------------------------------*/

private string getcondition( string  str_moduleid, string  str_text, string str_objectid)
{ 
    // Each clause is prefixed with the pending " and ", so joins appear only between clauses that
    // are present. For example, module "M1" and text "ab" give the module subquery, " and ", then
    // relationship_name like N'%ab%'. If all three values are empty, the result is "".
    string str_condition=""; 
	string str_and="";
    //object type
	if ((str_moduleid!="" ) && (str_moduleid!=null))
	{ 
    str_condition = " appl_relationship_master.object_type in "+
    "(select object_type from " + 
    obj_db.defaultdb + 
    "portal_objectmaster " +
    "portal_objectmaster " +
    obj_db.nolock +
    " where module_id='" + 
    str_moduleid.Replace("'","''") + 
    "')";
	str_and=" and ";
	}
    //search string
	if ((str_text!="")&&(str_text!=null))	
	{ 
    str_condition = str_condition + str_and + 
    " appl_relationship_master.relationship_name like N'%" + 
    str_text.Replace("'","''") + 
    "%'";
	str_and=" and "; 
    }
	//object id
	if ((str_objectid!="")&&(str_objectid!=null))	
	{ 
	str_condition =  str_condition+  str_and + " appl_relationship_master.objece_id = '" + str_objectid.Replace("'","''") + "'";
	}
    return str_condition;
}

//---------------------------------------
/// 'name : getitems()
/// 'desc : gets the relations of the version based on the search string
/// 'params:
/// ' 1. str_search-->string   --> string to search
/// ' 2. obj_dataset-->DataSet --> resulting dataset
/// 'retutns: 0 --> success
/// '         <>0 --> error no.
//---------------------------------------
public int getitems(string str_search, out DataSet obj_dataset)
{ 
	string str_query; 
	string str_condition="";
	int int_retvalue=-1; 
try 
 { 
    str_condition=getcondition(str_moduleid,str_search,"");
	// A temporary relation is created only to read its selectedcolumns list, and it is disposed
	// right after.
	relation obj_hier=new relation();
	str_query="Select " + obj_hier.selectedcolumns+" from " + 
				obj_db.configdb + "appl_relationship_master appl_relationship_master " + 
				obj_db.nolock + " inner join " + obj_db.configdb + "appl_link_data rl " + obj_db.nolock + 
				"on rl.version_id = '"+ str_versionid.Replace("'","''")+"' and appl_relationship_master.relationship_id= rl.link_data ";
	obj_hier.Dispose();
	obj_hier=null;
    if (str_condition!="")
      str_query = str_query + " where  " +  str_condition;            
      
    str_query = str_query +" order by relationship_name asc";
	
	// GetDataSet fills the out dataset, and its return code is passed back unchanged, with 0
	// meaning success.
	int_retvalue=obj_db.GetDataSet(str_query,out obj_dataset);
	
	if(int_retvalue!=0)
	 { 
	   return int_retvalue;
	 } 
	 

	 return int_retvalue;
 } 
 catch (Exception ex) 
 { 
 errorlogger.logerror(ex);
throw; 
 } 

} 


#endregion 

#region  ' internal methods
private void disposechilds()
 { 
	if (List.Count >0) 
	 { 
		// Removal walks from the end so that each removal does not shift the indexes still to be
		// visited.
		for (int int_cnt=List.Count-1;int_cnt>=0;int_cnt--)
		 { 
			List.Remove(List[int_cnt]);
		 } 
	 } 

 } 

 private bool IsDisposed;

protected virtual void Dispose(bool disposedStatus)
 { 
	// IsDisposed is set only on the true path, so the finalizer's false call leaves everything as
	// it is.
	if (!(IsDisposed))
	 { 
		if (disposedStatus)
		 { 
			disposechilds();
	   		obj_user=null;
	   		obj_db=null;
      	   	IsDisposed = true;
		 } 
	 } 
} 

 public void Dispose()
 { 
	disposechilds();
  	Dispose(true);
 	System.GC.SuppressFinalize(this);
 }

~relationlist() { Dispose(false); }

#endregion 
 
} 
 
} 
