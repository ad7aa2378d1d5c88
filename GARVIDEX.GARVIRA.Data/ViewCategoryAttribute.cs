/*
 * Maps rows of the garvira.viewcategoryattributes view onto ViewCategoryAttribute: an attribute id
 * and name with its value, keyed by category rather than by product. LINQ to SQL fills the private
 * fields named in each Storage string directly when a row loads, bypassing the setters, whose
 * equality checks then only skip redundant stores on later assignments.
 */
namespace GARVIDEX.GARVIRA.Data
{
	using System.ComponentModel.DataAnnotations;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	
	[System.Data.Linq.Mapping.TableAttribute(Name = "garvira.viewcategoryattributes")]
	public partial class ViewCategoryAttribute
    {
        /// <summary>
        /// Each row of garvira.viewcategoryattributes becomes one instance, read-only because no member
        /// is a primary key. Every column is non-nullable, so the ids are plain int and the strings
        /// are declared CanBeNull = false.
        /// </summary>
        private int _attributeID;

        private string _attributeName;

        private int _categoryID;

        private string _value;
        /// <summary>
        /// Parameterless so that LINQ to SQL can create the instance before filling its fields.
        /// </summary>
        public ViewCategoryAttribute()
        {
        }

        /// <summary>
        /// The column is spelled attributeid, all lower case, unlike attributeID in
        /// ViewAllProductAttribute and ViewAttributePriority. The Name string is what the generated
        /// SQL uses, so it must keep the view's own spelling.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_attributeID", Name = "attributeid", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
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
        /// categoryid is also all lower case. It is a non-null int here, while ViewAllProduct maps
        /// ProductCategoryID as int?, so a join between them compares int with int?.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_categoryID", Name = "categoryid", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
        public int CategoryID
        {
            get
            {
                return this._categoryID;
            }
            set
            {
                if ((this._categoryID != value))
                {
                    this._categoryID = value;
                }
            }
        }

        /// <summary>
        /// Up to 254 characters, the same varchar(254) used for value in ViewAllProductAttribute.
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
