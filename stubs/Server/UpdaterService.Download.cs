// Stand-in for the central server's updater web service (GARVIRAUpdaterSvc.asmx), its version
// download calls: it offers the update described in the offer file to a machine whose versions
// differ, until that download is reported completed, and records download completed and failed
// reports (one it already holds is a duplicate; one of a download it does not offer is refused).
//   versionoffer=FILE   the offered update: an XML <VersionUpdate> whose elements are the members
//                       of VersionUpdateData; read at each call
namespace GARVIDEX.GARVIRA.Stubs.Server
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;

    public partial class UpdaterService
    {
        public readonly List<DownloadCompletedData> DownloadsCompleted = new List<DownloadCompletedData>();
        public readonly List<DownloadFailedData> DownloadsFailed = new List<DownloadFailedData>();

        public VersionUpdateData GetVersionUpdate(UpdateRequestData updateRequestData)
        {
            VersionUpdateData offer = ReadOffer();
            bool offered = offer != null
                && (offer.CoreVersion != updateRequestData.GARVIRACurrentCoreVersion || offer.CustomVersion != updateRequestData.GARVIRACurrentCustomVersion)
                && !DownloadsCompleted.Any(c => c.VersionUpdateID == offer.VersionUpdateID && c.UpdateDownloadID == offer.UpdateDownloadID);
            Console.WriteLine("GetVersionUpdate " + updateRequestData.MachineSerialNo + " core " + updateRequestData.GARVIRACurrentCoreVersion
                + " custom " + updateRequestData.GARVIRACurrentCustomVersion + ": " + (offered ? "update " + offer.VersionUpdateID + " offered" : "none"));
            return offered ? offer : null;
        }

        public Response DownloadCompleted(DownloadCompletedData downloadCompletedData)
        {
            var d = downloadCompletedData;
            Console.WriteLine("DownloadCompleted " + d.VersionUpdateID + "/" + d.UpdateDownloadID);
            if (!IsOffered(d.VersionUpdateID, d.UpdateDownloadID))
                return new Response { Status = ResponseStatus.Failed, Message = "Download " + d.VersionUpdateID + "/" + d.UpdateDownloadID + " is not offered" };
            if (DownloadsCompleted.Any(c => c.VersionUpdateID == d.VersionUpdateID && c.UpdateDownloadID == d.UpdateDownloadID))
                return new Response { Status = ResponseStatus.DuplicateRecord, Message = "Download " + d.VersionUpdateID + "/" + d.UpdateDownloadID + " already completed" };
            DownloadsCompleted.Add(d);
            return new Response { Status = ResponseStatus.Success };
        }

        public Response DownloadFailed(DownloadFailedData downloadFailedData)
        {
            var d = downloadFailedData;
            Console.WriteLine("DownloadFailed " + d.VersionUpdateID + "/" + d.UpdateDownloadID + ": " + d.Messages);
            if (!IsOffered(d.VersionUpdateID, d.UpdateDownloadID))
                return new Response { Status = ResponseStatus.Failed, Message = "Download " + d.VersionUpdateID + "/" + d.UpdateDownloadID + " is not offered" };
            if (DownloadsFailed.Any(f => f.VersionUpdateID == d.VersionUpdateID && f.UpdateDownloadID == d.UpdateDownloadID && f.FailedDateTime == d.FailedDateTime))
                return new Response { Status = ResponseStatus.DuplicateRecord, Message = "Failure of download " + d.VersionUpdateID + "/" + d.UpdateDownloadID + " already recorded" };
            DownloadsFailed.Add(d);
            return new Response { Status = ResponseStatus.Success };
        }

        private bool IsOffered(int? versionUpdateId, int? updateDownloadId)
        {
            VersionUpdateData offer = ReadOffer();
            return offer != null && offer.VersionUpdateID == versionUpdateId && offer.UpdateDownloadID == updateDownloadId;
        }

        private VersionUpdateData ReadOffer()
        {
            string file;
            if (!Options.TryGetValue("versionoffer", out file))
                return null;
            using (var reader = File.OpenRead(file))
                return (VersionUpdateData)new XmlSerializer(typeof(VersionUpdateData), new XmlRootAttribute("VersionUpdate")).Deserialize(reader);
        }

        public class UpdateRequestData
        {
            public string MachineSerialNo { get; set; }
            public string GARVIRACurrentCoreVersion { get; set; }
            public string GARVIRACurrentCustomVersion { get; set; }
        }

        public class VersionUpdateData
        {
            public int? VersionUpdateID { get; set; }
            public int? UpdateDownloadID { get; set; }
            public string CoreVersion { get; set; }
            public string CustomVersion { get; set; }
            public string CoreDownloadUrl { get; set; }
            public string CustomDownloadUrl { get; set; }
            public string CoreChecksum { get; set; }
            public string CustomChecksum { get; set; }
            public string FtpUserName { get; set; }
            public string FtpPassword { get; set; }
            public bool IsUrgentUpdate { get; set; }
        }

        public class DownloadCompletedData
        {
            public int? VersionUpdateID { get; set; }
            public int? UpdateDownloadID { get; set; }
            public DateTime CompletedDateTime { get; set; }
        }

        public class DownloadFailedData
        {
            public int? VersionUpdateID { get; set; }
            public int? UpdateDownloadID { get; set; }
            public string Messages { get; set; }
            public DateTime FailedDateTime { get; set; }
        }
    }
}
