// Stand-in for the central server's updater web service (GARVIRAUpdaterSvc.asmx), its version
// update calls: it records each machine update's completed and failed reports, answers a report it
// already holds as a duplicate and refuses the report of an update it does not offer (the
// versionoffer file, see UpdaterService.Download.cs).
namespace GARVIDEX.GARVIRA.Stubs.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class UpdaterService : Service
    {
        public readonly List<UpdateCompletedData> UpdatesCompleted = new List<UpdateCompletedData>();
        public readonly List<UpdateFailedData> UpdatesFailed = new List<UpdateFailedData>();

        public UpdaterService(IDictionary<string, string> options) : base(options)
        {
        }

        public override string Path
        {
            get { return "/GARVIRAUpdaterSvc.asmx"; }
        }

        public Response UpdateCompleted(UpdateCompletedData updateCompletedData)
        {
            var d = updateCompletedData;
            Console.WriteLine("UpdateCompleted " + d.GARVIRAMachineUpdateID);
            if (!IsOffered(d.GARVIRAMachineUpdateID))
                return new Response { Status = ResponseStatus.Failed, Message = "Update " + d.GARVIRAMachineUpdateID + " is not offered" };
            if (UpdatesCompleted.Any(c => c.GARVIRAMachineUpdateID == d.GARVIRAMachineUpdateID))
                return new Response { Status = ResponseStatus.DuplicateRecord, Message = "Update " + d.GARVIRAMachineUpdateID + " already completed" };
            UpdatesCompleted.Add(d);
            return new Response { Status = ResponseStatus.Success };
        }

        public Response UpdateFailed(UpdateFailedData updateFailedData)
        {
            var d = updateFailedData;
            Console.WriteLine("UpdateFailed " + d.GARVIRAMachineUpdateID + ": " + d.Messages);
            if (!IsOffered(d.GARVIRAMachineUpdateID))
                return new Response { Status = ResponseStatus.Failed, Message = "Update " + d.GARVIRAMachineUpdateID + " is not offered" };
            if (UpdatesFailed.Any(f => f.GARVIRAMachineUpdateID == d.GARVIRAMachineUpdateID && f.FailedDateTime == d.FailedDateTime))
                return new Response { Status = ResponseStatus.DuplicateRecord, Message = "Failure of update " + d.GARVIRAMachineUpdateID + " already recorded" };
            UpdatesFailed.Add(d);
            return new Response { Status = ResponseStatus.Success };
        }

        private bool IsOffered(int versionUpdateId)
        {
            VersionUpdateData offer = ReadOffer();
            return offer != null && offer.VersionUpdateID == versionUpdateId;
        }

        public class UpdateCompletedData
        {
            public int GARVIRAMachineUpdateID { get; set; }
            public DateTime CompletedDateTime { get; set; }
        }

        public class UpdateFailedData
        {
            public int GARVIRAMachineUpdateID { get; set; }
            public string Messages { get; set; }
            public DateTime FailedDateTime { get; set; }
        }
    }
}
