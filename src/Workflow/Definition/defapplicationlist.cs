/*
 * Collects the Application elements of one workflow process into defapplication wrappers. The list
 * holds a deffunction, either created by initialise_function or assigned through functions.
 * initialise_applications uses that deffunction to find the process's Applications container.
 * getapplications then wraps each Application child and adds it through the typed CollectionBase
 * members. Every child shares the list's deffunction, so disposing the list disposes the children
 * first and the deffunction last, and the deffunction only when the list created it.
 */
using System;
using System.Collections.Generic;

namespace Fendetec.Workflow.Definition
{
    public class defapplicationlist : System.Collections.CollectionBase, IDisposable
    {
        #region "Declaration"

        private deffunction obj_function;
        private System.Xml.XmlDocument obj_xml;
        /// <summary>
        /// Holds the Applications container, not a single application, once initialise_applications
        /// has run.
        /// </summary>
        private System.Xml.XmlNode obj_applicationnode;
        private Util.karomidb obj_db;
        private Security.user obj_loggedinuser;
        private bool IsDisposed;
        /// <summary>
        /// True only after initialise_function. It guards disposal of obj_function, so a
        /// deffunction passed in through functions is not disposed here.
        /// </summary>
        private bool initialisation;
        private string str_definitionid;
        private string str_processid;
        private int int_versionno;

        #endregion

        #region "Constructor / Destructor"

        public defapplicationlist()
        {
        }

        #endregion

        #region "Public Property"

        public Util.karomidb db
        {
            get
            {
                return obj_db;
            }
            set
            {
                obj_db = value;
            }
        }

        public Security.user loggedinuser
        {
            get
            {
                return obj_loggedinuser;
            }
            set
            {
                obj_loggedinuser = value;
            }
        }

        public string definitionid
        {
            get
            {
                return str_definitionid;
            }
            set
            {
                str_definitionid = value;
            }
        }

        public string processid
        {
            get
            {
                return str_processid;
            }
            set
            {
                str_processid = value;
            }
        }

        public int versionno
        {
            get
            {
                return int_versionno;
            }
            set
            {
                int_versionno = value;
            }
        }

        public System.Xml.XmlNode xmlapplication
        {
            get
            {
                return obj_applicationnode;
            }
            set
            {
                obj_applicationnode = value;
            }
        }

        #endregion

        #region "Collection class"

        public int Add(defapplication item)
        {
            return List.Add(item);
        }

        public void Remove(defapplication item)
        {
            List.Remove(item);
        }

        public bool Contains(defapplication item)
        {
            return List.Contains(item);
        }

        public int IndexOf(defapplication item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(defapplication[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public defapplication this[int index]
        {
            get
            {
                return (defapplication)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public System.Collections.ICollection items
        {
            get
            {
                return List;
            }
        }

        #endregion

        #region "Functions"

        public deffunction functions
        {
            get
            {
                return obj_function;
            }
            set
            {
                obj_function = value;
            }
        }

        /// <summary>
        /// db, loggedinuser and definitionid are copied into the new deffunction here, so set them
        /// first; changing them later does not reach it.
        /// </summary>
        public void initialise_function()
        {
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_loggedinuser;
            obj_function.definitionid = definitionid;

            obj_function.loaddefinition();

            initialisation = true;
        }
        #endregion

        #region "Public Function"

        public void initialise_applications()
        {
            if (obj_function != null)
                obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/Applications", out obj_applicationnode);
        }


        /// <summary>
        /// Children get the shared deffunction, definitionid, processid and their own node. Their
        /// own initialisation flag stays false, so disposing a child does not dispose the shared
        /// deffunction.
        /// </summary>
        private int add_collection(string str_applicationid, System.Xml.XmlNode obj_xmlapplication)
        {
            int int_cnt = -1;
            defapplication obj_application = null;

            try
            {
                obj_application = new defapplication();
                obj_application.functions = obj_function;
                obj_application.definitionid = definitionid;
                obj_application.processid = processid;
                obj_application.xmlapplication = obj_xmlapplication;

                this.Add(obj_application);
                obj_application = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defapplicationlist.add_collection", "");
            }

            return int_cnt;
        }

        /// <summary>
        /// Initialises the container on first use if it is not set. Each call appends wrappers for
        /// the Application children without clearing existing items, so calling it twice lists each
        /// application twice.
        /// </summary>
        public void getapplications()
        {
            try
            {
                if (obj_applicationnode == null)
                    this.initialise_applications();


                string str_id = "";
                if (obj_applicationnode != null)
                {
                    // Only direct Application children of the container are selected; applications
                    // nested deeper are not picked up.
                    foreach (System.Xml.XmlNode obj_node in obj_applicationnode.SelectNodes("Application"))
                    {
                        Util.xmlutil.getattribute(null, obj_node, "Id", out str_id);
                        if (str_id != null)
                        {
                            add_collection(str_id, obj_node);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defapplicationlist.getapplications", "");
            }
        }

        #endregion

        #region "Support Functions"

        /// <summary>
        /// Called first in Dispose, so the children are released before the deffunction they share.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                // Avoid the items being removed on the List and destroying the internal pointer
                for (int int_index = List.Count - 1; int_index >= 0; int_index--)
                {
                    if (this[int_index] != null)
                        this[int_index].Dispose();

                    List.Remove(List[int_index]);
                }
            }
        }

        #endregion

        #region "IDisposable Support"

        /// <summary>
        /// Only the managed path does any work. The finalizer's call with false leaves every field
        /// as it is.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (this.IsDisposed == false)
            {
                if (disposedStatus == true)
                {
                    disposechilds();

                    if (initialisation == true)
                    {
                        if (obj_function != null)
                            obj_function.Dispose();
                    }
                    obj_function = null;

                    obj_loggedinuser = null;
                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~defapplicationlist()
        {
            Dispose(false);
        }

        #endregion
    }
}
