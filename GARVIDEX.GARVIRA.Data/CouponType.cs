/*
 * Maps one coupon type row and holds the set of coupons that point at it, keeping that set and
 * each coupon's CouponType reference in step. Adding a coupon to Coupons runs the attach action,
 * which sets the coupon's CouponType to this object, and removing one runs the detach action,
 * which sets it to null. The coupon's setter then copies or resets its own key.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using DbLinq.Data.Linq;
using System.Data.Linq.Mapping;
namespace GARVIDEX.GARVIRA.Data {
	/// <summary>
	/// Row of garvira.coupontype. It owns the many side of FK_coupon_coupontype, matched on
	/// CouponTypeID.
	/// </summary>
	[Table(Name = "garvira.coupontype")]
	public class CouponType : INotifyPropertyChanging, INotifyPropertyChanged {
		private static PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs("");
		private int _couponTypeID;
		private string _type;
		private EntitySet<Coupon> _coupons;

		public CouponType() {
			// The set is built with the attach and detach actions so that every Add or Remove also
			// fixes the coupon's side of the link.
			this._coupons = new EntitySet<Coupon>(new Action<Coupon>(this.Coupons_Attach), new Action<Coupon>(this.Coupons_Detach));
		}

		[Column(Storage = "_couponTypeID", Name = "CouponTypeID", AutoSync = AutoSync.Never, DbType = "int", IsPrimaryKey = true, CanBeNull = false)]
		[DebuggerNonUserCode]
		public int CouponTypeID {
			get {
				return this._couponTypeID;
			}
			// Changing this key does not rewrite the CouponTypeID already copied into attached
			// coupons.
			set {
				if ((this._couponTypeID != value)) {
					this.SendPropertyChanging();
					this._couponTypeID = value;
					this.SendPropertyChanged("CouponTypeID");
				}
			}
		}

		[Column(Storage = "_type", Name = "Type", DbType = "varchar(50)", AutoSync = AutoSync.Never, CanBeNull = false)]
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

		[Association(Name = "FK_coupon_coupontype", Storage = "_coupons", ThisKey = "CouponTypeID", OtherKey = "CouponTypeID")]
		[DebuggerNonUserCode]
		public EntitySet<Coupon> Coupons {
			get {
				return this._coupons;
			}
			// The assigned set is used as given and replaces the one built in the constructor
			// together with its attach and detach actions.
			set {
				this._coupons = value;
			}
		}

		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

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
		/// Raises a changing notice on the type, then assigns itself to the coupon, whose setter
		/// moves the coupon out of any earlier type's set.
		/// </summary>
		private void Coupons_Attach(Coupon entity) {
			this.SendPropertyChanging();
			entity.CouponType = this;
		}

		/// <summary>
		/// Assigning null makes the coupon's setter reset its key to 0; the coupon is already out
		/// of the set, so its setter finds no set to remove it from.
		/// </summary>
		private void Coupons_Detach(Coupon entity) {
			this.SendPropertyChanging();
			entity.CouponType = null;
		}
	}
}
