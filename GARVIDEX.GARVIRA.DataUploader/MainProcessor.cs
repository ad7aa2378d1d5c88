/*
 * Uploads locally stored records of six kinds (card transactions, sales transactions, card settle
 * transactions, events, planogram changes and coil quantities) through an UploadHandler, using a
 * SyncManagerProxy to find pending records and to mark them done. Process drives one run: it calls
 * the handler's start and renumbering steps, reloads the sync manager, then, for each category the
 * handler enables, fetches the pending list and uploads it one record at a time. A record is
 * marked complete when the server accepts it or reports it as a duplicate. Failures are logged and
 * left unmarked. Sales transactions also carry image files, read from a folder fixed at
 * construction. Exceptions are logged and contained per record and per category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using GARVIDEX.GARVIRA.Data;
using GARVIDEX.GARVIRA.Data.Manager;
using GARVIDEX.GARVIRA.DataUploader.Entities;
using GARVIDEX.GARVIRA.DataUploader.Properties;
using GARVIDEX.GARVIRA.DataUploader.ReturnValues;
using log4net.Ext.GARVIDEX;
using DbLinq.Data.Linq;
using DbLinq.Vendor;

namespace GARVIDEX.GARVIRA.DataUploader
{
    /// <summary>
    /// Main processor for data uploading
    /// </summary>
    internal class MainProcessor
    {
        #region attributes

        /// <summary>
        /// used for logging 
        /// </summary>
        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
        // folder store transaction images
        private string _transImagePath;
        // sync manager instance
        private SyncManagerProxy _syncMgr;
        // upload handler instance
        private UploadHandler _handler;

        #endregion

        #region constructor
        /// <summary>
        /// Initlialize main processor with upload handler
        /// </summary>
        internal MainProcessor(UploadHandler pHandler)
        {
            // The constructor only delegates to InitializeProcessor, which sets all three instance
            // fields, so the processor is ready for Process as soon as it is built.
            Log.Enter(" ::MainProcessor()");
            
            InitializeProcessor(pHandler);
            
            Log.Exit("  ::MainProcessor()");
        }
        #endregion

        #region util functions
        /// <summary>
        /// Initialize processor
        /// </summary>
        private void InitializeProcessor(UploadHandler pHandler)
        {
            // Must run before Process, because every later method reads _syncMgr, _handler or
            // _transImagePath without checking them.
            Log.Enter("     InitializeProcessor()");

            // Each processor owns its own SyncManagerProxy. Process calls ReloadDb on it before
            // any pending records are fetched, and every fetch and mark call below goes through
            // this one instance.
            _syncMgr = new SyncManagerProxy();
            _handler = pHandler;
            // The image folder is resolved once, from the handler's LocalImagePath plus the
            // TransactionImagesFolderName setting, so a later change to either is not seen by this
            // instance. For example, "C:\Data" and "Images" give "C:\Data\Images", which
            // GetSalesTransactionFiles searches for each sales transaction. A null pHandler makes
            // this line throw, because _handler is dereferenced here.
            _transImagePath = Path.Combine(_handler.LocalImagePath
                , Settings.Default.TransactionImagesFolderName);

            Log.Exit("     InitializeProcessor()");
        }

        #endregion

        #region public interface
        /// <summary>
        /// Process uploading
        /// </summary>
        internal void Process()
        {
            // Runs one full upload pass. The preparation calls and ProcessComplete sit outside any
            // try block, so an exception from them leaves this method. Each category method
            // catches its own errors and contributes 0 when it fails.
            Log.Enter(" Process()");

            // Sum of records the server newly accepted across all categories. Duplicates, failures
            // and skipped records are not included.
            int tuploadedRecordCount = 0;

            // The handler's start step and transaction renumbering run before ReloadDb, and all
            // three run before any category is fetched, so every pending list is read after these
            // steps have taken effect.
            _handler.ProcessStart();
            _handler.AdjustTransactionNumbers();
            _syncMgr.ReloadDb();

            // proccess uploading of messages
            if(_handler.IsHandlingCardTransactionsUpload)
                tuploadedRecordCount += ProcessCardTransactions();
            // Each category is gated by its own handler flag and is independent of the others. A
            // disabled or failing category adds 0 and the next one still runs, in the fixed order
            // card, sales, card settle, events, planogram, coil quantities.
            if (_handler.IsHandlingSalesTransactionsUpload)
                tuploadedRecordCount += ProcessSalesTransactions();
            if (_handler.IsHandlingCardSettleTransactionsUpload)
                tuploadedRecordCount += ProcessCardSettleTransactions();
            if (_handler.IsHandlingEventsUpload)
                tuploadedRecordCount += ProcessEvents();
            if (_handler.IsHandlingPlanogramUpload)
                tuploadedRecordCount += ProcessPlanogramChanges();
            if (_handler.IsHandlingCoilQtysUpload)
                tuploadedRecordCount += ProcessCoilQtys();

            // The logged total is the same value handed to ProcessComplete below.
            Log.Info("      Total [" + tuploadedRecordCount + "] record(s) uploaded");

            // The handler receives only the combined count of accepted records; for example, 3
            // card transactions plus 2 events give 5. Per-category totals were already reported
            // through UploadComplete inside each loop.
            _handler.ProcessComplete(tuploadedRecordCount);

            Log.Exit("  Process()");
        }
        /// <summary>
        /// Proccess uploading of card transactions
        /// </summary>
        private int ProcessCardTransactions()
        {
            // All six category methods follow this shape: fetch the pending list, upload it only
            // if it is non-null and non-empty, and return the accepted count. A null list (failed
            // fetch) and an empty list both log "Requests not found" and return 0.
            int ruploadedRecordCount = 0;

            try 
            {
                Log.Enter("     ProcessCardTransactions()");
                
                List<CardTransaction> requestedCardTransactions = GetCardTransactionUpdates();

                if (requestedCardTransactions != null && requestedCardTransactions.Count > 0)
                {
                    // If the called method throws, for instance from the handler's UploadComplete,
                    // this assignment never happens and 0 is returned. Records the loop had
                    // already marked complete stay marked.
                    ruploadedRecordCount = ProcessCardTransactionUpdates(requestedCardTransactions);
                    Log.Info("          " + ruploadedRecordCount + " card transaction request(s) processed");
                }
                else
                    Log.Info("          Requests not found");
            }
            catch (Exception exp)
            {
                // Errors are only logged and are not rethrown, so Process continues with the next
                // enabled category.
                Log.Error("         Caught Exception: [" + exp.Message + "]");
                Log.Error("         Inner Exception: [" + exp.InnerException + "]");
            }
            finally
            {
                Log.Info("      ProcessCardTransactions()");
            }

            return ruploadedRecordCount;

        }
        /// <summary>
        /// Processing uploading of sales transactions
        /// </summary>
        /// <returns>number of record(s) uploaded</returns>
        private int ProcessSalesTransactions()
        {
            // Same shape as ProcessCardTransactions; the sales loop additionally attaches image
            // files to each record before upload.
            int ruploadedRecordCount = 0;

            try
            {
                Log.Enter("     ProcessSalesTransactions()");
                
                // Null here means the proxy call threw and was logged inside
                // GetSalesTransactionUpdates.
                List<SalesTransaction> requestedSalesTransactions = GetSalesTransactionUpdates();

                if (requestedSalesTransactions != null && requestedSalesTransactions.Count > 0)
                {
                    ruploadedRecordCount = ProcessSalesTransactionUpdates(requestedSalesTransactions);
                    Log.Info("          " + ruploadedRecordCount + " sales transaction request(s) processed");
                }
                else
                    Log.Info("          Requests not found");
            }
            catch (Exception exp)
            {
                Log.Error("         Caught Exception: [" + exp.Message + "]");
                Log.Error("         Inner Exception: [" + exp.InnerException + "]");
            }
            finally
            {
                Log.Info("      ProcessSalesTransactions()");
            }

            return ruploadedRecordCount;
        }
        /// <summary>
        /// Process uploading of planogram changes
        /// </summary>
        /// <returns>number of record(s) upladed</returns>
        private int ProcessPlanogramChanges()
        {
            // Same shape. The fetched items are sync requests that point at coils, not the coil
            // rows themselves, so the collection overload loads each coil before uploading it.
            int ruploadedRecordCount = 0;

            try
            {
                Log.Enter("     ProcessPlanogramChanges()");

                List<ViewSyncToDo> requestedPlanogramUpdates = GetLocalPlanogramUpdates();

                if (requestedPlanogramUpdates != null && requestedPlanogramUpdates.Count > 0)
                {
                    // Resolves to the overload that takes the request collection, chosen by the
                    // argument type, not to this parameterless method.
                    ruploadedRecordCount = ProcessPlanogramChanges(requestedPlanogramUpdates);
                    Log.Info("          " + ruploadedRecordCount + " planogram change request(s) processed");
                }
                else
                    Log.Info("          Requests not found");
            }
            catch (Exception exp)
            {
                Log.Error("         Caught Exception: [" + exp.Message + "]");
                Log.Error("         Inner Exception: [" + exp.InnerException + "]");
            }
            finally
            {
                Log.Info("      ProcessPlanogramChanges()");
            }

            return ruploadedRecordCount;
        }
        /// <summary>
        /// Proccess uploading of card settle transactions
        /// </summary>
        private int ProcessCardSettleTransactions()
        {
            // Same shape for card settle records, which arrive as CardSettleTransData and are
            // later marked by CardSettleTransId.
            int ruploadedRecordCount = 0;

            try
            {
                Log.Enter("     ProcessCardSettleTransactions()");

                List<CardSettleTransData> requestedCardSettleTransactions = GetCardSettleTransactionUpdates();

                if (requestedCardSettleTransactions != null && requestedCardSettleTransactions.Count > 0)
                {
                    ruploadedRecordCount = ProcessCardSettleTransactionUpdates(requestedCardSettleTransactions);
                    Log.Info("          " + ruploadedRecordCount + " card settle transaction request(s) processed");
                }
                else
                    Log.Info("          Requests not found");
            }
            catch (Exception exp)
            {
                Log.Error("         Caught Exception: [" + exp.Message + "]");
                Log.Error("         Inner Exception: [" + exp.InnerException + "]");
            }
            finally
            {
                Log.Info("      ProcessCardSettleTransactions()");
            }

            return ruploadedRecordCount;
        }
        /// <summary>
        /// Proccess uploading of events
        /// </summary>
        private int ProcessEvents()
        {
            // Same shape for events, which are later marked complete by EventID.
            int ruploadedRecordCount = 0;

            try
            {
                Log.Enter("     ProcessEvents()");

                List<Event> requestedEvents = GetEventUpdates();

                if (requestedEvents != null && requestedEvents.Count > 0)
                {
                    ruploadedRecordCount = ProcessEventUpdates(requestedEvents);
                    Log.Info("          " + ruploadedRecordCount + " event request(s) processed");
                }
                else
                    Log.Info("          Requests not found");
            }
            catch (Exception exp)
            {
                Log.Error("         Caught Exception: [" + exp.Message + "]");
                Log.Error("         Inner Exception: [" + exp.InnerException + "]");
            }
            finally
            {
                Log.Info("      ProcessEvents()");
            }

            return ruploadedRecordCount;
        }
        /// <summary>
        /// Process uploading of coil qtys
        /// </summary>
        /// <returns>number of record(s) uploaded</returns>
        private int ProcessCoilQtys()
        {
            // Same shape for coil quantities, which are later marked complete by CoilQtyID.
            int ruploadedRecordCount = 0;

            try
            {
                Log.Enter("     ProcessCoilQtys()");

                List<CoilQTY> requestedCoilQtys = GetCoilQtyUpdates();

                if (requestedCoilQtys != null && requestedCoilQtys.Count > 0)
                {
                    ruploadedRecordCount = ProcessCoilQtyUpdates(requestedCoilQtys);
                    Log.Info("          " + ruploadedRecordCount + " coil qty request(s) processed");
                }
                else
                    Log.Info("          Requests not found");
            }
            catch (Exception exp)
            {
                Log.Error("         Caught Exception: [" + exp.Message + "]");
                Log.Error("         Inner Exception: [" + exp.InnerException + "]");
            }
            finally
            {
                Log.Info("      ProcessCoilQtys()");
            }

            return ruploadedRecordCount;
        }
        /// <summary>
        /// Get all requested card transactions
        /// </summary>
        /// <returns>requested card transactions, null on failure</returns>
        private List<CardTransaction> GetCardTransactionUpdates()
        {
            // The six Get methods differ only in which SyncManagerProxy query they call. Each
            // turns any exception into a null return after logging it, so callers must treat null
            // as a failed fetch.
            Log.Enter("         GetCardTransactionUpdates()");

            try
            {
                // The finally block still runs when this return executes, so the Exit entry is
                // logged on both success and failure.
                return _syncMgr.GetRequestedCardTransactions();
            }
            catch (Exception exp)
            {
                Log.Error("             Caught Exception.");
                // The exception object itself is passed to the logger as well as its message, so
                // the logger receives the whole exception, not only its text.
                Log.Error("             Message [" + exp.Message + "]", exp);
                Log.Error("             InnerException [" + exp.InnerException + "]");
                return null;
            }
            finally
            {
                Log.Exit("          GetCardTransactionUpdates()");
            }
        }
        /// <summary>
        /// Get all requested sales transactions
        /// </summary>
        /// <returns>requested sales transactions, null on failure</returns>
        private List<SalesTransaction> GetSalesTransactionUpdates()
        {
            Log.Enter("         GetSalesTransactionRequests()");

            try
            {
                // A null list returned by the proxy itself is handled by ProcessSalesTransactions
                // the same way as a failed fetch.
                return _syncMgr.GetRequestedSalesTransactions();
            }
            catch (Exception exp)
            {
                Log.Error("             Caught Exception.");
                Log.Error("             Message [" + exp.Message + "]", exp);
                Log.Error("             InnerException [" + exp.InnerException + "]");
                return null;
            }
            finally
            {
                Log.Exit("          GetSalesTransactionRequests()");
            }
        }
        /// <summary>
        /// Get all requested planogram changes
        /// </summary>
        /// <returns>requested planogram changes, null on failure</returns>
        private List<ViewSyncToDo> GetLocalPlanogramUpdates()
        {
            Log.Enter("         GetRequestedPlanogramChanges()");

            try
            {
                // Each returned request carries the RecordID of a coil and a SyncReqID, both used
                // later in ProcessPlanogramChanges.
                return _syncMgr.GetRequestedPlanogramChanges();
            }
            catch (Exception exp)
            {
                Log.Error("             Caught Exception.");
                Log.Error("             Message [" + exp.Message + "]", exp);
                return null;
            }
            finally
            {
                Log.Exit("          GetLocalPlanogramUpdates()");
            }
        }
        /// <summary>
        /// Get all requested card settle transactions
        /// </summary>
        /// <returns>requested card settle transactions, null on failure</returns>
        private List<CardSettleTransData> GetCardSettleTransactionUpdates()
        {
            Log.Enter("         GetCardSettleTransactionUpdates()");

            try
            {
                // On failure this logs and returns null, which ProcessCardSettleTransactions
                // reports as "Requests not found".
                return _syncMgr.GetRequestedSettleTransactions();
            }
            catch (Exception exp)
            {
                Log.Error("             Caught Exception.");
                Log.Error("             Message [" + exp.Message + "]", exp);
                Log.Error("             InnerException [" + exp.InnerException + "]");
                return null;
            }
            finally
            {
                Log.Exit("          GetCardSettleTransactionUpdates()");
            }
        }
        /// <summary>
        /// Get all requested events
        /// </summary>
        /// <returns>requested events, null on failure</returns>
        private List<Event> GetEventUpdates()
        {
            Log.Enter("         GetEventUpdates()");

            try
            {
                return _syncMgr.GetRequestedEvents();
            }
            catch (Exception exp)
            {
                Log.Error("             Caught Exception.");
                Log.Error("             Message [" + exp.Message + "]", exp);
                Log.Error("             InnerException [" + exp.InnerException + "]");
                return null;
            }
            finally
            {
                Log.Exit("          GetEventUpdates()");
            }
        }
        /// <summary>
        /// Get all requested coil qtys
        /// </summary>
        /// <returns>requested coil qtys, null on failure</returns>
        private List<CoilQTY> GetCoilQtyUpdates()
        {
            Log.Enter("         GetCoilQtyUpdates()");

            try
            {
                return _syncMgr.GetRequestedCoilQtys();
            }
            catch (Exception exp)
            {
                Log.Error("             Caught Exception.");
                Log.Error("             Message [" + exp.Message + "]", exp);
                Log.Error("             InnerException [" + exp.InnerException + "]");
                return null;
            }
            finally
            {
                Log.Exit("          GetCoilQtyUpdates()");
            }
        }
        /// <summary>
        /// Processing upadate requests of card transactions
        /// </summary>
        /// <param name="pCardTransactions">list of card transactions to request</param>
        /// <returns>number of updated records</returns>
        private int ProcessCardTransactionUpdates(ICollection<CardTransaction> pCardTransactions)
        {
            // Uploads each card transaction separately and decides per record whether to mark it
            // synced. Example: 5 records where 3 succeed, 1 is a duplicate and 1 fails give 4
            // MarkSyncComplete calls, UploadComplete(CardTransaction, 5, 3) and a return value of
            // 3.
            Log.Enter("         ProcessCardTransactionUpdates()");

            Log.Info("              Processing [" + pCardTransactions.Count + "] Card Transaction requests");

            int ruploadedRecordCount = 0;

            // Each record has its own try block, so an exception from the upload or from marking
            // affects only that record and the loop goes on with the next one.
            foreach (CardTransaction cardTransaction in pCardTransactions)
            {
                try
                {
                    Log.Info("              Processing CardTransID [" + cardTransaction.CardTransID + "]");

                    UploadingResponse response = _handler.UploadCardTransaction(cardTransaction);

                    switch (response.Status)
                    {
                        case UploadingResponseStatus.Succeeded:
                            Log.Info("                  Record has been uploaded to main server");
                            // Only this branch raises the count. It is incremented before marking,
                            // so if MarkSyncComplete throws, the record is still counted as
                            // uploaded but stays unmarked.
                            ruploadedRecordCount++;
                            _syncMgr.MarkSyncComplete(cardTransaction.CardTransID
                                , TransactionType.CardTransaction);
                            break;
                        case UploadingResponseStatus.DuplicateRecordFound:
                            Log.Info("                  Duplicate record found on main server");
                            Log.Error("                    Message [" + response.Message + "]");
                            // A duplicate means the server already holds the record, so it is
                            // marked complete like a success but is not added to the count.
                            _syncMgr.MarkSyncComplete(cardTransaction.CardTransID
                                , TransactionType.CardTransaction);
                            break;
                        // Failed and any other status share this branch. The record is neither
                        // counted nor marked, so the sync manager's state for it is unchanged by
                        // this pass.
                        case UploadingResponseStatus.Failed:
                        default:
                            Log.Info("                  Record uploading failed");
                            Log.Error("                    Message [" + response.Message + "]");
                            break;
                    }
                }
                catch (Exception exp)
                {
                    Log.Error("             Caught Exception.");
                    Log.Error("             Message [" + exp.Message + "]", exp);
                    Log.Error("             InnerException [" + exp.InnerException + "]");
                }
            }

            // The handler receives the number attempted and the number accepted. The attempted
            // count includes duplicates, failures and records whose processing threw.
            _handler.UploadComplete(TransactionType.CardTransaction, pCardTransactions.Count, ruploadedRecordCount);
            Log.Exit("          ProcessCardTransactionUpdates()");

            return ruploadedRecordCount;
        }
        /// <summary>
        /// Processing upadate requests of sales transactions
        /// </summary>
        /// <param name="pSalesTransactions">list of sales transactions to request</param>
        /// <returns>number of updated records</returns>
        private int ProcessSalesTransactionUpdates(ICollection<SalesTransaction> pSalesTransactions)
        {
            // Same per-record flow as card transactions, keyed by TransID, with the transaction's
            // image files sent alongside each record.
            Log.Enter("         ProcessSalesTransactionUpdates()");

            Log.Info("              Processing [" + pSalesTransactions.Count + "] Sales Transaction requests");

            int ruploadedRecordCount = 0;

            foreach (SalesTransaction salesTransaction in pSalesTransactions)
            {
                try
                {
                    Log.Info("              Processing TransID [" + salesTransaction.TransID + "]");

                    // Image files are read before the upload call, with one directory search per
                    // transaction. A transaction with no matching files, or whose folder cannot be
                    // listed, is still uploaded with an empty file list.
                    UploadingResponse response = _handler.UploadSalesTransaction(salesTransaction, GetSalesTransactionFiles(salesTransaction.TransID));

                    switch (response.Status)
                    {
                        case UploadingResponseStatus.Succeeded:
                            Log.Info("                  Record has been uploaded to main server");
                            ruploadedRecordCount++;
                            _syncMgr.MarkSyncComplete(salesTransaction.TransID
                                , TransactionType.SalesTransaction);
                            break;
                        case UploadingResponseStatus.DuplicateRecordFound:
                            Log.Info("                  Duplicate record found on main server");
                            Log.Error("                    Message [" + response.Message + "]");
                            _syncMgr.MarkSyncComplete(salesTransaction.TransID
                                , TransactionType.SalesTransaction);
                            break;
                        case UploadingResponseStatus.Failed:
                        default:
                            Log.Info("                  Record uploading failed");
                            Log.Error("                    Message [" + response.Message + "]");
                            break;
                    }
                }
                catch (Exception exp)
                {
                    Log.Error("             Caught Exception.");
                    Log.Error("             Message [" + exp.Message + "]", exp);
                    Log.Error("             InnerException [" + exp.InnerException + "]");
                }
            }

            _handler.UploadComplete(TransactionType.SalesTransaction, pSalesTransactions.Count, ruploadedRecordCount);
            Log.Exit("          ProcessSalesTransactionUpdates()");

            return ruploadedRecordCount;
        }
        /// <summary>
        /// Process requests of planogram changes
        /// </summary>
        /// <param name="pPlanChange">list of planogram change requests</param>
        /// <returns>number of updated records</returns>
        private int ProcessPlanogramChanges(ICollection<ViewSyncToDo> pPlanChange)
        {
            // Unlike the other upload loops, each request is first resolved to a Coil row, and
            // completion is recorded with MarkSyncRequestComplete on the whole request object
            // rather than with an ID and type.
            Log.Enter("         ProcessSalesTransactionUpdates()");

            Log.Info("              Processing [" + pPlanChange.Count + "] Planogram change requests");

            int ruploadedRecordCount = 0;

            foreach (var syncRequest in pPlanChange)
            {
                try
                {
                    Coil coil;
                    // A new DataModelDataContext is opened for each request and disposed right
                    // after the lookup. FirstOrDefault runs the query inside the using block, so
                    // the Coil is already loaded when the context closes.
                    using (DataModelDataContext db = new DataModelDataContext())
                        coil = (from c in db.Coils
                             where c.CoilID == syncRequest.RecordID
                             select c).FirstOrDefault();

                    // A request whose coil cannot be found is skipped: it is not uploaded, counted
                    // or marked, but it still counts toward the total passed to UploadComplete.
                    if (coil == null)
                    {
                        Log.Info("              Deleting orphaned sync request SyncReqID [" + syncRequest.SyncReqID + "]");
                        continue;
                    }
                    Log.Info("              Processing CoilID [" + coil.CoilID + "]");

                    // The item sent is the coil row as read just above, so the uploaded values are
                    // those stored at upload time.
                    UploadingResponse response = _handler.UploadPlanogramChange(coil);

                    switch (response.Status)
                    {
                        case UploadingResponseStatus.Succeeded:
                            Log.Info("                  Record has been uploaded to main server");
                            ruploadedRecordCount++;
                            // Completion is recorded against the sync request, not the coil ID, so
                            // two requests for the same coil are each marked separately.
                            _syncMgr.MarkSyncRequestComplete(syncRequest);
                            break;
                        case UploadingResponseStatus.DuplicateRecordFound:
                            Log.Info("                  Duplicate record found on main server");
                            Log.Error("                    Message [" + response.Message + "]");
                            _syncMgr.MarkSyncRequestComplete(syncRequest);
                            break;
                        case UploadingResponseStatus.Failed:
                        default:
                            Log.Info("                  Record uploading failed");
                            Log.Error("                    Message [" + response.Message + "]");
                            break;
                    }
                }
                catch (Exception exp)
                {
                    Log.Error("             Caught Exception.");
                    Log.Error("             Message [" + exp.Message + "]", exp);
                    Log.Error("             InnerException [" + exp.InnerException + "]");
                }
            }

            // Example: 4 requests where one coil is missing, two succeed and one fails report
            // UploadComplete(PlanogramChange, 4, 2) and return 2.
            _handler.UploadComplete(TransactionType.PlanogramChange, pPlanChange.Count, ruploadedRecordCount);
            Log.Exit("          ProcessPlanogramChanges()");

            return ruploadedRecordCount;
        }
        /// <summary>
        /// Process updating requests of card settle transactions
        /// </summary>
        /// <param name="pCardSettleTransactions">list of card settle transactions to request</param>
        /// <returns>number of updated records</returns>
        private int ProcessCardSettleTransactionUpdates(ICollection<CardSettleTransData> pCardSettleTransactions)
        {
            // Same per-record flow as card transactions, keyed by CardSettleTransId and marked
            // with TransactionType.CardSettleTransaction.
            Log.Enter("         ProcessCardSettleTransactionUpdates()");

            Log.Info("              Processing [" + pCardSettleTransactions.Count + "] Card Settle Transaction requests");

            int ruploadedRecordCount = 0;

            foreach (CardSettleTransData cardSettleTransaction in pCardSettleTransactions)
            {
                try
                {
                    Log.Info("              Processing CardSettleTransID [" + cardSettleTransaction.CardSettleTransId + "]");

                    UploadingResponse response = _handler.UploadCardSettleTransaction(cardSettleTransaction);

                    switch (response.Status)
                    {
                        case UploadingResponseStatus.Succeeded:
                            Log.Info("                  Record has been uploaded to main server");
                            ruploadedRecordCount++;
                            _syncMgr.MarkSyncComplete(cardSettleTransaction.CardSettleTransId
                                , TransactionType.CardSettleTransaction);
                            break;
                        case UploadingResponseStatus.DuplicateRecordFound:
                            Log.Info("                  Duplicate record found on main server");
                            Log.Error("                    Message [" + response.Message + "]");
                            _syncMgr.MarkSyncComplete(cardSettleTransaction.CardSettleTransId
                                , TransactionType.CardSettleTransaction);
                            break;
                        case UploadingResponseStatus.Failed:
                        default:
                            Log.Info("                  Record uploading failed");
                            Log.Error("                    Message [" + response.Message + "]");
                            break;
                    }
                }
                catch (Exception exp)
                {
                    Log.Error("             Caught Exception.");
                    Log.Error("             Message [" + exp.Message + "]", exp);
                    Log.Error("             InnerException [" + exp.InnerException + "]");
                }
            }

            // The attempted count includes records that failed or threw, so it can exceed the
            // returned accepted count.
            _handler.UploadComplete(TransactionType.CardSettleTransaction, pCardSettleTransactions.Count, ruploadedRecordCount);
            Log.Exit("          ProcessCardSettleTransactionUpdates()");

            return ruploadedRecordCount;
        }
        /// <summary>
        /// Processing upadate requests of events
        /// </summary>
        /// <param name="pEvents">list of events to request</param>
        /// <returns>number of updated records</returns>
        private int ProcessEventUpdates(ICollection<Event> pEvents)
        {
            // Same per-record flow as card transactions, keyed by EventID and marked with
            // TransactionType.Event.
            Log.Enter("         ProcessEventUpdates()");

            Log.Info("              Processing [" + pEvents.Count + "] Event requests");

            int ruploadedRecordCount = 0;

            foreach (Event eventTrans in pEvents)
            {
                try
                {
                    Log.Info("              Processing EventID [" + eventTrans.EventID + "]");

                    UploadingResponse response = _handler.UploadEvent(eventTrans);

                    switch (response.Status)
                    {
                        case UploadingResponseStatus.Succeeded:
                            Log.Info("                  Record has been uploaded to main server");
                            ruploadedRecordCount++;
                            _syncMgr.MarkSyncComplete(eventTrans.EventID
                                , TransactionType.Event);
                            break;
                        case UploadingResponseStatus.DuplicateRecordFound:
                            Log.Info("                  Duplicate record found on main server");
                            Log.Error("                    Message [" + response.Message + "]");
                            _syncMgr.MarkSyncComplete(eventTrans.EventID
                                , TransactionType.Event);
                            break;
                        case UploadingResponseStatus.Failed:
                        default:
                            Log.Info("                  Record uploading failed");
                            Log.Error("                    Message [" + response.Message + "]");
                            break;
                    }
                }
                catch (Exception exp)
                {
                    Log.Error("             Caught Exception.");
                    Log.Error("             Message [" + exp.Message + "]", exp);
                    Log.Error("             InnerException [" + exp.InnerException + "]");
                }
            }

            _handler.UploadComplete(TransactionType.Event, pEvents.Count, ruploadedRecordCount);
            Log.Exit("          ProcessEventUpdates()");

            return ruploadedRecordCount;
        }
        /// <summary>
        /// Processing upadate requests of coil qtys
        /// </summary>
        /// <param name="pCoilQtys">list of coil qtys to request</param>
        /// <returns>number of updated records</returns>
        private int ProcessCoilQtyUpdates(ICollection<CoilQTY> pCoilQtys)
        {
            // Same per-record flow as card transactions, keyed by CoilQtyID and marked with
            // TransactionType.CoilQty.
            Log.Enter("         ProcessCoilQtyUpdates()");

            Log.Info("              Processing [" + pCoilQtys.Count + "] Coil Qty requests");

            int ruploadedRecordCount = 0;

            foreach (CoilQTY coilQty in pCoilQtys)
            {
                try
                {
                    Log.Info("              Processing CoilQtyID [" + coilQty.CoilQtyID + "]");
                   
                    // upload coil qty
                    UploadingResponse response = _handler.UploadCoilQty(coilQty);
                   
                    // check response returned
                    switch (response.Status)
                    {
                        case UploadingResponseStatus.Succeeded:
                            Log.Info("                  Record has been uploaded to main server");
                            ruploadedRecordCount++;
                            _syncMgr.MarkSyncComplete(coilQty.CoilQtyID
                                , TransactionType.CoilQty);
                            break;
                        case UploadingResponseStatus.DuplicateRecordFound:
                            Log.Info("                  Duplicate record found on main server");
                            Log.Error("                    Message [" + response.Message + "]");
                            _syncMgr.MarkSyncComplete(coilQty.CoilQtyID
                                , TransactionType.CoilQty);
                            break;
                        case UploadingResponseStatus.Failed:
                        default:
                            Log.Info("                  Record uploading failed");
                            Log.Error("                    Message [" + response.Message + "]");
                            break;
                    }
                }
                    // catch exception occured
                catch (Exception exp)
                {
                    Log.Error("             Caught Exception.");
                    Log.Error("             Message [" + exp.Message + "]", exp);
                    Log.Error("             InnerException [" + exp.InnerException + "]");
                }
            }

            // Reports the attempted count and the accepted count, as the other loops do, before
            // returning the accepted count.
            _handler.UploadComplete(TransactionType.CoilQty, pCoilQtys.Count, ruploadedRecordCount);
            Log.Exit("          ProcessCoilQtyUpdates()");

            return ruploadedRecordCount;
        }
        /// <summary>
        /// Read the image files stored for a sales transaction
        /// </summary>
        private List<FileEntity> GetSalesTransactionFiles(int pTransId)
        {
            // Collects every file in the transaction image folder whose name starts with the
            // transaction ID followed by an underscore, returning the name and bytes of each. It
            // never returns null; after a failure the list holds whatever was read so far,
            // possibly nothing.
            Log.Enter("                 GetSalesTransactionFiles()");
            
            // new file data list
            List<FileEntity> rfileData = new List<FileEntity>();

            // The search pattern is the ID plus "_*". For TransID 42 it matches "42_a.jpg" and
            // "42_.png" but not "420_a.jpg" or "42a.jpg", because the underscore must follow the
            // ID directly. If the folder does not exist, GetFiles throws and the outer catch
            // leaves the list empty.
            try
            {
                // trans images path
                DirectoryInfo transImagePath = new DirectoryInfo(_transImagePath);
                // filter trans image
                List<FileInfo> transFiles = transImagePath.GetFiles(pTransId + "_*").ToList();

                Log.Info("                      [" + transFiles.Count + "] files found");

                // read images of local path
                foreach (FileInfo file in transFiles)
                {
                    // Each file has its own try block, so an unreadable file is left out and the
                    // remaining files are still attached.
                    try
                    {
                        Log.Info("                         Processing file [" + file.Name + "]");

                        // The whole file is read into one array sized by its length. A file longer
                        // than int.MaxValue bytes cannot be held or converted and throws, which
                        // the inner catch turns into skipping that file.
                        FileStream fs = new FileStream(file.FullName, FileMode.OpenOrCreate, FileAccess.Read);
                        byte[] content = new byte[fs.Length];
                        fs.Read(content, 0, Convert.ToInt32(fs.Length));
                        fs.Close();
                        
                        // The stored name is the file name alone, without its folder, exactly as
                        // found on disk.
                        rfileData.Add(new FileEntity 
                        { 
                            FileName = file.Name
                            , FileBytes = content
                        });
                    }
                    catch (Exception exp)
                    {
                        Log.Error("                        Caught Exception.");
                        Log.Error("                        Message [" + exp.Message + "]", exp);
                        Log.Error("                        InnerException [" + exp.InnerException + "]");
                    }
                }
            }
            catch (Exception exp)
            {
                // Reached when the folder cannot be listed. The sales transaction is then uploaded
                // with an empty file list.
                Log.Error("                    Caught Exception.");
                Log.Error("                    Message [" + exp.Message + "]", exp);
                Log.Error("                    InnerException [" + exp.InnerException + "]");
            }

            Log.Exit("                  GetSalesTransactionFiles()");
            
            return rfileData;
        }
         

        #endregion
    }
}
