// Stand-in for the central server's synchronization service (DownloaderSvc.asmx, SOAP) and for
// the image files it names (plain HTTP under /Images/).
//   sync=FILE[,FILE...]  pending requests: DataSet XML files with their schema, one table per
//                record type, each row a request (SyncReqID, RecordTypeID, MachineSerialNumber and
//                the columns of its record type); tables of the same name are merged
//   images=DIR   folder whose files are served under /Images/
namespace GARVIDEX.GARVIRA.Stubs.Server
{
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Net;

    public class SyncService : Service
    {
        private readonly DataSet _requests = new DataSet();
        private readonly HashSet<string> _completed = new HashSet<string>();

        public SyncService(IDictionary<string, string> options) : base(options)
        {
            string file;
            if (options.TryGetValue("sync", out file))
                foreach (string name in file.Split(','))
                {
                    var part = new DataSet();
                    part.ReadXml(name, XmlReadMode.ReadSchema);
                    _requests.Merge(part);
                }
        }

        public override string Path => "/DownloaderSvc.asmx";

        /// <summary>The machine's requests not yet marked complete, every table kept.</summary>
        public DataSet GetSynchronizationRequestsByMachineSerialNumber(string machineSerialNumber)
        {
            var pending = new DataSet(_requests.DataSetName);
            foreach (DataTable table in _requests.Tables)
            {
                DataTable copy = table.Clone();
                foreach (DataRow row in table.Rows)
                    if ((string)row["MachineSerialNumber"] == machineSerialNumber
                        && !_completed.Contains(machineSerialNumber + "/" + row["SyncReqID"]))
                        copy.ImportRow(row);
                copy.Columns.Remove("MachineSerialNumber");
                pending.Tables.Add(copy);
            }
            return pending;
        }

        public void MarkSyncRequestComplete(string machineSerialNumber, int syncReqId)
        {
            _completed.Add(machineSerialNumber + "/" + syncReqId);
        }
    }

    public class ImageService : Service
    {
        public ImageService(IDictionary<string, string> options) : base(options)
        {
        }

        public override string Path => "/Images/";

        public override void Handle(HttpListenerContext context)
        {
            string folder;
            string file = Options.TryGetValue("images", out folder)
                ? System.IO.Path.Combine(folder, context.Request.Url.AbsolutePath.Substring(Path.Length))
                : null;
            if (file == null || !File.Exists(file))
            {
                Program.Reply(context, 404, "text/plain", "Not found");
                return;
            }
            byte[] bytes = File.ReadAllBytes(file);
            context.Response.ContentType = "application/octet-stream";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
