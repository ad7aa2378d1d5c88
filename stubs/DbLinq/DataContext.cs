// Stand-in for the DbLinq library (only the members this project calls): DataContext over
// MySQL/MariaDB through MySql.Data. Rows are mapped by the [Table]/[Column]/[Association]
// attributes; one instance per primary key per context; changes are found at SubmitChanges by
// comparing column values with those read (or inserted) and written as INSERT/UPDATE/DELETE.
// Every value goes to the server as a command parameter.

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DbLinq.Vendor;
using MySql.Data.MySqlClient;

namespace DbLinq.Data.Linq
{
    public class DataContext : IDisposable
    {
        /// <summary>A tracked row: its mapping and its column values as last read or written.</summary>
        private sealed class Tracked
        {
            public MetaTable Table;
            public object[] Original;
        }

        /// <summary>Primary key values of a row, compared value by value.</summary>
        private sealed class RowKey : IEquatable<RowKey>
        {
            private readonly object[] _values;

            public RowKey(object[] values)
            {
                _values = values;
            }

            public bool Equals(RowKey other)
            {
                return other != null && _values.SequenceEqual(other._values);
            }

            public override bool Equals(object obj)
            {
                return Equals(obj as RowKey);
            }

            public override int GetHashCode()
            {
                int hash = 17;
                foreach (object value in _values)
                    hash = hash * 31 + (value == null ? 0 : value.GetHashCode());
                return hash;
            }
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }

        private readonly bool _ownsConnection;
        private readonly Dictionary<Type, object> _tables = new Dictionary<Type, object>();
        private readonly Dictionary<Type, Dictionary<RowKey, object>> _identity = new Dictionary<Type, Dictionary<RowKey, object>>();
        private readonly Dictionary<object, Tracked> _tracked = new Dictionary<object, Tracked>(ReferenceComparer.Instance);
        private readonly List<object> _inserts = new List<object>();
        private readonly List<object> _deletes = new List<object>();

        /// <summary>A MySqlConnection is made from the string.</summary>
        public DataContext(string connectionString)
            : this(new MySqlConnection(KeepCredentials(connectionString)), new MySql.MySqlVendor())
        {
            _ownsConnection = true;
        }

        /// <summary>
        /// mappingSource is ignored here, whereas the real DbLinq DataContext builds its mapping
        /// from the MappingSource given.
        /// </summary>
        public DataContext(string connection, MappingSource mappingSource)
            : this(connection)
        {
        }

        /// <summary>
        /// mappingSource is ignored here too; the real DbLinq DataContext takes its mapping from
        /// it.
        /// </summary>
        public DataContext(IDbConnection connection, MappingSource mappingSource)
            : this(connection, new MySql.MySqlVendor())
        {
        }

        /// <summary>
        /// mappingSource is dropped here as well, unlike the real DbLinq DataContext, which uses it
        /// for the mapping.
        /// </summary>
        public DataContext(IDbConnection connection, MappingSource mappingSource, IVendor vendor)
            : this(connection, vendor)
        {
        }

        /// <summary>
        /// vendor is never stored or consulted, so SQL is always built by this class; the real
        /// DbLinq DataContext generates its SQL through the vendor given.
        /// </summary>
        public DataContext(IDbConnection connection, IVendor vendor)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            Connection = connection;
        }

        /// <summary>
        /// The connection. Its ConnectionString keeps the user id and password as given (the
        /// string form adds "Persist Security Info=true" when the string does not say).
        /// </summary>
        public IDbConnection Connection { get; private set; }

        private static string KeepCredentials(string connectionString)
        {
            var builder = new MySqlConnectionStringBuilder(connectionString);
            if (builder.PersistSecurityInfo || Regex.IsMatch(connectionString, @"(^|;)\s*persist\s*security\s*info\s*=", RegexOptions.IgnoreCase))
                return connectionString;
            return connectionString.TrimEnd(' ', ';') + ";Persist Security Info=true";
        }

        /// <summary>One Table per entity type per context.</summary>
        public Table<T> GetTable<T>() where T : class
        {
            object table;
            if (!_tables.TryGetValue(typeof(T), out table))
            {
                table = new Table<T>(this);
                _tables[typeof(T)] = table;
            }
            return (Table<T>)table;
        }

        /// <summary>
        /// Runs a command; {0}..{n} in the text are sent as parameters with the values given. A
        /// command with no values is sent as it is. Returns the number of rows affected.
        /// </summary>
        public int ExecuteCommand(string command, params object[] parameters)
        {
            return WithConnection(() =>
            {
                using (IDbCommand cmd = MakeCommand(command, parameters, null))
                    return cmd.ExecuteNonQuery();
            });
        }

