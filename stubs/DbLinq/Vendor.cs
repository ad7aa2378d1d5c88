// Stand-in for the DbLinq library (only the members this project calls): the SQL dialect
// objects that DataModelDataContext passes to DataContext. Only MySQL is supported.

namespace DbLinq.Vendor
{
    /// <summary>The SQL dialect a DataContext talks.</summary>
    public interface IVendor
    {
        string VendorName { get; }
    }
}

namespace DbLinq.MySql
{
    /// <summary>MySQL / MariaDB through MySql.Data.</summary>
    public class MySqlVendor : DbLinq.Vendor.IVendor
    {
        public string VendorName
        {
            get { return "MySQL"; }
        }
    }
}
