/*
 * Builds SQL queries for the clients table and for project databases, and hands each one to
 * GetResult, which returns a DataTable. Queries given a connection string run against that
 * database, while GetAllClients passes none. The constructors store the main connection string.
 * The two-argument constructor also takes the shared context from AppManager when that string
 * equals the data source constant. Text values placed into SQL are escaped by doubling single
 * quotes.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Caching;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using RenneBex;
using RenneBex.Business.Booking;
using RenneBex.Business.DBModels;
using RenneBex.Business.Events;
using RenneBex.Business.Projects;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Constants;
using RenneBex.Infrastructure.Events.Project;
using Prism.Events;
using Prism.Logging;
using SQLite.CodeFirst;
using Prism;
using System.Data.Common;
using System.Globalization;
using RenneBex.Services;
using RenneBex.Business.Progress;
using RenneBex.Business.CurveData;
using RenneBex.Business.DrawRangeData;
using RenneBex.Business;
using RenneBex.Business.WP;
using RenneBex.Business.Cashflow;

namespace RenneBex.Services
{
    /// <summary>
    /// Manages databse connection and queries
    /// </summary>
    public partial class DataManager : IDataManager
    {
        string connectionString;


        public DataManager(string connectionString)
        {
            this.connectionString = connectionString;

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connectionString"></param>
        public DataManager(string connectionString, string projConnectionString)
        {
            this.connectionString = connectionString;

            // The context is taken from AppManager only when the connection string matches the
            // data source constant. Otherwise this constructor leaves it unset.
            if (connectionString == Infrastructure.ConstantStrings.DataSource)
            {
                context = AppManager.Context;
            }

        }

        /// <summary>
        /// Function to get all the clients
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllClients()
        {
            return GetResult("SELECT * FROM Clients");
        }

        /// <summary>
        /// Function to get Project properties given a Project database connection
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public DataTable GetProjProperties(string connection)
        {
            // The query takes no caller input and filters PROJWBS to rows whose WBS_ID is 0.
            var query = "SELECT join_id,proj_short_name,Proj_Id,proj_ID,Cost_Type_Id,currency_Id,Cost_Currency_Id,fiscal_start FROM PROJWBS WHERE WBS_ID = 0";
            return GetResult(query, connection);
        }

        public DataTable GetWBSProperties(string connection, string join_id)
        {
            // Because join_id goes through ToSqlLiteral, a numeric id is compared as a bare number
            // and any other text as a quoted string.
            string query = "SELECT Join_Id,Proj_Short_Name,Wbs_Name FROM PROJWBS WHERE Join_Id = " + ToSqlLiteral(join_id);
            return GetResult(query, connection);
        }

        public DataTable GetCurrencyCode(string connection, string currencyId)
        {
            string query = "SELECT Currency_Sign FROM MONCURR WHERE Currency_Id = " + ToSqlLiteral(currencyId);
            return GetResult(query, connection);
        }

        /// <summary>
        /// Turns a value into SQL literal text. Text that parses as a whole integer is written back
        /// as that number, so "042" becomes 42 and " 7 " becomes 7, since Integer style allows
        /// surrounding whitespace and a sign. A null becomes NULL, and any other text is quoted
        /// with each ' doubled, so it's becomes 'it''s'.
        /// </summary>
        private static string ToSqlLiteral(string value)
        {
            long number;
            if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                return number.ToString(CultureInfo.InvariantCulture);
            return value == null ? "NULL" : "'" + value.Replace("'", "''") + "'";
        }

        public DataTable GetCalendarProjectLevel(string connection, string project_id)
        {
            // Unlike ToSqlLiteral, this keeps the id quoted even when it is numeric and only
            // doubles each single quote.
            var query = string.Format("SELECT Data FROM CalendarDefinition WHERE project_id = '{0}' AND Name = 'Global'", project_id == null ? null : project_id.Replace("'", "''"));
            return GetResult(query, connection);
        }

    }
}
