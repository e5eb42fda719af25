/*
 * Tests DMS versioning settings, right checks, content-type import and box-list ownership on
 * in-memory data only. Settings go through an xml round trip, rights come from a DataSet set
 * directly on dmschecksecurity, and the box-list test checks that disposing the list leaves a
 * caller's dmsassociated intact.
 */
using System.Data;
using Fendetec.DMS;
using Fendetec.DMS.SqlStorage;
using Xunit;

namespace Fendetec.Tests
{
    /// <summary>
    /// DMS settings and rights without a database.
    /// </summary>
    public class DmsTests
    {
        [Fact]
        public void versioning_settings_start_from_the_default_layout_and_survive_a_reload()
        {
            dmsconfig obj_config = new dmsconfig();
            // An empty string loads the default layout, whose version type is 0.
            obj_config.loadxml("");
            Assert.Equal(0, obj_config.versiontype);
            obj_config.versiontype = dmsconstants.DMS_CONFIG_MAJORVERSION;
            obj_config.major = 2;
            obj_config.minor = 5;
            obj_config.versionhistory = 1;

            dmsconfig obj_reloaded = new dmsconfig();
            // Reloading from the saved xml must give back every value that was set, and checkout,
            // never set, keeps its default 0.
            obj_reloaded.loadxml(obj_config.xml);
            Assert.Equal(dmsconstants.DMS_CONFIG_MAJORVERSION, obj_reloaded.versiontype);
            Assert.Equal(2, obj_reloaded.major);
            Assert.Equal(5, obj_reloaded.minor);
            Assert.Equal(1, obj_reloaded.versionhistory);
            Assert.Equal(0, obj_reloaded.checkout);
        }

        /// <summary>
        /// Rows as dmssecurity.loadsecurity reads them: the user's level and deny flag, then the
        /// level each right needs (kb_rights_config).
        /// </summary>
        static DataSet rights(params int[][] arr_rows)
        {
            DataTable obj_table = new DataTable();
            foreach (string str_column in new[] { "sec_value", "sec_deny", "readcontent", "deletecontent" })
            {
                obj_table.Columns.Add(str_column, typeof(int));
            }
            foreach (int[] arr_row in arr_rows)
            {
                // Every row needs level 1 for readcontent and level 3 for deletecontent; only the
                // user's level and deny flag vary.
                obj_table.Rows.Add(arr_row[0], arr_row[1], 1, 3);
            }
            DataSet obj_ds = new DataSet();
            obj_ds.Tables.Add(obj_table);
            return obj_ds;
        }

        [Fact]
        public void a_right_is_granted_from_its_level_and_a_matching_deny_wins()
        {
            dmschecksecurity obj_security = new dmschecksecurity();
            // Level 2 reaches readcontent's 1 but not deletecontent's 3, so read is granted and
            // delete is refused.
            obj_security.obj_rightsecurity = rights(new[] { 2, 0 });
            Assert.True(obj_security.hasaccess(dmsconstants.DMS_SECURITY_READCONTENT));
            Assert.False(obj_security.hasaccess(dmsconstants.DMS_SECURITY_DELETECONTENT));

            // The second row denies at level 1, the level read needs, so the deny overrides the
            // grant from the first row.
            obj_security.obj_rightsecurity = rights(new[] { 2, 0 }, new[] { 1, 1 });
            Assert.False(obj_security.hasaccess(dmsconstants.DMS_SECURITY_READCONTENT));
            obj_security.Dispose();
        }

        [Fact]
        public void a_content_type_import_without_content_types_succeeds()
        {
            contenttypeassociation obj_association = new contenttypeassociation();
            Assert.Equal(0, obj_association.import("<Box><Contenttypes /></Box>", "b1", "2024"));
            obj_association.Dispose();
        }

        [Fact]
        public void a_box_list_leaves_an_assigned_dmsassociated_to_its_owner()
        {
            dmsassociated obj_mine = new dmsassociated();
            obj_mine.loadsecurity();
            sqlboxlist obj_list = new sqlboxlist();
            // The list first makes its own, as getitems does, then is handed the caller's.
            Assert.Equal(0, obj_list.loadassociated());
            obj_list.dmsassociated = obj_mine;
            obj_list.Dispose();
            // Disposing the list must not release an assigned dmsassociated: its dmssecurity is
            // still set afterwards.
            Assert.NotNull(obj_mine.dmssecurity);
            obj_mine.Dispose();
        }
    }
}
