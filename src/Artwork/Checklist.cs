/*
 * Data holders for checklists. AllChecklist wraps a list of CheckList, and each CheckList carries
 * its descriptive strings and a list of ChecklistField entries. Separate small classes carry a
 * save result, a department ID/name pair and a single form value. No class here has behaviour
 * beyond creating its lists.
 */
using System.Collections.Generic;
using System.Web;

namespace Fendetec.Artwork
{
    public class AllChecklist
    {
        public AllChecklist()
        {

            checkList = new List<CheckList>();
        }
        public List<CheckList> checkList;
    }

    public class CheckList
    {

        public CheckList()
        {

            // The field has no initializer, so it is always null here and the list is always
            // created empty.
            if (checkListfields == null)
                checkListfields = new List<ChecklistField>();
        }

        public string ChecklistId;
        public string Name;
        public string DisplayName;
        public string Mandatory;
        public string DepartmentId;
        public string DepartmentName;
        public string ChecklistStatus;
        public string ComponentType;
        public string Country;
        public string Category;
        public string SubCategory;
        public int isassociated;

        public List<ChecklistField> checkListfields;
    }
    public class ChecklistField
    {
        public string ID;
        public string fieldName;
        public string displayName;
        public string value;
        public bool isSelected;
    }

    public class Checklistresponse
    {
        public bool isSuccess;
        public bool isError;
        public string Message;
        public int wf_associated;
    }

    public class Departments
    {
        public string dept_id;
        public string dept_name;
    }

    public class FormFields
    {
        public string value;
    }
}
