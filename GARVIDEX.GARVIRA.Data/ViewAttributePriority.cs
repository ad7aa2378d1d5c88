/*
 * Maps rows of the garvira.viewattributepriority view onto ViewAttributePriority, each carrying a
 * productID, an attributeID and a nullable topPriority. Both id columns share their names and int
 * types with ViewAllProductAttribute, so a query can join the two on that pair and compare
 * Priority with TopPriority. As elsewhere, LINQ to SQL writes the Storage fields directly when a
 * row loads, so the setters run only for later assignments.
 */
namespace GARVIDEX.GARVIRA.Data
{
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	
	[System.Data.Linq.Mapping.TableAttribute(Name = "garvira.viewattributepriority")]
	public partial class ViewAttributePriority
    {
        /// <summary>
        /// Each row of garvira.viewattributepriority becomes one instance. No member is a primary key,
        /// so LINQ to SQL treats the rows as read-only.
        /// </summary>
        private int _attributeID;

        private int _productID;

        private System.Nullable<int> _topPriority;
        /// <summary>
        /// LINQ to SQL needs this parameterless constructor to create one instance per row.
        /// </summary>
        public ViewAttributePriority()
        {
        }

        /// <summary>
        /// CanBeNull = false on a value type: a NULL attributeID or productID from the view would
        /// make materializing the row fail.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_attributeID", Name = "attributeID", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
        public int AttributeID
        {
            get
            {
                return this._attributeID;
            }
            set
            {
                if ((this._attributeID != value))
                {
                    this._attributeID = value;
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_productID", Name = "productID", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
        public int ProductID
        {
            get
            {
                return this._productID;
            }
            set
            {
                if ((this._productID != value))
                {
                    this._productID = value;
                }
            }
        }

        /// <summary>
        /// Nullable, so a row with no top priority still loads; test HasValue before using the
        /// number.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_topPriority", Name = "topPriority", DbType = "int", AutoSync = AutoSync.Never)]
        public System.Nullable<int> TopPriority
        {
            get
            {
                return this._topPriority;
            }
            set
            {
                if ((this._topPriority != value))
                {
                    this._topPriority = value;
                }
            }
        }
    }
}
