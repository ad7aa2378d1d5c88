/*
 * Maps one drop-ship type row and holds three sets of rows that refer to it: effective products,
 * product overrides and products, each matched from this TypeID to their DropShipID. Each set is
 * built with an attach and a detach action, so adding a row sets that row's DropShipType to this
 * object and removing it sets that reference to null. The three column properties compare, raise
 * PropertyChanging, write, then raise PropertyChanged. PropertyChanging is always raised with the
 * shared empty-name args, so it never says which property is changing.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using DbLinq.Data.Linq;
using System.Data.Linq.Mapping;
namespace GARVIDEX.GARVIRA.Data {
	/// <summary>
	/// Row of garvira.dropshiptype. Its TypeID is the key that products, product overrides and
	/// effective products refer to through their DropShipID column.
	/// </summary>
	[Table(Name = "garvira.dropshiptype")]
	public class DropShipType : INotifyPropertyChanging, INotifyPropertyChanged {
		private static PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs("");
		private string _description;
		private string _type;
		private int _typeID;
		private EntitySet<EffectiveProduct> _effectiveProducts;
		private EntitySet<ProductOverride> _productOverrides;
		private EntitySet<Product> _products;

		public DropShipType() {
			// The actions passed here are the only link back to each row's DropShipType setter; a
			// set built without them would leave a row's own reference untouched when the row is
			// added or removed.
			this._effectiveProducts = new EntitySet<EffectiveProduct>(new Action<EffectiveProduct>(this.EffectiveProducts_Attach), new Action<EffectiveProduct>(this.EffectiveProducts_Detach));
			this._productOverrides = new EntitySet<ProductOverride>(new Action<ProductOverride>(this.ProductOverrides_Attach), new Action<ProductOverride>(this.ProductOverrides_Detach));
			this._products = new EntitySet<Product>(new Action<Product>(this.Products_Attach), new Action<Product>(this.Products_Detach));
		}

		/// <summary>
		/// The mapping declares varchar(200) and non-null, but the setter itself checks neither
		/// length nor null.
		/// </summary>
		[Column(Storage = "_description", Name = "description", DbType = "varchar(200)", AutoSync = AutoSync.Never, CanBeNull = false)]
		[DebuggerNonUserCode]
		public string Description {
			get {
				return this._description;
			}
			set {
				if ((this._description != value)) {
					this.SendPropertyChanging();
					this._description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}

		[Column(Storage = "_type", Name = "type", DbType = "varchar(50)", AutoSync = AutoSync.Never, CanBeNull = false)]
		[DebuggerNonUserCode]
		public string Type {
			get {
				return this._type;
			}
			set {
				if ((this._type != value)) {
					this.SendPropertyChanging();
					this._type = value;
					this.SendPropertyChanged("Type");
				}
			}
		}

		/// <summary>
		/// Primary key and the value the three sets match against DropShipID; changing it here does
		/// not rewrite DropShipID on rows already in the sets.
		/// </summary>
		[Column(Storage = "_typeID", Name = "typeID", AutoSync = AutoSync.Never, DbType = "int", IsPrimaryKey = true, CanBeNull = false)]
		[DebuggerNonUserCode]
		public int TypeID {
			get {
				return this._typeID;
			}
			set {
				if ((this._typeID != value)) {
					this.SendPropertyChanging();
					this._typeID = value;
					this.SendPropertyChanged("TypeID");
				}
			}
		}

		/// <summary>
		/// The setter replaces the set outright, including the attach and detach actions wired in
		/// the constructor.
		/// </summary>
		[Association(Name = "FK_effectiveproduct_dropShipID_dropshiptype_typeID", Storage = "_effectiveProducts", ThisKey = "TypeID", OtherKey = "DropShipID")]
		[DebuggerNonUserCode]
		public EntitySet<EffectiveProduct> EffectiveProducts {
			get {
				return this._effectiveProducts;
			}
			set {
				this._effectiveProducts = value;
			}
		}

		[Association(Name = "FK_productoverride_dropShipID_dropshiptype_typeID", Storage = "_productOverrides", ThisKey = "TypeID", OtherKey = "DropShipID")]
		[DebuggerNonUserCode]
		public EntitySet<ProductOverride> ProductOverrides {
			get {
				return this._productOverrides;
			}
			set {
				this._productOverrides = value;
			}
		}

		/// <summary>
		/// Products match on the same TypeID-to-DropShipID rule as the other two sets.
		/// </summary>
		[Association(Name = "FK_product_dropShipID_dropshiptype_typeID", Storage = "_products", ThisKey = "TypeID", OtherKey = "DropShipID")]
		[DebuggerNonUserCode]
		public EntitySet<Product> Products {
			get {
				return this._products;
			}
			set {
				this._products = value;
			}
		}

		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raised before each column write and before each attach or detach, always with the shared
		/// empty-name args.
		/// </summary>
		protected virtual void SendPropertyChanging() {
			if ((this.PropertyChanging != null)) {
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanged(String propertyName) {
			if ((this.PropertyChanged != null)) {
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Each attach action raises a changing notice on this type first, then points the row at
		/// this type through the row's own DropShipType setter.
		/// </summary>
		private void EffectiveProducts_Attach(EffectiveProduct entity) {
			this.SendPropertyChanging();
			entity.DropShipType = this;
		}

		/// <summary>
		/// Detach assigns null to the row's reference and leaves any further change to the row's
		/// setter.
		/// </summary>
		private void EffectiveProducts_Detach(EffectiveProduct entity) {
			this.SendPropertyChanging();
			entity.DropShipType = null;
		}

		private void ProductOverrides_Attach(ProductOverride entity) {
			this.SendPropertyChanging();
			entity.DropShipType = this;
		}

		private void ProductOverrides_Detach(ProductOverride entity) {
			this.SendPropertyChanging();
			entity.DropShipType = null;
		}

		private void Products_Attach(Product entity) {
			this.SendPropertyChanging();
			entity.DropShipType = this;
		}

		/// <summary>
		/// Same detach pattern as the other two sets, applied to products.
		/// </summary>
		private void Products_Detach(Product entity) {
			this.SendPropertyChanging();
			entity.DropShipType = null;
		}
	}
}