        public void Dispose()
        {
            // Only closed, not disposed, so rows already read can still load their associations.
            if (_ownsConnection && Connection.State != ConnectionState.Closed)
                Connection.Close();
        }

        // ---------------------------------------------------------------- commands

        private IDbCommand MakeCommand(string text, object[] values, IDbTransaction transaction)
        {
            IDbCommand cmd = Connection.CreateCommand();
            cmd.Transaction = transaction;
            if (values != null && values.Length > 0)
            {
                text = Regex.Replace(text, @"\{(\d+)\}", m =>
                {
                    int index = int.Parse(m.Groups[1].Value);
                    return index < values.Length ? "@p" + index : m.Value;
                });
                for (int i = 0; i < values.Length; i++)
                {
                    IDbDataParameter parameter = cmd.CreateParameter();
                    parameter.ParameterName = "@p" + i;
                    parameter.Value = ValueConverter.ToDb(values[i]);
                    cmd.Parameters.Add(parameter);
                }
            }
            cmd.CommandText = text;
            return cmd;
        }

        private TResult WithConnection<TResult>(Func<TResult> action)
        {
            bool opened = false;
            if (Connection.State != ConnectionState.Open)
            {
                if (Connection.State != ConnectionState.Closed)
                    Connection.Close();
                Connection.Open();
                opened = true;
            }
            try
            {
                return action();
            }
            finally
            {
                if (opened)
                    Connection.Close();
            }
        }

        // ---------------------------------------------------------------- reading

        internal List<T> ReadAll<T>() where T : class
        {
            return ReadRows(MetaTable.Get(typeof(T)), null, null).Cast<T>().ToList();
        }

