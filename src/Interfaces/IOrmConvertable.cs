/*
 * Contract for moving an object to and from a DataRow. FromDataRow fills the object and also
 * receives a sender and ProgressEventArgs, while ToDataRow writes the object back. Both return a
 * bool and hand back an error string.
 */
using System.Collections.Generic;
using System.Data;
using QuavaVex.Digest.Enumerators;
using QuavaVex.Helpers;

namespace QuavaVex.Interfaces {
    public interface IOrmConvertable {
        ItemState State { get; set; }
        object ObjectID { get; set; }
        object MergeCondition { get; }
        List<string> UpdateableFields { get; }
        bool FromDataRow(DataSet dataset, DataTable table, DataRow row, object sender, ProgressEventArgs e, out string error);
        bool ToDataRow(DataTable table, ref DataRow row, out string error, bool dont_search, bool dont_add);
    }
}
