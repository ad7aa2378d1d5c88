#region Using Statements
using System;
#endregion

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    public class SyncUserEntity : SyncEntity
    {
        #region Current Entity

        private GARVIDEX.GARVIRA.Data.User __User;
        public GARVIDEX.GARVIRA.Data.User User
        {
            get { return __User; }
            set { __User = value; }
        }
        #endregion
        /// <summary>
        /// Constructor passing the sync request id to the base entity
        /// </summary>
        /// <param name="pSyncReqId"></param>
        public SyncUserEntity(Nullable<int> pSyncReqId)
            : base(pSyncReqId)
        {
            // An empty user is created here, so User is not null right after construction, even
            // when pSyncReqId is null.
            User = new GARVIDEX.GARVIRA.Data.User();
        }
    }
}
