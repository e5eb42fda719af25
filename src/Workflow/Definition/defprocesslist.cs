/*
 * Holds a typed list of defprocess objects built from the WorkflowProcesses section of a workflow
 * definition's XML. Callers set db, loggedinuser and definitionid, then call initialise_function
 * to create and load a deffunction, initialise_processs to fetch the "/Package/WorkflowProcesses"
 * node through it, and getprocess to add one defprocess per WorkflowProcess child. Every child
 * shares this list's db, user, definition id and deffunction. Dispose releases the children, then
 * the deffunction when initialise_function created it.
 */
using System;

namespace Fendetec.Workflow.Definition
{
	public class defprocesslist : System.Collections.CollectionBase, IDisposable
	{
		private deffunction obj_function = null;
		private System.Xml.XmlDocument obj_xml = null;
		private System.Xml.XmlNode obj_xmlprocesses = null;
		private Fendetec.Util.karomidb obj_db = null;
		private Fendetec.Security.user obj_loggedinuser = null;

		private bool IsDisposed = false;
		/// <summary>
		/// Set only by initialise_function, so a deffunction assigned only through the functions
		/// property is not disposed by this list.
		/// </summary>
		private bool initialisation = false;

		private string str_definitionid = null;
		private string str_processid = null;

		private int int_versionno = 0;

		public defprocesslist()
		{ }

		public Fendetec.Util.karomidb db
		{
			get { return obj_db; }
			set { obj_db = value; }
		}

		public Fendetec.Security.user loggedinuser
		{
			get { return obj_loggedinuser; }
			set { obj_loggedinuser = value; }
		}

		public string definitionid
		{
			get { return str_definitionid; }
			set { str_definitionid = value; }
		}

		public string processid
		{
			get
			{
				// Returns an empty string while no processes node is loaded; otherwise it reads
				// the Id attribute of the WorkflowProcesses node itself, not of a single process.
				string str_value = "";
				if (ifexists == true)
					Fendetec.Util.xmlutil.getattribute(null, obj_xmlprocesses, "Id", out str_value);
				return str_value;
			}
		}

		public deffunction functions
		{
			get { return obj_function; }
			set { obj_function = value; }
		}

		public System.Xml.XmlNode xmlprocess
		{
			get { return obj_xmlprocesses; }
			set { obj_xmlprocesses = value; }
		}

		public int Add(defprocess item)
		{
			return List.Add(item);
		}

		public void Remove(defprocess item)
		{
			List.Remove(item);
		}

		public bool Contains(defprocess item)
		{
			return List.Contains(item);
		}

		public int IndexOf(defprocess item)
		{
			return List.IndexOf(item);
		}

		public void CopyTo(defprocess[] array, int index)
		{
			List.CopyTo(array, index);
		}

		public defprocess this[int index]
		{
			get { return ((defprocess)List[index]); }
			set { List[index] = value; }
		}

		public System.Collections.ICollection items
		{
			get { return List; }
		}

		public void initialise_function()
		{
			obj_function = new deffunction();
			obj_function.db = obj_db;
			obj_function.loggedinuser = obj_loggedinuser;

			obj_function.definitionid = definitionid;
			// The database, user and definition id are copied onto the new deffunction before its
			// definition is loaded.
			obj_function.loaddefinition();
			initialisation = true;
		}

		public void initialise_processs()
		{
			// Without a prior initialise_function call, obj_function is null, no node is fetched
			// and ifexists stays false.
			if (obj_function != null)
				obj_function.getxmlnode("/Package/WorkflowProcesses", out obj_xmlprocesses);
		}

        public bool ifexists
        {
			get
			{
				bool value = false;
				if (obj_xmlprocesses != null)
					value = true;
				return value;
			}
        }

        private void add_collection(string str_processid, System.Xml.XmlNode obj_xmlprocess)
        {
            defprocess obj_process = null;
            try
            {
                obj_process = new defprocess();
                obj_process.db = obj_db;
                obj_process.loggedinuser = obj_loggedinuser;

                obj_process.definitionid = definitionid;
				obj_process.functions = obj_function;
				obj_process.xmlprocess = obj_xmlprocess;

                Add(obj_process);
                obj_process = null;
            }
            catch(Exception ex)
            {
                // A failure while building one child is logged and swallowed, so getprocess moves
                // on to the next node; logging needs db to be set.
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocesslist.add_collection", "");
            }
        }

        public void getprocess()
        {
            try
            {
                if (ifexists)
                {
					string str_internalprocessid = "";
					foreach (System.Xml.XmlNode obj_xmlprocess in obj_xmlprocesses.SelectNodes("WorkflowProcess"))
					{
						// The out value is rewritten on each pass, and a node for which it comes
						// back null is skipped.
						Fendetec.Util.xmlutil.getattribute(null, obj_xmlprocess, "Id", out str_internalprocessid);
						
						if (str_internalprocessid != null)
							add_collection(str_internalprocessid, obj_xmlprocess);
					}
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocesslist.getprocess", "");
            }
        }

        private void disposechilds()
        {
            if (List.Count > 0)
            {
                // Walks backwards so that removing an item does not shift the indexes still to
                // visit; with three items, indexes 2, 1 and 0 are disposed and removed in that
                // order.
                for (int intI = List.Count - 1; intI >= 0; intI--)
                {
                    if (this[intI] != null)
                        this[intI].Dispose();
                    List.Remove(List[intI]);
                }
            }
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                // With false, as the finalizer passes, nothing is released and IsDisposed stays
                // false.
                if (disposedStatus)
                {
                    // Free managed resources here.
                    disposechilds();

                    // The deffunction is disposed only when this list created it, though the
                    // reference is cleared in either case.
                    if(initialisation == true && obj_function != null)
                        obj_function.Dispose();

                    obj_function = null;

                    obj_loggedinuser = null;
                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            // Invoke the Dispose(bool) method
            Dispose(true);

            // Tell the garbage collector not to call the finalizer
            // when all resources have been freed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only if Dispose was never called, since Dispose suppresses finalization; it passes
        /// false and therefore frees nothing.
        /// </summary>
        ~defprocesslist()
        {
            // Invoke the Dispose(bool) method
            Dispose(false);
        }
    }
}
