namespace GARVIDEX.GARVIRA.Data
{
	/// <summary>
	/// Views named in the context's table list; no job reads their rows.
	/// </summary>
	[System.Data.Linq.Mapping.TableAttribute(Name = "garvira.viewonlycoils")]
	public partial class ViewOnlyCoil
	{
	}

	[System.Data.Linq.Mapping.TableAttribute(Name = "garvira.viewproducts")]
	public partial class ViewProduct
	{
	}

	[System.Data.Linq.Mapping.TableAttribute(Name = "garvira.viewproductattributes")]
	public partial class ViewProductAttribute
	{
	}
}
