/*
 * Static helpers for ADO.NET data: reading and writing single DataRow cells with DBNull handling,
 * checking that a SqlConnection can be opened, finding a row by key, and merging IOrmConvertable
 * objects into a DataTable. FindRow and MergeObjects treat an int key of -1 or a Guid.Empty key as
 * a record that is not stored yet. Such a key is never matched and leads to a new row.
 * MergeObjects itself issues no database commands; it adds, edits or deletes rows of the in-memory
 * table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using QuavaVex.Interfaces;
using QuavaVex.Digest.Enumerators;

namespace QuavaVex.Helpers
{
    public class DataBase
    {
        /// <summary>
        /// Copies the cell into value only when the column exists and the cell is not DBNull, and
        /// returns whether it did. Otherwise value keeps what the caller passed in, so a caller can
        /// preload a default. The cast is an unboxing cast, so ValueType must match the stored type
        /// exactly; an int column read as long throws InvalidCastException.
        /// </summary>
        public static bool GetColumnValue<ValueType>(DataRow row, string column_name, ref ValueType value)
        {
            var result = false;

            if (row.Table.Columns.Contains(column_name))
            {
                if (!System.Convert.IsDBNull(row[column_name]))
                {
                    value = (ValueType) row[column_name];
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Assigns value only when it differs from the cell's content, and null clears the cell to
        /// DBNull. A missing column is ignored without notice. Example: a cell holding 5 is left as
        /// is when given 5, becomes 6 when given 6, and becomes DBNull when given null.
        /// </summary>
        public static void AddColumnValue(ref DataRow row, string column_name, object value)
        {
            if (row.Table.Columns.Contains(column_name))
            {
                if (value != null && !row[column_name].Equals(value))
                {
                    row[column_name] = value;
                }
                else if (value == null)
                {
                    // Зануление ячейки!
                    row[column_name] = DBNull.Value;
                }
            }
        }

        /// <summary>
        /// Tests the connection by opening it and closing it again, and reports true only if it
        /// reached Open. The connection is left closed on success even if it was already open when
        /// passed in. Any exception is caught and returned as false, with its message in error.
        /// </summary>
        public static bool TryOpenConnection(SqlConnection connection, out string error)
        {
            var success = false;
            error = "";

            try
            {
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }

                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                    success = true;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Returns the first non-deleted row whose cell equals property, skipping DBNull cells and
        /// sentinel keys. found is only ever set to true, so it must come in false. With no match
        /// and add_new true, a NewRow with the key filled is returned but not added to the table;
        /// with add_new false the result is null. Example: for ids -1, 4, 7 and property 7, row 0
        /// is skipped and row 2 is returned.
        /// </summary>
        public static DataRow FindRow<ValueType>(DataTable table, string column_name, ValueType property, ref bool found,
            bool add_new = true)
        {
            DataRow row = null;
            var evaluate = true;
            var index = 0;
            var found_index = 0;

            while (evaluate)
            {
                if (index < table.Rows.Count)
                {
                    // Deleted rows are skipped because reading their current values throws
                    // DeletedRowInaccessibleException.
                    if (!(table.Rows[index].RowState == DataRowState.Deleted))
                    {
                        if (!System.Convert.IsDBNull(table.Rows[index][column_name]))
                        {
                            var value = (ValueType) table.Rows[index][column_name];
                            var type = value.GetType();

                            if ((type == typeof(int) && value.Equals(-1)) ||
                                (type == typeof(Guid) && value.Equals(Guid.Empty)))
                            {
                                index++;
                                continue;
                            }

                            if (value.Equals(property))
                            {
                                found = true;
                                evaluate = false;
                                found_index = index;
                            }
                        }
                    }

                    index++;
                }
                else
                {
                    evaluate = false;
                }
            }

            if (found)
            {
                row = table.Rows[found_index];
            }
            else if (row == null)
            {
                if (add_new)
                {
                    row = table.NewRow();
                    row[column_name] = property;
                }
            }

            return row;
        }

        /// <summary>
        /// Each object renders a row through ToDataRow. Its ObjectID, either a scalar or a
        /// List&lt;object&gt;/object[] composite key, becomes a Select filter over id_column. A
        /// matched row is deleted when State is Deleted, or otherwise updated from
        /// UpdateableFields. A sentinel key, judged by the first part for composite keys, or no
        /// match appends the rendered row. Objects that yield no row count as errors, and the
        /// result is true only when none failed. id_column needs at least as many names as the key
        /// has parts.
        /// </summary>
        public static bool MergeObjects<ValueType>(List<ValueType> upd_objects, ref DataTable table,
            List<string> id_column) where ValueType : IOrmConvertable
        {
            var errors = "";
            var index = 0;
            var errors_count = 0;

            foreach (var obj in upd_objects)
            {
                DataRow row = null;
                var error = "";

                obj.ToDataRow(table, ref row, out error, false, false);

                if (row != null)
                {
                    var filter = "";
                    var empty_filter = false;

                    if (obj.ObjectID.GetType() == typeof(List<object>) || obj.ObjectID.GetType() == typeof(object[]))
                    {
                        List<object> keys = null;

                        if (obj.ObjectID.GetType() == typeof(List<object>))
                        {
                            keys = (List<object>) obj.ObjectID;
                        }
                        else if (obj.ObjectID.GetType() == typeof(object[]))
                        {
                            keys = new List<object>(obj.ObjectID as object[]);
                        }

                        if (keys.Count > 0 && (keys[0].Equals(-1) || keys[0].Equals(Guid.Empty)))
                        {
                            empty_filter = true;
                        }
                        else
                        {
                            filter = "";

                            for (var i = 0; i < keys.Count; i++)
                            {
                                if (i > 0)
                                {
                                    filter += " AND\r\n";
                                }

                                // Example: keys {5, 7} with columns {A, B} give "A='5' AND\r\nB='7'"
                                // for DataTable.Select, which converts the quoted text to the
                                // column's type, so Guid keys work as well as numbers.
                                filter += $"{id_column[i]}='{keys[i]}'";
                            }
                        }
                    }
                    else if (obj.ObjectID.Equals(Guid.Empty) || obj.ObjectID.Equals(-1))
                    {
                        empty_filter = true;
                    }
                    else
                    {
                        filter = $"{id_column[0]}='{obj.ObjectID}'";
                    }

                    if (empty_filter)
                    {
                        table.Rows.Add(row);
                    }
                    else
                    {
                        var rows = table.Select(filter);

                        if (rows.Length == 0)
                        {
                            table.Rows.Add(row);
                        }
                        else
                        {
                            if (obj.State == ItemState.Deleted)
                            {
                                rows[0].Delete();
                            }
                            else
                            {
                                foreach (string field in obj.UpdateableFields)
                                {
                                    if (!rows[0][field].Equals(row[field]))
                                    {
                                        rows[0][field] = row[field];
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    errors += $"{error}\r\n";
                    errors_count++;
                }

                index++;
            }

            return errors_count == 0;
        }
    }
}
