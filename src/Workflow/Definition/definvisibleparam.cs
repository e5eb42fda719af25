/*
 * Wraps a single Parameter element, whose text content is the parameter id, under a parent node
 * that the caller supplies. The node is either handed in through xmlparameter, as
 * definvisibleparamlist does, or looked up under xmlparent by loadparameter. ifexists and
 * parameterid both depend on that node.
 */
using System;
using System.Xml;

namespace Fendetec.Workflow.Definition
{
	public class definvisibleparam : IDisposable
	{
	
		private deffunction			obj_function;
		private XmlNode				obj_parameternode;
		private XmlNode				obj_xmlparent;   
		private Fendetec.Util.karomidb			obj_db;
		private Fendetec.Security.user			obj_user;
		private int					int_loaded;
		private	bool IsDisposed;

		public definvisibleparam()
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
			get
			{
				return obj_function;
			}
			set
			{
				obj_function	= value;
			}
		}

		// Public Properties

		public string parameterid
		{
			get
			{
				string str_pid="";

				if (this.ifexists) 
					str_pid		= obj_parameternode.InnerText;

				return str_pid;
			}
		}


		public XmlNode xmlparent
		{
			set
			{
				obj_xmlparent	= value;
			}
		}

		public XmlNode xmlparameter
		{
			set
			{
				obj_parameternode	= value;
				
				if (obj_parameternode!=null)
					int_loaded	= 1;
			}
		}

		public bool ifexists
		{
			get
			{
				bool bool_isexist=false;

				if (obj_parameternode!=null) bool_isexist = true;

				return bool_isexist;
			}
		}



		// Parameter Functions
		public int loadparameter(string str_parameterid)
		{
			int int_rcode=-1;

			try
			{
				if (obj_function!=null)
				{
					// Finds the Parameter child of xmlparent whose text equals the id, so
					// xmlparent must be set first. If nothing matches, the node becomes null and
					// ifexists turns false.
					obj_function.getxmlnode(ref  obj_xmlparent,"Parameter[.=" + xpathliteral(str_parameterid) + "]",out obj_parameternode);
					int_loaded	= 1;
				}
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.deftool.initialise_tool","");
			}
			return int_rcode;
		}


		/// <summary>
		/// Same quoting rule as elsewhere: single quotes, otherwise double quotes, otherwise
		/// concat() when both kinds of quote appear.
		/// </summary>
		private static string xpathliteral(string str_value)
		{
			if (str_value==null) str_value="";
			if (str_value.IndexOf('\'')<0) return "'" + str_value + "'";
			if (str_value.IndexOf('"')<0) return "\"" + str_value + "\"";
			return "concat('" + str_value.Replace("'","',\"'\",'") + "')";
		}

		// Delete Function
		public void delete()
		{
			// Removes the node from the shared document, then clears the local reference.
			if (this.ifexists) obj_parameternode.ParentNode.RemoveChild(obj_parameternode);
			closeparam();
		}


		#region Delete functions

		public void closeparam()
		{
			obj_parameternode=null;
			int_loaded=0;
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose ( bool disposedStatus )
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					// Clean up your Custom Managed Resources 
					obj_user = null;
					obj_db = null;
					IsDisposed = true;
				}
			}
		}


		~definvisibleparam()
		{
			Dispose(false);
		}

		#endregion
	}
}
