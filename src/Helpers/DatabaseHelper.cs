/*
 * Runs stored procedures, SQL text and non-query statements on the SQL Server connection behind an
 * EF Core DbContext, and maps query results onto new instances of T. The three reading methods
 * each build a command on that connection and add every dictionary entry as a parameter whose name
 * gets an "@" prefix. They then fill a DataSet through a SqlDataAdapter and pass the first table
 * to ConvertToList. ExecuteNonQuery opens the connection when it is closed, runs the command and
 * returns the number of affected rows. Any failure is rethrown as a new Exception that carries the
 * original message and inner exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

namespace LANNOTRO.BMS.Api.Helpers
{
    /// <summary>
    /// T needs a public parameterless constructor, because ConvertToList creates one object for
    /// each row with Activator.CreateInstance.
    /// </summary>
    public static class DatabaseHelper<T> where T : class
    {
        /// <summary>
        /// for stored procedure
        /// </summary>
        public static IEnumerable<T> ExecuteStoredProcedure(DbContext dbContext, string storedProcName, Dictionary<string, object> queryParams)
        {
            DataSet ds = new DataSet();
            using (var command = dbContext.Database.GetDbConnection().CreateCommand())
            {
                try
                {
                    command.CommandText = storedProcName;
                    command.CommandType = CommandType.StoredProcedure;

                    // The cast throws unless the context's provider hands out SqlCommand objects,
                    // so these methods only work with the SQL Server provider.
                    SqlCommand sqlcommand = (SqlCommand)command;
                    sqlcommand.Parameters.Clear();

                    // Keys are given without the "@", so key "Id" with value 5 becomes parameter
                    // @Id = 5, and AddWithValue infers the SQL type from the value.
                    foreach (var queryParam in queryParams)
                    {
                        sqlcommand.Parameters.AddWithValue("@" + queryParam.Key, queryParam.Value);
                    }

                    SqlDataAdapter dataAdapter = new SqlDataAdapter(sqlcommand);
                    // Fill opens the connection if it is closed and closes it again afterwards, so
                    // no explicit Open is needed on this path.
                    dataAdapter.Fill(ds);

                    // Only the first result set is mapped, and a procedure that returns no result
                    // set makes Tables[0] throw, which then passes through the catch below.
                    IEnumerable<T> ListOfT = ConvertToList(ds.Tables[0]);

                    return ListOfT;
                }
                catch (Exception exc)
                {
                    throw new Exception(exc.Message, exc.InnerException);
                }
            }
        }

        /// <summary>
        /// Same flow as the stored procedure path, but the command is plain SQL text that refers to
        /// the parameters by their "@" names.
        /// </summary>
        public static IEnumerable<T> ExecuteSQLQuery(DbContext dbContext, string sqlQuery, Dictionary<string, object> queryParams)
        {
            DataSet ds = new DataSet();
            using SqlCommand command = (SqlCommand)dbContext.Database.GetDbConnection().CreateCommand();
            try
            {
                command.CommandText = sqlQuery;
                command.CommandType = CommandType.Text;

                foreach (var queryParam in queryParams)
                {
                    command.Parameters.AddWithValue("@" + queryParam.Key, queryParam.Value);
                }

                using SqlDataAdapter dataAdapter = new SqlDataAdapter(command);
                dataAdapter.Fill(ds);

                IEnumerable<T> ListOfT = ConvertToList(ds.Tables[0]);

                return ListOfT;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message, exc.InnerException);
            }
        }

        /// <summary>
        /// Overload without parameters, so sqlQuery runs exactly as given.
        /// </summary>
        public static IEnumerable<T> ExecuteSQLQuery(DbContext dbContext, string sqlQuery)
        {
            DataSet ds = new DataSet();
            using SqlCommand command = (SqlCommand)dbContext.Database.GetDbConnection().CreateCommand();
            try
            {
                command.CommandText = sqlQuery;
                command.CommandType = CommandType.Text;

                using SqlDataAdapter dataAdapter = new SqlDataAdapter(command);
                dataAdapter.Fill(ds);
                IEnumerable<T> ListOfT = ConvertToList(ds.Tables[0]);

                return ListOfT;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message, exc.InnerException);
            }
        }

        public static int ExecuteNonQuery(DbContext dbContext, string sqlQuery, Dictionary<string, object> queryParams)
        {
            using (var command = dbContext.Database.GetDbConnection().CreateCommand())
            {
                try
                {
                    command.CommandText = sqlQuery;
                    command.CommandType = CommandType.Text;

                    SqlCommand sqlcommand = (SqlCommand)command;
                    foreach (var queryParam in queryParams)
                    {
                        sqlcommand.Parameters.AddWithValue("@" + queryParam.Key, queryParam.Value);
                    }

                    // A connection the context has already opened is reused as it is.
                    if (command.Connection.State == ConnectionState.Closed)
                    {
                        command.Connection.Open();
                    }

                    int result = sqlcommand.ExecuteNonQuery();

                    if (command.Connection.State == ConnectionState.Open)
                    {
                        command.Connection.Close();
                    }

                    return result;
                }
                catch (Exception exc)
                {
                    throw new Exception(exc.Message, exc.InnerException);
                }
            }
        }

        private static List<T> ConvertToList(DataTable dt)
        {
            // Column names are lowered once, so each property lookup ignores case: column
            // "USERNAME" fills property UserName.
            var columnNames = dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName.ToLower()).ToList();

            var properties = typeof(T).GetProperties();

            return dt.AsEnumerable().Select(row =>
            {
                var objT = Activator.CreateInstance<T>();

                foreach (var property in properties)
                {
                    if (columnNames.Contains(property.Name.ToLower()))
                    {
                        try
                        {
                            // The value is assigned without conversion, so a DBNull or a type
                            // mismatch throws, and the catch leaves that property at its default.
                            property.SetValue(objT, row[property.Name]);
                        }
                        catch (Exception)
                        {
                            // ignore
                        }
                    }
                }

                return objT;
            }).ToList();
        }
    }
}
