namespace GARVIDEX.GARVIRA.Data {
    
    /// <summary>
    /// Settings of the installed custom package, kept in their own table with the same key and
    /// value columns as MachineSetting.
    /// </summary>
    [System.Data.Linq.Mapping.TableAttribute(Name="garvira.custommachinesettings")]
    public class CustomMachineSetting : MachineSetting {
    }
}
