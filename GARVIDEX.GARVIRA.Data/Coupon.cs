/*
 * Maps one coupon row to an object whose column properties report edits through the two change
 * events, and whose CouponType property keeps both ends of the coupon-to-type link in step.
 * Setting CouponType removes the coupon from the old type's Coupons set, adds it to the new type's
 * set and copies that type's key into the coupon's key field. The type's set calls back into this
 * same setter through its attach and detach actions. Once a type object is loaded or assigned, the
 * raw CouponTypeID can no longer be changed, so code that moves a coupon to another type must go
 * through CouponType instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using DbLinq.Data.Linq;
using System.Data.Linq.Mapping;
namespace GARVIDEX.GARVIRA.Data {
	/// <summary>
	/// Row of garvira.coupon. Every setter raises PropertyChanging before writing and
	/// PropertyChanged after, and only when the value really differs, so each real edit is reported
	/// once.
	/// </summary>
	[Table(Name = "garvira.coupon")]
	public class Coupon : INotifyPropertyChanging, INotifyPropertyChanged {
		/// <summary>
		/// One shared args object with an empty property name serves every changing notice, so
		/// listeners learn that something is about to change but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs("");
		private string _couponCode;
		private int _couponID;
		private int _couponTypeID;
		private decimal _discount;
		private System.Nullable<System.DateTime> _endDate;
		private bool _isPercentage;
		private bool _isServerValidationRequired;
		private System.DateTime _startDate;
		/// <summary>
		/// Holds the loaded or assigned CouponType; its HasLoadedOrAssignedValue flag is what locks
		/// CouponTypeID against direct edits.
		/// </summary>
		private EntityRef<CouponType> _couponType;

		public Coupon() {
			// An empty struct value has HasLoadedOrAssignedValue false, so CouponTypeID can be set
			// freely until a type object is attached.
			this._couponType = default(EntityRef<CouponType>);
		}

		/// <summary>
		/// The != test on strings compares text, so assigning an equal string held in another
		/// instance raises no events, while null and the empty string count as different.
		/// </summary>
		[Column(Storage = "_couponCode", Name = "CouponCode", DbType = "varchar(50)", AutoSync = AutoSync.Never, CanBeNull = false)]
		[DebuggerNonUserCode]
		public string CouponCode {
			get {
				return this._couponCode;
			}
			set {
				if ((this._couponCode != value)) {
					this.SendPropertyChanging();
					this._couponCode = value;
					this.SendPropertyChanged("CouponCode");
				}
			}
		}

		/// <summary>
		/// AutoSync.Never means the mapping does not read this key back after an insert or update,
		/// so the value the caller sets is the one kept.
		/// </summary>
		[Column(Storage = "_couponID", Name = "CouponID", AutoSync = AutoSync.Never, DbType = "int", IsPrimaryKey = true, CanBeNull = false)]
		[DebuggerNonUserCode]
		public int CouponID {
			get {
				return this._couponID;
			}
			set {
				if ((this._couponID != value)) {
					this.SendPropertyChanging();
					this._couponID = value;
					this.SendPropertyChanged("CouponID");
				}
			}
		}

		[Column(Storage = "_couponTypeID", Name = "CouponTypeID", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
		[DebuggerNonUserCode]
		public int CouponTypeID {
			get {
				return this._couponTypeID;
			}
			set {
				if ((this._couponTypeID != value)) {
					// Changing the key while a type object is present would leave the ID and the
					// object disagreeing, so this throws instead; assigning the current value
					// never reaches here because the outer check filters it.
					if (this._couponType.HasLoadedOrAssignedValue) {
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}

					this.SendPropertyChanging();
					this._couponTypeID = value;
					this.SendPropertyChanged("CouponTypeID");
				}
			}
		}

		[Column(Storage = "_discount", Name = "Discount", DbType = "decimal", AutoSync = AutoSync.Never, CanBeNull = false)]
		[DebuggerNonUserCode]
		public decimal Discount {
			get {
				return this._discount;
			}
			set {
				if ((this._discount != value)) {
					this.SendPropertyChanging();
					this._discount = value;
					this.SendPropertyChanged("Discount");
				}
			}
		}

		/// <summary>
		/// The lifted != on the nullable treats null and a date as different and two nulls as
		/// equal, so clearing an already empty end date raises nothing.
		/// </summary>
		[Column(Storage = "_endDate", Name = "EndDate", DbType = "datetime", AutoSync = AutoSync.Never, CanBeNull = true)]
		[DebuggerNonUserCode]
		public System.Nullable<System.DateTime> EndDate {
			get {
				return this._endDate;
			}
			set {
				if ((this._endDate != value)) {
					this.SendPropertyChanging();
					this._endDate = value;
					this.SendPropertyChanged("EndDate");
				}
			}
		}

		[Column(Storage = "_isPercentage", Name = "IsPercentage", DbType = "bit(1)", AutoSync = AutoSync.Never, CanBeNull = false)]
		[DebuggerNonUserCode]
		public bool IsPercentage {
			get {
				return this._isPercentage;
			}
			set {
				if ((this._isPercentage != value)) {
					this.SendPropertyChanging();
					this._isPercentage = value;
					this.SendPropertyChanged("IsPercentage");
				}
			}
		}

		[Column(Storage = "_isServerValidationRequired", Name = "IsServerValidationRequired", DbType = "bit(1)", AutoSync = AutoSync.Never, CanBeNull = false)]
		[DebuggerNonUserCode]
		public bool IsServerValidationRequired {
			get {
				return this._isServerValidationRequired;
			}
			set {
				if ((this._isServerValidationRequired != value)) {
					this.SendPropertyChanging();
					this._isServerValidationRequired = value;
					this.SendPropertyChanged("IsServerValidationRequired");
				}
			}
		}

		[Column(Storage = "_startDate", Name = "StartDate", DbType = "datetime", AutoSync = AutoSync.Never, CanBeNull = false)]
		[DebuggerNonUserCode]
		public System.DateTime StartDate {
			get {
				return this._startDate;
			}
			set {
				if ((this._startDate != value)) {
					this.SendPropertyChanging();
					this._startDate = value;
					this.SendPropertyChanged("StartDate");
				}
			}
		}

		[Association(Name = "FK_coupon_coupontype", Storage = "_couponType", ThisKey = "CouponTypeID", OtherKey = "CouponTypeID", IsForeignKey = true)]
		[DebuggerNonUserCode]
		public CouponType CouponType {
			get {
				return this._couponType.Entity;
			}
			set {
				// The old type is captured before anything is cleared so that it can be told
				// afterwards to drop this coupon.
				CouponType previousValue = this._couponType.Entity;
				// CouponType does not overload ==, so this is a reference comparison; assigning
				// the same object again does nothing, which is what ends the callback from the
				// type's attach action.
				if ((this._couponType.Entity != value)) {
					this.SendPropertyChanging();
					if ((previousValue != null)) {
						// The reference is cleared before Remove because Remove runs the type's
						// detach action, which sets CouponType to null; with the entity already
						// null, that nested call sees no change and returns at once.
						this._couponType.Entity = null;
						previousValue.Coupons.Remove(this);
					}
					// The reference is set before Add for the same reason: the attach action
					// assigns this type back, finds it already in place and stops.
					this._couponType.Entity = value;
					if ((value != null)) {
						value.Coupons.Add(this);
						// The key is written to the field directly, skipping the foreign-key
						// exception; the change is announced as CouponType.
						this._couponTypeID = value.CouponTypeID;
					}
					else {
						// Detaching resets the key field to 0 with no CouponTypeID notice;
						// listeners see only the CouponType change raised below.
						this._couponTypeID = default(int);
					}
					this.SendPropertyChanged("CouponType");
				}
			}
		}

		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// A subclass may override this; the handler runs only when at least one listener is
		/// subscribed.
		/// </summary>
		protected virtual void SendPropertyChanging() {
			if ((this.PropertyChanging != null)) {
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// A new args object is built per call so listeners get the exact name, for example
		/// CouponType after a type change rather than CouponTypeID.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName) {
			if ((this.PropertyChanged != null)) {
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
