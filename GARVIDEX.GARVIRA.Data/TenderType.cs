/*
 * Holds one tender type row from garvira.tendertype: a key, a short Type name of up to 15
 * characters, and the set of sales transactions linked to it. Setters raise PropertyChanging and
 * PropertyChanged only when the value really changes. Adding a transaction to SalesTransactions
 * runs SalesTransactions_Attach, which points that transaction's TenderType at this row. Removing
 * one runs the detach callback, which sets that reference to null.
 */
namespace GARVIDEX.GARVIRA.Data
{
    using System.ComponentModel;
	using System.Data.Linq.Mapping;
    using System;
    using System.Diagnostics;
    using DbLinq.Data.Linq;
    
    /// <summary>
    /// Maps one row of garvira.tendertype. Each tender type lists the sales transactions that used it.
    /// </summary>
    [Table(Name="garvira.tendertype")]
    public class TenderType : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Shared by all instances; each changing notification reuses it rather than allocating a
        /// new one.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        private int _tenderTypeID;
        
        private string _type;
        
        private EntitySet<SalesTransaction> _salesTransactions;

		public TenderType()
		{
			this._salesTransactions = new EntitySet<SalesTransaction>(new Action<SalesTransaction>(this.SalesTransactions_Attach), new Action<SalesTransaction>(this.SalesTransactions_Detach));
        }
		
        /// <summary>
        /// Primary key without IsDbGenerated, so the value set here is the one written;
        /// transactions match it on their TenderTypeID.
        /// </summary>
        [Column(Storage="_tenderTypeID", Name="TenderTypeID", DbType="int", IsPrimaryKey=true, AutoSync=AutoSync.Never, CanBeNull=false)]
        [DebuggerNonUserCode()]
        public int TenderTypeID
        {
            get
            {
                return this._tenderTypeID;
            }
            set
            {
                if ((this._tenderTypeID != value))
                {
                    this.SendPropertyChanging();
                    this._tenderTypeID = value;
                    this.SendPropertyChanged("TenderTypeID");
                }
            }
        }
        
        [Column(Storage="_type", Name="Type", DbType="varchar(15)", AutoSync=AutoSync.Never, CanBeNull=false)]
        [DebuggerNonUserCode()]
        public string Type
        {
            get
            {
                return this._type;
            }
            set
            {
                // Equal strings, for example "Cash" assigned over "Cash", raise nothing and leave
                // the row unmodified.
                if ((this._type != value))
                {
                    this.SendPropertyChanging();
                    this._type = value;
                    this.SendPropertyChanged("Type");
                }
            }
        }
        
        [Association(Storage="_salesTransactions", OtherKey="TenderTypeID", ThisKey="TenderTypeID", Name="FK_salestransaction_tendertype")]
        [DebuggerNonUserCode()]
        public EntitySet<SalesTransaction> SalesTransactions
        {
            get
            {
                return this._salesTransactions;
            }
            set
            {
                this._salesTransactions = value;
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        public event PropertyChangingEventHandler PropertyChanging;
        
        /// <summary>
        /// Called before each field write and before each change to the transaction set's
        /// membership.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Reports this row as changing, then assigns the added transaction's TenderType to this
        /// row.
        /// </summary>
        private void SalesTransactions_Attach(SalesTransaction entity)
        {
			this.SendPropertyChanging();
			entity.TenderType = this;
        }
        
        /// <summary>
        /// Reports the change, then sets the removed transaction's TenderType to null.
        /// </summary>
        private void SalesTransactions_Detach(SalesTransaction entity)
        {
			this.SendPropertyChanging();
			entity.TenderType = null;
        }
    }
}
