/*
 * Process-wide dictionary mapping each string key to a list of DataTables.
 */
using System.Collections.Generic;
using System.Data;

namespace RenneBex.Infrastructure
{
    public class XerToDataTableMapper
    {
        public static Dictionary<string, List<DataTable>> XerTables = new Dictionary<string, List<DataTable>>();
    }
}
