using System;
using System.Xml;
using System.Collections;


namespace Fendetec.Workflow.Definition
{
	/// <summary>
	/// Collection of definvisibleparam built from the Parameter children of xmlparent. Every item
	/// shares this list's db, user, functions and parent node.
	/// </summary>
	public class definvisibleparamlist : CollectionBase, IDisposable
	{
		
		private deffunction obj_function;
		private XmlNode obj_xmlparent;
		private XmlNodeList obj_xmlparamcol;
		private Fendetec.Util.karomidb obj_db;
		private Fendetec.Security.user obj_user;
		private bool	IsDisposed;

		public definvisibleparamlist()
		{
		}

		public Fendetec.Util.karomidb db
		{
			set
			{
				obj_db		= value;
			}
			get
			{
				return obj_db;
			}
		}

		public Fendetec.Security.user loggedinuser
		{
			set
			{
				obj_user	= value;
			}
			get
			{
				return obj_user;
			}
		}

		public deffunction functions
		{
			set
			{
				obj_function	= value;
			}
			get
			{
				return obj_function;
			}
		}

		public XmlNode xmlparent
		{
			set
			{
				obj_xmlparent	= value;
			}
		}


		
		#region Collection Methods
		/// <summary>
		/// Adds a definvisibleparam to this collection
		/// </summary>
		/// <param name="item">definvisibleparam item to be added</param>
		/// <returns>returns the index of the item in the collection</returns>
		public int Add(definvisibleparam item)
		{
			return List.Add(item);
		}

		/// <summary>
		/// Removes the definvisibleparam from the collection
		/// </summary>
		/// <param name="item">definvisibleparam item to be removed</param>
		public void Remove(definvisibleparam item)
		{
			List.Remove(item);
		}

							
		/// <summary>
		/// Checks whether the definvisibleparam exists in the collection
		/// </summary>
		/// <param name="item">definvisibleparam item to be checked</param>
		/// <returns>returns true if definvisibleparam is found,
		/// else false</returns>
		public bool Contains(definvisibleparam item)
		{
			return List.Contains(item);
		}
		
		/// <summary>
		/// Gets the index of the definvisibleparam
		/// </summary>
		/// <param name="item">definvisibleparam item whose index is required</param>
		/// <returns>the current index of the given definvisibleparam item</returns>		
		public int IndexOf(definvisibleparam item)
		{
			return List.IndexOf(item);
		}
	
		/// <summary>
		/// copies the definvisibleparam items starting at the specified index 
		/// </summary>
		/// <param name="array">definvisibleparam[] item to be copied</param>
		/// <param name="index">index from which the collection elements should be copyied</param>
		public void CopyTo(definvisibleparam[] array, int index)
		{
			List.CopyTo(array,index);		
		}

		/// <summary>
		/// Retreives/sets the definvisibleparam in collection with the given index
		/// </summary>
		public definvisibleparam this[int index]
		{
			set
			{
				List[index]=value;
			}
			get
			{
				return ((definvisibleparam)List[index]);
			}
		}

		/// <summary>
		/// Gets the collection holding the parameters
		/// </summary>		
		public System.Collections.ICollection items
		{
			get
			{
				return List;
			}
		}

		#endregion

		/// <summary>
		/// Leaves the cache null when functions or xmlparent is not set, so getparameters then adds
		/// nothing.
		/// </summary>
		private void initialise_parameters()
		{
			if (obj_function!=null && obj_xmlparent!=null)
			{
				obj_function.getelementcol(ref  obj_xmlparent,"Parameter",out obj_xmlparamcol);
			}
		}


		public void closeparam()
		{
			obj_xmlparamcol	= null;
		}

		

		/// <summary>
		/// Gets the parameters list of the process
		/// </summary>
		public void getparameters()
		{
			// The node list is read once and cached. Call closeparam to force a fresh read. Each
			// call appends to the collection without clearing it, so a second call adds the same
			// parameters again.
			if (obj_xmlparamcol==null) initialise_parameters();

			if (obj_xmlparamcol!=null)
			{	
				for (int i=0;i<obj_xmlparamcol.Count;i++)
				{
					XmlNode obj_xmlparameter=obj_xmlparamcol[i];
					add_collection(obj_xmlparameter.InnerText,ref obj_xmlparameter);
					obj_xmlparameter=null;
				}
			}
		}

		/// <summary>
		/// Always returns -1; the value carries no status.
		/// </summary>
		private int add_collection(string str_parameterid,ref XmlNode obj_xmlparameter)
		{
			definvisibleparam obj_defproc=null;
			int	int_rcode=-1;

			try
			{
				obj_defproc						= new definvisibleparam();
				obj_defproc.db					= obj_db;
				obj_defproc.loggedinuser		= obj_user;
				obj_defproc.functions			= obj_function;
				obj_defproc.xmlparameter		= obj_xmlparameter;
				obj_defproc.xmlparent			= obj_xmlparent;
				Add(obj_defproc);
				obj_defproc						= null;
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definvisibleparamlist.add_collection","");
			}
			return int_rcode;
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Walks from the end so each removal leaves the lower indexes still to be visited
		/// unchanged.
		/// </summary>
		private void disposechilds()
		{
			if(List.Count > 0)
			{
				for(int i = List.Count-1 ; i >= 0 ; i--)
				{
					if(this[i] != null)
						this[i].Dispose();
					List.Remove(List[i]);
				}
			}
		}

		/// <summary>
		/// Children are disposed only on an explicit Dispose. The finalizer path does nothing.
		/// </summary>
		protected virtual void Dispose ( bool disposedStatus )
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					// Clean up your Custom Managed Resources 
					disposechilds();
					obj_user	 = null;
					obj_db		 = null;
					IsDisposed	 = true;
				}
			}
		}


		~definvisibleparamlist()
		{
			Dispose(false);
		}

		#endregion
	}
}
