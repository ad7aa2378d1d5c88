/*
 * Maps each row of the garvira.viewsynctodo view to an object that holds a sync request id, the id
 * of a local record and that record's kind. The SyncRequestManager queries join these rows on
 * RecordID with the table chosen by RecordTypeID, so a record is returned for upload only while
 * such a row exists.
 */
namespace GARVIDEX.GARVIRA.Data
{
	using System.Data.Linq.Mapping;
	
	/// <summary>
	/// A sync request that has no SyncComplete row yet: a local record still waiting for upload.
	/// </summary>
	[System.Data.Linq.Mapping.TableAttribute(Name = "garvira.viewsynctodo")]
	public partial class ViewSyncToDo
    {
        private int _syncReqID;

        /// <summary>
        /// Key of the pending record. Which table it points into depends on RecordTypeID; for
        /// example, type 2 is compared with CardTransID.
        /// </summary>
        private int _recordID;

        /// <summary>
        /// Holds a TransactionType value. The value 3 covers both CardSettle and
        /// CardSettleTransaction.
        /// </summary>
        private int _recordTypeID;

        public ViewSyncToDo()
        {
        }

        /// <summary>
        /// AutoSync.Never means the value is not read back from the database after a submit.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_syncReqID", Name = "SyncReqID", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
        public int SyncReqID
        {
            get
            {
                return this._syncReqID;
            }
            set
            {
                // The check only skips an assignment of an equal value; no change notification is
                // raised either way.
                if ((this._syncReqID != value))
                {
                    this._syncReqID = value;
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_recordID", Name = "RecordID", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
        public int RecordID
        {
            get
            {
                return this._recordID;
            }
            set
            {
                if ((this._recordID != value))
                {
                    this._recordID = value;
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_recordTypeID", Name = "RecordTypeID", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
        public int RecordTypeID
        {
            get
            {
                return this._recordTypeID;
            }
            set
            {
                if ((this._recordTypeID != value))
                {
                    this._recordTypeID = value;
                }
            }
        }
    }
}
