/*
 * Maps rows of the garvira.viewallproductattributes view onto ViewAllProductAttribute for LINQ to
 * SQL. Each row pairs a productID and attributeID with an attribute name, a value, an optional
 * priority and an optional productOverrideID. Storage points LINQ to SQL at the private fields, so
 * loading bypasses the setters, and the setters' equality checks only skip redundant assignments.
 */
namespace GARVIDEX.GARVIRA.Data
{
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	
	[System.Data.Linq.Mapping.TableAttribute(Name = "garvira.viewallproductattributes")]
	public partial class ViewAllProductAttribute
    {
        /// <summary>
        /// Each row of garvira.viewallproductattributes becomes one instance. No member is a primary
        /// key, so rows are read but never submitted back. The lower-case column names must stay in
        /// step with the view, while the property names may differ freely.
        /// </summary>
        private int _attributeID;

        private string _attributeName;

        private System.Nullable<int> _priority;

        private int _productID;

        private System.Nullable<int> _productOverrideID;

        private string _value;
        /// <summary>
        /// Parameterless so that LINQ to SQL can construct an instance for each row before writing
        /// the mapped fields.
        /// </summary>
        public ViewAllProductAttribute()
        {
        }

        /// <summary>
        /// AttributeID and ProductID are plain int with CanBeNull = false, so a NULL in either
        /// column would make loading the row fail.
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
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_attributeName", Name = "attributeName", DbType = "varchar(100)", AutoSync = AutoSync.Never, CanBeNull = false)]
        public string AttributeName
        {
            get
            {
                return this._attributeName;
            }
            set
            {
                if ((this._attributeName != value))
                {
                    this._attributeName = value;
                }
            }
        }

        /// <summary>
        /// Nullable, so rows without a priority still load. In C#, comparing a null Priority with
        /// any number gives false for &lt;, &gt;, &lt;= and &gt;=.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_priority", Name = "priority", DbType = "int", AutoSync = AutoSync.Never)]
        public System.Nullable<int> Priority
        {
            get
            {
                return this._priority;
            }
            set
            {
                if ((this._priority != value))
                {
                    this._priority = value;
                }
            }
        }

        /// <summary>
        /// Uses the same productID and attributeID names and int types as ViewAttributePriority, so
        /// the two can be joined on both columns.
        /// </summary>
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
        /// Declared int? here, while ViewEffectiveOverride maps productOverrideID as a non-null
        /// int, so a join between them compares int? with int.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_productOverrideID", Name = "productOverrideID", DbType = "int", AutoSync = AutoSync.Never)]
        public System.Nullable<int> ProductOverrideID
        {
            get
            {
                return this._productOverrideID;
            }
            set
            {
                if ((this._productOverrideID != value))
                {
                    this._productOverrideID = value;
                }
            }
        }

        /// <summary>
        /// Declared varchar(254) and non-nullable, allowing up to 254 characters per attribute
        /// value.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_value", Name = "value", DbType = "varchar(254)", AutoSync = AutoSync.Never, CanBeNull = false)]
        public string Value
        {
            get
            {
                return this._value;
            }
            set
            {
                if ((this._value != value))
                {
                    this._value = value;
                }
            }
        }
    }
}
