// Stand-in for the DbLinq library (only the members this project calls): Table<T>. Queries run
// as LINQ to Objects: every table a query names is read from the database once per execution
// (all rows, through the context's identity map) and the query runs over those objects.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace DbLinq.Data.Linq
{
    internal interface ITable
    {
        Type ElementType { get; }
        IQueryable LoadAsQueryable();
    }

    public sealed class Table<T> : IQueryable<T>, IOrderedQueryable<T>, ITable where T : class
    {
        private readonly DataContext _context;

        internal Table(DataContext context)
        {
            _context = context;
        }

        public Type ElementType
        {
            get { return typeof(T); }
        }

        public Expression Expression
        {
            get { return Expression.Constant(this); }
        }

        public IQueryProvider Provider
        {
            get { return QueryProvider.Instance; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _context.ReadAll<T>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        IQueryable ITable.LoadAsQueryable()
        {
            return _context.ReadAll<T>().AsQueryable();
        }

        public void InsertOnSubmit(T entity)
        {
            _context.QueueInsert(entity);
        }

        public void InsertAllOnSubmit<TSubEntity>(IEnumerable<TSubEntity> entities) where TSubEntity : T
        {
            foreach (TSubEntity entity in entities.ToList())
                _context.QueueInsert(entity);
        }

        public void DeleteOnSubmit(T entity)
        {
            _context.QueueDelete(entity);
        }

        public void DeleteAllOnSubmit<TSubEntity>(IEnumerable<TSubEntity> entities) where TSubEntity : T
        {
            foreach (TSubEntity entity in entities.ToList())
                _context.QueueDelete(entity);
        }
    }

    /// <summary>A query built on one or more tables, run when it is enumerated.</summary>
    internal sealed class Query<T> : IOrderedQueryable<T>
    {
        private readonly Expression _expression;

        public Query(Expression expression)
        {
            _expression = expression;
        }

        public Type ElementType
        {
            get { return typeof(T); }
        }

        public Expression Expression
        {
            get { return _expression; }
        }

        public IQueryProvider Provider
        {
            get { return QueryProvider.Instance; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return QueryProvider.LinqToObjects.CreateQuery<T>(TableInliner.Inline(_expression)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    internal sealed class QueryProvider : IQueryProvider
    {
        public static readonly QueryProvider Instance = new QueryProvider();

        /// <summary>The provider of LINQ to Objects queries (EnumerableQuery).</summary>
        public static readonly IQueryProvider LinqToObjects = new object[0].AsQueryable().Provider;

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression)
        {
            return new Query<TElement>(expression);
        }

        public IQueryable CreateQuery(Expression expression)
        {
            Type elementType = ElementTypeOf(expression.Type);
            return (IQueryable)Activator.CreateInstance(typeof(Query<>).MakeGenericType(elementType), expression);
        }

        public TResult Execute<TResult>(Expression expression)
        {
            return LinqToObjects.Execute<TResult>(TableInliner.Inline(expression));
        }

        public object Execute(Expression expression)
        {
            return LinqToObjects.Execute(TableInliner.Inline(expression));
        }

        private static Type ElementTypeOf(Type sequenceType)
        {
            foreach (Type t in new[] { sequenceType }.Concat(sequenceType.GetInterfaces()))
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                    return t.GetGenericArguments()[0];
            throw new ArgumentException("Not a sequence: " + sequenceType);
        }
    }

    /// <summary>
    /// Replaces every Table&lt;X&gt; in a query (a constant, or an expression such as
    /// db.Coils that uses no lambda parameter) by the rows read from it, read once per run.
    /// </summary>
    internal sealed class TableInliner : ExpressionVisitor
    {
        private readonly Dictionary<ITable, IQueryable> _loaded = new Dictionary<ITable, IQueryable>();

        public static Expression Inline(Expression expression)
        {
            return new TableInliner().Visit(expression);
        }

        public override Expression Visit(Expression node)
        {
            if (node != null && typeof(ITable).IsAssignableFrom(node.Type) && !ParameterFinder.Uses(node))
            {
                var table = (ITable)Evaluate(node);
                IQueryable rows;
                if (!_loaded.TryGetValue(table, out rows))
                {
                    rows = table.LoadAsQueryable();
                    _loaded[table] = rows;
                }
                return Expression.Constant(rows, typeof(IQueryable<>).MakeGenericType(table.ElementType));
            }
            return base.Visit(node);
        }

        private static object Evaluate(Expression node)
        {
            var constant = node as ConstantExpression;
            if (constant != null)
                return constant.Value;
            var member = node as MemberExpression;
            if (member != null)
            {
                object target = member.Expression == null ? null : Evaluate(member.Expression);
                var field = member.Member as System.Reflection.FieldInfo;
                if (field != null)
                    return field.GetValue(target);
                var property = member.Member as System.Reflection.PropertyInfo;
                if (property != null)
                    return property.GetValue(target, null);
            }
            return Expression.Lambda(node).Compile().DynamicInvoke();
        }

        private sealed class ParameterFinder : ExpressionVisitor
        {
            private bool _found;

            public static bool Uses(Expression node)
            {
                var finder = new ParameterFinder();
                finder.Visit(node);
                return finder._found;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                _found = true;
                return node;
            }
        }
    }
}