        /// <summary>
        /// Reads the rows of a table whose columns equal the values given (all rows when none),
        /// returning the tracked instance for a row already read.
        /// </summary>
        private List<object> ReadRows(MetaTable table, MetaColumn[] where, object[] values)
        {
            var sql = new StringBuilder("SELECT ");
            sql.Append(string.Join(", ", table.Columns.Select(c => MetaTable.Quote(c.Name)).ToArray()));
            sql.Append(" FROM ").Append(table.QuotedName);
            if (where != null)
                sql.Append(" WHERE ").Append(string.Join(" AND ", where.Select((c, i) => MetaTable.Quote(c.Name) + " = {" + i + "}").ToArray()));

            var rows = new List<object[]>();
            WithConnection(() =>
            {
                using (IDbCommand cmd = MakeCommand(sql.ToString(), values, null))
                using (IDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[table.Columns.Count];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = table.Columns[i].FromDb(reader.GetValue(i));
                        rows.Add(row);
                    }
                }
                return 0;
            });
            return rows.Select(row => Materialize(table, row)).ToList();
        }

        private object Materialize(MetaTable table, object[] row)
        {
            Dictionary<RowKey, object> identity = null;
            RowKey key = null;
            if (table.IsTracked)
            {
                key = new RowKey(table.Keys.Select(k => row[table.Columns.IndexOf(k)]).ToArray());
                identity = IdentityOf(table.Type);
                object existing;
                if (identity.TryGetValue(key, out existing))
                    return existing;
            }

            object entity = Activator.CreateInstance(table.Type, true);
            for (int i = 0; i < row.Length; i++)
                table.Columns[i].Set(entity, row[i]);
            AttachLoaders(table, entity);
            if (identity != null)
            {
                identity[key] = entity;
                _tracked[entity] = new Tracked { Table = table, Original = Snapshot(table, entity) };
            }
            return entity;
        }

        private Dictionary<RowKey, object> IdentityOf(Type type)
        {
            Dictionary<RowKey, object> identity;
            if (!_identity.TryGetValue(type, out identity))
            {
                identity = new Dictionary<RowKey, object>();
                _identity[type] = identity;
            }
            return identity;
        }

        private static RowKey KeyOf(MetaTable table, object entity)
        {
            return new RowKey(table.Keys.Select(k => k.Get(entity)).ToArray());
        }

        private static object[] Snapshot(MetaTable table, object entity)
        {
            return table.Columns.Select(c => ValueConverter.Copy(c.Get(entity))).ToArray();
        }

        // ---------------------------------------------------------------- associations

        /// <summary>Gives the EntitySet/EntityRef fields of a row read from the database their loaders.</summary>
        private void AttachLoaders(MetaTable table, object entity)
        {
            foreach (MetaAssociation association in table.Associations)
            {
                MetaAssociation a = association;
                if (a.IsSet)
                {
                    var set = a.Storage.GetValue(entity) as IEntitySetLoader;
                    if (set == null)
                    {
                        set = (IEntitySetLoader)Activator.CreateInstance(a.Storage.FieldType);
                        a.Storage.SetValue(entity, set);
                    }
                    set.SetLoader(() => ReadRelated(table, a, entity));
                }
                else
                {
                    Func<object> loader = () => ReadRelated(table, a, entity).FirstOrDefault();
                    object reference = Activator.CreateInstance(a.Storage.FieldType,
                        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                        null, new object[] { loader }, null);
                    a.Storage.SetValue(entity, reference);
                }
            }
        }

        /// <summary>The rows of the other side whose OtherKey equals this row's ThisKey (current values).</summary>
        private List<object> ReadRelated(MetaTable table, MetaAssociation association, object entity)
        {
            MetaTable other = MetaTable.Get(association.OtherType);
            MetaColumn[] thisKey = table.ColumnsFor(association.ThisKeyNames);
            MetaColumn[] otherKey = other.ColumnsFor(association.OtherKeyNames);
            object[] values = thisKey.Select(c => c.Get(entity)).ToArray();
            if (values.Any(v => v == null))
                return new List<object>();

            if (!association.IsSet && other.IsTracked && otherKey.SequenceEqual(other.Keys))
            {
                var key = new RowKey(otherKey.Select((c, i) => ValueConverter.Convert(values[i], c.Type)).ToArray());
                object found;
                if (IdentityOf(other.Type).TryGetValue(key, out found))
                    return new List<object> { found };
            }
            return ReadRows(other, otherKey, values);
        }

        // ---------------------------------------------------------------- changes

        internal void QueueInsert(object entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");
            if (_deletes.Remove(entity))
                return;
            if (!_tracked.ContainsKey(entity) && !_inserts.Contains(entity, ReferenceComparer.Instance))
                _inserts.Add(entity);
        }

        internal void QueueDelete(object entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");
            if (RemoveReference(_inserts, entity))
                return;
            if (!_deletes.Contains(entity, ReferenceComparer.Instance))
                _deletes.Add(entity);
        }

        private static bool RemoveReference(List<object> list, object entity)
        {
            int index = list.FindIndex(e => ReferenceEquals(e, entity));
            if (index < 0)
                return false;
            list.RemoveAt(index);
            return true;
        }

        /// <summary>
        /// Writes the queued inserts (in the order queued), the changed tracked rows, then the
        /// queued deletes (in the order queued), in one transaction: the ambient
        /// System.Transactions one when there is one (the connection enlists in it), else its own.
        /// </summary>
        public void SubmitChanges()
        {
            var deletes = new HashSet<object>(_deletes, ReferenceComparer.Instance);
            var updates = new List<KeyValuePair<object, MetaColumn[]>>();
            foreach (KeyValuePair<object, Tracked> pair in _tracked)
            {
                if (deletes.Contains(pair.Key))
                    continue;
                MetaTable table = pair.Value.Table;
                MetaColumn[] changed = table.Columns
                    .Where((c, i) => !ValueConverter.Same(c.Get(pair.Key), pair.Value.Original[i]))
                    .ToArray();
                if (changed.Length > 0)
                    updates.Add(new KeyValuePair<object, MetaColumn[]>(pair.Key, changed));
            }
            if (_inserts.Count == 0 && updates.Count == 0 && _deletes.Count == 0)
                return;

            WithConnection(() =>
            {
                using (IDbTransaction transaction = System.Transactions.Transaction.Current == null ? Connection.BeginTransaction() : null)
                {
                    try
                    {
                        foreach (object entity in _inserts)
                            Insert(entity, transaction);
                        foreach (KeyValuePair<object, MetaColumn[]> update in updates)
                            Update(update.Key, update.Value, transaction);
                        foreach (object entity in _deletes)
                            Delete(entity, transaction);
                        if (transaction != null)
                            transaction.Commit();
                    }
                    catch
                    {
                        try { if (transaction != null) transaction.Rollback(); } catch { }
                        throw;
                    }
                }
                return 0;
            });

            foreach (object entity in _inserts)
            {
                MetaTable table = MetaTable.Get(entity.GetType());
                if (!table.IsTracked)
                    continue;
                IdentityOf(table.Type)[KeyOf(table, entity)] = entity;
                _tracked[entity] = new Tracked { Table = table, Original = Snapshot(table, entity) };
            }
            foreach (KeyValuePair<object, MetaColumn[]> update in updates)
            {
                Tracked tracked = _tracked[update.Key];
                RowKey oldKey = OriginalKey(tracked);
                RowKey newKey = KeyOf(tracked.Table, update.Key);
                if (!oldKey.Equals(newKey))
                {
                    IdentityOf(tracked.Table.Type).Remove(oldKey);
                    IdentityOf(tracked.Table.Type)[newKey] = update.Key;
                }
                tracked.Original = Snapshot(tracked.Table, update.Key);
            }
            foreach (object entity in _deletes)
            {
                Tracked tracked;
                if (_tracked.TryGetValue(entity, out tracked))
                {
                    IdentityOf(tracked.Table.Type).Remove(OriginalKey(tracked));
                    _tracked.Remove(entity);
                }
            }
            _inserts.Clear();
            _deletes.Clear();
        }

        private static RowKey OriginalKey(Tracked tracked)
        {
            return new RowKey(tracked.Table.Keys.Select(k => tracked.Original[tracked.Table.Columns.IndexOf(k)]).ToArray());
        }

        /// <summary>
        /// A database-generated column is left out when it holds its default value (0/null), and
        /// then read back with LAST_INSERT_ID(); a value already set (e.g. an id from the server)
        /// is inserted as it is.
        /// </summary>
        private void Insert(object entity, IDbTransaction transaction)
        {
            MetaTable table = ReadWriteTable(entity);
            var columns = new List<MetaColumn>();
            var values = new List<object>();
            MetaColumn generated = null;
            foreach (MetaColumn column in table.Columns)
            {
                object value = column.Get(entity);
                if (column.IsDbGenerated && ValueConverter.IsDefault(value, column.Type))
                {
                    if (generated == null || column.IsPrimaryKey)
                        generated = column;
                    continue;
                }
                columns.Add(column);
                values.Add(value);
            }
            string sql = "INSERT INTO " + table.QuotedName
                + " (" + string.Join(", ", columns.Select(c => MetaTable.Quote(c.Name)).ToArray()) + ")"
                + " VALUES (" + string.Join(", ", columns.Select((c, i) => "{" + i + "}").ToArray()) + ")";
            using (IDbCommand cmd = MakeCommand(sql, values.ToArray(), transaction))
                cmd.ExecuteNonQuery();
            if (generated != null)
            {
                using (IDbCommand cmd = MakeCommand("SELECT LAST_INSERT_ID()", null, transaction))
                    generated.Set(entity, generated.FromDb(cmd.ExecuteScalar()));
            }
        }

        private void Update(object entity, MetaColumn[] changed, IDbTransaction transaction)
        {
            Tracked tracked = _tracked[entity];
            MetaTable table = tracked.Table;
            var values = changed.Select(c => c.Get(entity)).ToList();
            var where = new List<string>();
            foreach (MetaColumn key in table.Keys)
            {
                where.Add(MetaTable.Quote(key.Name) + " = {" + values.Count + "}");
                values.Add(tracked.Original[table.Columns.IndexOf(key)]);
            }
            string sql = "UPDATE " + table.QuotedName
                + " SET " + string.Join(", ", changed.Select((c, i) => MetaTable.Quote(c.Name) + " = {" + i + "}").ToArray())
                + " WHERE " + string.Join(" AND ", where.ToArray());
            using (IDbCommand cmd = MakeCommand(sql, values.ToArray(), transaction))
                cmd.ExecuteNonQuery();
        }

        private void Delete(object entity, IDbTransaction transaction)
        {
            MetaTable table = ReadWriteTable(entity);
            if (table.Keys.Length == 0)
                throw new InvalidOperationException("Cannot delete a " + table.Type.Name + ": it has no primary key.");
            Tracked tracked;
            object[] values = _tracked.TryGetValue(entity, out tracked)
                ? table.Keys.Select(k => tracked.Original[table.Columns.IndexOf(k)]).ToArray()
                : table.Keys.Select(k => k.Get(entity)).ToArray();
            string sql = "DELETE FROM " + table.QuotedName + " WHERE "
                + string.Join(" AND ", table.Keys.Select((k, i) => MetaTable.Quote(k.Name) + " = {" + i + "}").ToArray());
            using (IDbCommand cmd = MakeCommand(sql, values, transaction))
                cmd.ExecuteNonQuery();
        }

        private static MetaTable ReadWriteTable(object entity)
        {
            MetaTable table = MetaTable.Get(entity.GetType());
            if (table.IsView)
                throw new InvalidOperationException(table.QuotedName + " is a view and is only read.");
            return table;
        }
    }
}
