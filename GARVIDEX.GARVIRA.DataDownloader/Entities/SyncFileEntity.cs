using System;

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    /// <summary>
    /// Both strings stay null until the caller sets them; nothing here checks that either was
    /// given.
    /// </summary>
    public abstract class SyncFileEntity : SyncEntity
    {
        #region Properties

        /// <summary>
        /// Gets or sets File url, from which the file needs to be downloaded
        /// </summary>
        public String FileUrl { get; set; }

        /// <summary>
        /// Gets or sets name of the file to save
        /// </summary>
        public String FileNameToSave { get; set; }

        #endregion

        #region Ctor

        protected SyncFileEntity(Nullable<Int32> pSyncReqId) : base(pSyncReqId)
        {
        }

        #endregion
    }
}
