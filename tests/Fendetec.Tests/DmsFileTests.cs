/*
 * Tests DMS file rows and file-system operations without a database. Each test instance gets its
 * own temporary folder, made in the constructor and deleted recursively in Dispose. Row-backed
 * objects are filled by table, which builds a one-row DataTable, and fillrow, which calls the
 * object's non-public datarow through reflection; the assertions then read properties or check the
 * codes that actions return for that state. The fileoperation tests work on real files in the
 * temporary folder, and the trash test points a karomidb at a server.xml written there.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using Fendetec.DMS;
using Fendetec.DMS.SqlStorage;
using Fendetec.Global;
using Fendetec.Util;
using Xunit;

namespace Fendetec.Tests
{
    /// <summary>
    /// DMS files without a database: rows handed to sqlfileversion/sqlfile the way their list
    /// classes hand them (the internal datarow), and fileoperation on a temporary folder.
    /// </summary>
    public class DmsFileTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the fresh GUID gives every test its own
        /// folder and no two tests share files.
        /// </summary>
        readonly string str_dir = Path.Combine(Path.GetTempPath(), "dmsfile" + Guid.NewGuid().ToString("N"));

        public DmsFileTests()
        {
            Directory.CreateDirectory(str_dir);
        }

        public void Dispose()
        {
            Directory.Delete(str_dir, true);
        }

        /// <summary>
        /// Only Rows[0] is passed, so the table must have a row. A DataTable can belong to only one
        /// DataSet, so each call needs a fresh table, which table supplies.
        /// </summary>
        static void fillrow(object obj_target, DataTable obj_table)
        {
            DataSet obj_ds = new DataSet();
            obj_ds.Tables.Add(obj_table);
            object[] obj_args = { obj_ds, obj_table.Rows[0] };
            obj_target.GetType().GetMethod("datarow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(obj_target, obj_args);
        }

        /// <summary>
        /// Columns added by name only are string columns, so int values such as version numbers are
        /// stored as their text. More values than columns makes Rows.Add throw.
        /// </summary>
        static DataTable table(string str_columns, params object[] obj_values)
        {
            DataTable obj_table = new DataTable();
            foreach (string str_column in str_columns.Split(','))
                obj_table.Columns.Add(str_column);
            obj_table.Rows.Add(obj_values);
            return obj_table;
        }

        static sqlfileversion version(int int_versionno, int int_lastcheckedin)
        {
            sqlfileversion obj_version = new sqlfileversion();
            fillrow(obj_version, table("versionid,fileid,version_no,title,lastcheckedinversion", "v1", "f1", int_versionno, "plan.docx", int_lastcheckedin));
            return obj_version;
        }

        [Fact]
        public void versionrow_shows_packed_number_title_and_history()
        {
            // 2 * 512 + 3 = 1027 is expected to show as "2.3", and with the last checked-in value
            // 1024 it is not historical.
            using (sqlfileversion obj_version = version(2 * 512 + 3, 1024))
            {
                Assert.Equal("2.3", obj_version.versionno);
                Assert.Equal("plan.docx", obj_version.title);
                Assert.False(obj_version.ishistorical);
            }
            // 512 = 1 * 512 + 0 shows as "1" with no minor part, and being below 1024 it counts as
            // historical.
            using (sqlfileversion obj_version = version(512, 1024))
            {
                Assert.Equal("1", obj_version.versionno);
                Assert.True(obj_version.ishistorical);
            }
        }

        [Fact]
        public void filerow_refuses_actions_its_state_or_rights_do_not_allow()
        {
            using (sqlfile obj_file = new sqlfile())
            {
                // With no row loaded the file does not exist, so checkin refuses before any state
                // check.
                Assert.Equal(errorconstants.DMS_FILENOTEXIST, obj_file.checkin(""));
                fillrow(obj_file, table("fileid,title,current_state,binflag", "f1", "plan.docx", dmsconstants.DMS_PUBLISH, 0));
                // A published file is not checked out, so it cannot be checked in.
                Assert.Equal(errorconstants.DMS_FILEALREADYPUBLISHED, obj_file.checkin(""));
                // No rights were loaded for the file: a guarded action is refused.
                sqlfileversion obj_version;
                Assert.Equal((int)errorcode.AccessDenied, obj_file.checkout("", out obj_version));
                // On refusal the out version is also expected to be null.
                Assert.Null(obj_version);
            }
            using (sqlfile obj_file = new sqlfile())
            {
                // binflag 1 marks the file as already in the bin, so trash reports it as not
                // existing instead of binning it again.
                fillrow(obj_file, table("fileid,current_state,binflag", "f2", dmsconstants.DMS_CHECKIN, 1));
                // Already in the bin.
                Assert.Equal(errorconstants.DMS_FILENOTEXIST, obj_file.trash());
            }
        }

        [Fact]
        public void fileoperation_writes_whole_files_and_pieces()
        {
            string str_path = Path.Combine(str_dir, "a.txt");
            using (fileoperation obj_op = new fileoperation())
            {
                byte[] byt_content = { 1, 2, 3, 4 };
                Assert.Equal(0, obj_op.updatefile(str_path, ref byt_content));
                byt_content = new byte[] { 9 };
                // A whole write replaces a longer file.
                Assert.Equal(0, obj_op.updatefile(str_path, ref byt_content));
                Assert.Equal(new byte[] { 9 }, File.ReadAllBytes(str_path));
                byt_content = new byte[] { 7, 8 };
                // Writing {7, 8} at offset 1 over the one-byte file {9} extends it to {9, 7, 8},
                // so a piece write keeps the bytes before the offset.
                Assert.Equal(0, obj_op.updatefile(str_path, 1, ref byt_content));
                Assert.Equal(new byte[] { 9, 7, 8 }, File.ReadAllBytes(str_path));
            }
        }

        [Fact]
        public void fileoperation_moves_files_and_skips_missing_ones()
        {
            string str_source = Path.Combine(str_dir, "a.txt");
            string str_target = Path.Combine(str_dir, "b.txt");
            File.WriteAllText(str_source, "x");
            using (fileoperation obj_op = new fileoperation())
            {
                Assert.Equal(0, obj_op.movefile(str_source, str_target));
                Assert.False(File.Exists(str_source));
                Assert.Equal("x", File.ReadAllText(str_target));
                // Moving a source that no longer exists still returns 0 and creates no target.
                Assert.Equal(0, obj_op.movefile(str_source, Path.Combine(str_dir, "c.txt")));
                Assert.False(File.Exists(Path.Combine(str_dir, "c.txt")));
            }
        }

        [Fact]
        public void fileoperation_renames_files_and_folders()
        {
            string str_old = Path.Combine(str_dir, "old.txt");
            File.WriteAllText(str_old, "x");
            using (fileoperation obj_op = new fileoperation())
            {
                Assert.Equal(0, obj_op.renamefile(str_old, Path.Combine(str_dir, "new.txt"), true));
                Assert.True(File.Exists(Path.Combine(str_dir, "new.txt")));
                Assert.False(File.Exists(str_old));
                // With the check, a missing folder is created under the new name.
                Assert.Equal(0, obj_op.renamefolder(Path.Combine(str_dir, "none"), Path.Combine(str_dir, "made"), true));
                Assert.True(Directory.Exists(Path.Combine(str_dir, "made")));
            }
        }

        [Fact]
        public void fileoperation_trashes_into_the_enterprise_bin_or_deletes()
        {
            // karomidb("none", str_dir) gets a config folder here whose enterprise path is the
            // temporary folder, so the bin is expected at str_dir/dmsbin.
            Directory.CreateDirectory(Path.Combine(str_dir, "config"));
            File.WriteAllText(Path.Combine(str_dir, "config", "server.xml"),
                "<server><karomienterprise>" + str_dir + "</karomienterprise><company id=\"none\" /></server>");
            string str_kept = Path.Combine(str_dir, "kept.txt");
            string str_gone = Path.Combine(str_dir, "gone.txt");
            File.WriteAllText(str_kept, "k");
            File.WriteAllText(str_gone, "g");
            using (karomidb obj_db = new karomidb("none", str_dir))
            using (fileoperation obj_op = new fileoperation())
            {
                obj_op.db = obj_db;
                Assert.Equal(0, obj_op.trashfile(str_kept));
                // With false, trashfile deletes the file outright, while the one-argument call
                // above moves it into the bin.
                Assert.Equal(0, obj_op.trashfile(str_gone, false));
            }
            Assert.False(File.Exists(str_kept));
            Assert.False(File.Exists(str_gone));
            // The search covers all subfolders, so the test does not depend on how the bin lays
            // out its folders; exactly one binned copy with the original content is expected.
            string[] arr_binned = Directory.GetFiles(Path.Combine(str_dir, "dmsbin"), "kept.txt", SearchOption.AllDirectories);
            Assert.Single(arr_binned);
            Assert.Equal("k", File.ReadAllText(arr_binned[0]));
            Assert.Empty(Directory.GetFiles(Path.Combine(str_dir, "dmsbin"), "gone.txt", SearchOption.AllDirectories));
        }
    }
}
