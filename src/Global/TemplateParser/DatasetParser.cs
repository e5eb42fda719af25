/*
 * Fills a text template with values from the first table of a data set. SetTemplate stores the
 * template, and ParseBlock expands each repeated block in place, row by row. Parse then replaces
 * the remaining tags with values from the first row. ParseBlock must come first, or Parse treats
 * the block markers as unknown columns and blanks them. Both methods go through parse, which swaps
 * each {...} for a column value passed through the modifiers named after colons.
 */
using System;
using System.Data;

namespace Fendetec.Global.TemplateParser
{
    /// <summary>
    /// Fills a template from the first table of a data set, with the tags of xmlmodelparser:
    /// {column} or {column:MODIFIER(params)} takes the column of the first row, and a block
    /// {BlockBegin--name}...{BlockEnd--name} is repeated once per row with that row's values.
    /// A column the table lacks gives an empty value.
    /// </summary>
    public class DatasetParser
    {
        private DataSet obj_dataset;
        private string str_template = "";
        private xmlmodelparser obj_modifiers = new xmlmodelparser();

        public DatasetParser(DataSet obj_data)
        {
            obj_dataset = obj_data;
        }

        public void SetTemplate(string str_templateblock)
        {
            str_template = str_templateblock ?? "";
        }

        public void ParseBlock()
        {
            int int_begin;
            // Each pass expands the first remaining block and splices the result back, so the loop
            // ends when no begin marker is left. For example, "a{BlockBegin--r}x{n}{BlockEnd--r}b"
            // with n values 1 and 2 becomes "ax1x2b".
            while ((int_begin = str_template.IndexOf("{BlockBegin--")) != -1)
            {
                int int_nameend = str_template.IndexOf("}", int_begin);
                // 13 is the length of "{BlockBegin--". In the example the marker starts at 1 and
                // its closing brace is at 15, so the name is the single character at 14, "r".
                string str_endtag = "{BlockEnd--" + str_template.Substring(int_begin + 13, int_nameend - int_begin - 13) + "}";
                int int_end = str_template.IndexOf(str_endtag, int_nameend);
                if (int_end == -1)
                {
                    throw new Exception("Could not find End of Block " + str_endtag);
                }
                string str_block = str_template.Substring(int_nameend + 1, int_end - int_nameend - 1);
                string str_parsed = "";
                // With no data set or no rows, the block is replaced by nothing.
                for (int int_row = 0; obj_dataset != null && int_row < obj_dataset.Tables[0].Rows.Count; int_row++)
                {
                    str_parsed += parse(str_block, int_row);
                }
                str_template = str_template.Substring(0, int_begin) + str_parsed + str_template.Substring(int_end + str_endtag.Length);
            }
        }

        public string Parse()
        {
            return parse(str_template, 0);
        }

        private string parse(string str_block, int int_row)
        {
            int int_start = 0;
            int int_end;
            // Stops at the first "{" that has no later "}"; any text between braces is taken as a
            // tag, whether or not it names a column.
            while ((int_start = str_block.IndexOf("{", int_start)) != -1 && (int_end = str_block.IndexOf("}", int_start)) != -1)
            {
                // Splitting on ':' gives the column first and then each modifier, so {name:UPPER}
                // with "ab" in name yields "AB".
                string[] arr_tag = str_block.Substring(int_start + 1, int_end - int_start - 1).Split(':');
                string str_value = "";
                if (obj_dataset != null && obj_dataset.Tables[0].Columns.Contains(arr_tag[0]) && obj_dataset.Tables[0].Rows.Count > int_row)
                {
                    str_value = obj_dataset.Tables[0].Rows[int_row][arr_tag[0]].ToString();
                }
                for (int int_mod = 1; int_mod < arr_tag.Length; int_mod++)
                {
                    obj_modifiers.ApplyModificator(ref str_value, arr_tag[int_mod]);
                }
                str_block = str_block.Substring(0, int_start) + str_value + str_block.Substring(int_end + 1);
                // Moving past the inserted value keeps braces inside a value from being read as
                // tags.
                int_start += str_value.Length;
            }
            return str_block;
        }
    }
}
