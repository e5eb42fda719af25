/*
 * Typed list of modelitem entries built from a form's XML model. The model node comes from
 * modelnode or loadxml. getelements then adds one item per top-level element of the first instance
 * node, and getchildelements adds one item per field under that element's rows. Every item shares
 * this collection's db, user and model node.
 */
using System;
using System.Xml;
using System.Collections;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Forms
{
	public class modelitems : System.Collections.CollectionBase, System.IDisposable
	{
		private karomidb obj_db = null;
		private user obj_user = null;
		private XmlNode obj_xmlnode = null;
		private bool IsDisposed = false;
		public modelitems()
		{
		}

		/// <summary>
		/// Get/Set property
		/// set the karomidb Property
		/// </summary>
		public karomidb db
		{
			set
			{
				this.obj_db = value;
			}
			get
			{
				return this.obj_db;
			}
		}

		/// <summary>
		/// Get/Set property
		/// set the user Property
		/// </summary>
		public user loggedinuser
		{
			set
			{
				this.obj_user = value;
			}
			get
			{
				return this.obj_user;
			}
		}

		public XmlNode modelnode
		{
			set
			{
				this.obj_xmlnode = value;
			}
			get
			{
				return this.obj_xmlnode;
			}
		}
		private string str_parentnode = "";
		public int Add(modelitem item)
		{
			return List.Add(item);
		}

		public void Remove(modelitem item)
		{
			List.Remove(item);
		}

		public bool Contains(modelitem item)
		{
			return List.Contains(item);
		}

		public int IndexOf(modelitem item)
		{
			return List.IndexOf(item);
		}

		public void CopyTo(modelitem[] array, int index)
		{
			List.CopyTo(array, index);
		}

		public modelitem this[int index]
		{
			get
			{
				return (modelitem) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public ICollection items
		{
			get
			{
				return List;
			}
		}

		/// <summary>
		/// Empties the list from the last index down. The removed items are not disposed here.
		/// </summary>
		private void disposechilds()
		{
			if (List.Count > 0)
			{
				for (int int_counter = List.Count - 1; int_counter >= 0; int_counter--)
				{
					List.Remove(List[int_counter]);
				}
			}
		}

		/// <summary>
		/// Replaces the model node with the parsed document's root element. Malformed XML makes
		/// LoadXml throw XmlException before the assignment, leaving the previous node in place.
		/// </summary>
		public void loadxml(string str_xml)
		{
			XmlDocument objXmlDoc = new XmlDocument();
			objXmlDoc.LoadXml(str_xml);
			obj_xmlnode = objXmlDoc.DocumentElement;
		}

		public void getchildelements(string str_childnode)
		{
			XmlNode obj_instance;
			// Both loaders first look for the first instance element anywhere under the model
			// node.
			xmlutil.getnode(null, obj_xmlnode, "//instance", out obj_instance);
			modelitem obj_item;
			string m_strFilter2 = str_childnode + "/row/*";
			XmlNodeList m_xmlelements;
			xmlutil.getnodelist(null, obj_instance, m_strFilter2, out m_xmlelements);
			if (m_xmlelements != null)
			{
				foreach (XmlNode element1 in m_xmlelements)
				{
					obj_item = new modelitem();
					obj_item.db = this.obj_db;
					obj_item.loggedinuser = this.obj_user;
					obj_item.modelnode = this.obj_xmlnode;
					obj_item.parentnodename = str_childnode;
					obj_item.nodename = element1.Name;
					// Items are appended to what is already listed, so calling a loader twice
					// lists each element twice.
					this.Add(obj_item);
				}
			}
			m_xmlelements = null;
			obj_instance = null;
		}

		public void getelements()
		{
			XmlNode obj_instance;
			xmlutil.getnode(null, obj_xmlnode, "//instance", out obj_instance);
			XmlNodeList m_xmlelements;
			// Only direct children of the instance node become items. Their parent is empty, so
			// each nodeset is the bare element name.
			xmlutil.getnodelist(null, obj_instance, "*", out m_xmlelements);
			if (m_xmlelements != null)
			{
				foreach (XmlNode element in m_xmlelements)
				{
					modelitem obj_item = new modelitem();
					obj_item.db = this.obj_db;
					obj_item.loggedinuser = this.obj_user;
					obj_item.modelnode = this.obj_xmlnode;
					obj_item.parentnodename = "";
					obj_item.nodename = element.Name;
					this.Add(obj_item);
				}
			}
			m_xmlelements = null;
			obj_instance = null;
		}

		protected virtual void Dispose(bool disposedStatus)
		{
			if (!this.IsDisposed)
			{
				if (disposedStatus)
				{
					this.disposechilds();
					this.obj_xmlnode = null;
					this.obj_user = null;
					this.obj_db = null;
					this.IsDisposed = true;

				}
			}
		}
		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		~modelitems()
		{
			this.Dispose(false);
		}
	}
}
