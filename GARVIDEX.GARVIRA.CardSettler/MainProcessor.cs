/*
 * Reads machine settings once at construction, copies them onto a SettlementHandler and activates
 * it, then on each Process call settles the pending card settle requests fetched through
 * CardManagerProxy. Construction must finish before Process is called, because Process relies on
 * the proxy and the configured handler. Each request passes a retry-delay check and is sent to the
 * handler. The outcome then decides whether the request's try count is raised for a later pass or
 * a settle transaction is recorded. Exceptions are logged and contained per request, so one bad
 * request does not stop the rest of the batch.
 */
namespace GARVIDEX.GARVIRA.CardSettler
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using log4net.Ext.GARVIDEX;

    using GARVIDEX.GARVIRA.CardSettler.Properties;
    using GARVIDEX.GARVIRA.CardSettler.Data;
    using GARVIDEX.GARVIRA.Data;
    using GARVIDEX.GARVIRA.Data.Manager;

    internal class MainProcessor
    {
        /// <summary>
        /// Created in Initialize and used for every read and write: settings, pending requests,
        /// retry updates, events and settle records.
        /// </summary>
        private CardManagerProxy _cardMgr;
        /// <summary>
        /// Supplied by the caller; SetMachineVariables writes the machine configuration into its
        /// properties.
        /// </summary>
        private SettlementHandler _handler;        

        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public MainProcessor(SettlementHandler pHandler)
        {
            Log.Enter(" ::MainProcessor()");
            Initialize(pHandler);
            Log.Exit("  ::MainProcessor()");
        }

        private void Initialize(SettlementHandler pHandler)
        {
            Log.Enter("     Initialize()");
            _handler = pHandler;
            _cardMgr = new CardManagerProxy();
            // Settings are copied onto the handler before Activate is called, so Activate already
            // sees the configured values.
            SetMachineVariables();                    
            _handler.Activate();
            Log.Exit("      Initialize()");
        }

        private void SetMachineVariables()
        {
            Log.Enter("         SetMachineVariables()");
            // Single throws when a key is missing or appears more than once, so
            // MachineSerialNumber, CCMerchantID and CCMerchantKey are required. The exception
            // leaves the constructor.
            List<MachineSetting> machineSettings = _cardMgr.GetMachineSettings();
            _handler.MachineSerialNo = machineSettings.Single(p => p.Key == "MachineSerialNumber").Value;
            Log.Info("              Machine [" + _handler.MachineSerialNo + "]");

            _handler.CcMerchantId = machineSettings.Single(p => p.Key == "CCMerchantID").Value;
            Log.Info("              CCMerchantID [" + _handler.CcMerchantId + "]");

            _handler.CcMerchantKey = machineSettings.Single(p => p.Key == "CCMerchantKey").Value;
            // The merchant key is masked in the log; a null or empty key logs empty brackets
            // instead of asterisks.
            Log.Info("              CCMerchantKey [" + (string.IsNullOrEmpty(_handler.CcMerchantKey) ? string.Empty : "********") + "]");

            MachineSetting settleMode = machineSettings.SingleOrDefault(p => p.Key == "CCProcessorMode");
            // An absent setting selects Production. Otherwise the value is trimmed and
            // lower-cased, so " Prod " gives Production and "cert" gives Certification.
            _handler.CcProcessorMode = settleMode == null || settleMode.Value.Trim().ToLower().StartsWith("prod") ?
                CCProcessorMode.Production : CCProcessorMode.Certification;
            Log.Info("              CCProcessorMode [" + _handler.CcProcessorMode + "]");

            MachineSetting settleTimeout = machineSettings.SingleOrDefault(p => p.Key == "CCProcessorTimeout");
            // An absent or blank setting gives 90. Otherwise int.Parse is used, so "120" gives 120
            // and a non-numeric value throws out of the constructor.
            _handler.CcProcessorTimeout = (settleTimeout != null && !settleTimeout.Value.Trim().Equals(string.Empty) ?
                int.Parse(machineSettings.Single(p => p.Key == "CCProcessorTimeout").Value) : 90);


            Log.Info("              CCProcessorTimeout [" + _handler.CcProcessorTimeout + "]");

            // Unlike the other keys, this one is matched case-insensitively. Convert.ToBoolean
            // accepts "true" or "false" in any case and throws on other text.
            MachineSetting settleVoidEnabled = machineSettings.SingleOrDefault(p => p.Key.ToUpper().Equals("VoidSettlement".ToUpper()));
            _handler.VoidSettlement = (settleVoidEnabled != null) && Convert.ToBoolean(settleVoidEnabled.Value);
            Log.Info("              VoidSettlement [" + _handler.VoidSettlement + "]");
            Log.Exit("          SetMachineVariables()");
        }

        /// <summary>
        /// Called on every loop pass by ServiceController. Every exception is caught here, so a
        /// failed pass is logged and the loop keeps running.
        /// </summary>
        internal void Process()
        {
            try
            {
                Log.Enter(" Process()");
                _cardMgr.ReloadDb();
                List<CardSettleRequest> requests = GetCardSettleRequests();

                // A null list means the fetch failed, since GetCardSettleRequests returns null on
                // error. It is handled the same as an empty list.
                if (requests != null && requests.Count > 0)
                {
                    int requestCount = ProcessSettleRequests(requests);
                    Log.Info("      " + requestCount + " request(s) processed");
                }
                else
                {
                    Log.Info("      Requests not found");
                }
            }
            catch (Exception exc)
            {
                Log.Error("     Caught Exception: [" + exc.Message + "]");
                Log.Error("     Inner Exception: [" + exc.InnerException + "]");
            }
            finally
            {
                Log.Exit("  Process()");
            }
        }

        /// <summary>
        /// Returns null instead of throwing, so callers must treat null as "nothing to do".
        /// </summary>
        public List<CardSettleRequest> GetCardSettleRequests()
        {
            Log.Enter("     GetCardSettleRequests()");
            try
            {
                return _cardMgr.GetSettleRequests();
            }
            catch (Exception exc)
            {
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + exc.Message + "]", exc);
                Log.Error("         InnerException [" + exc.InnerException + "]");
                return null;
            }
            finally
            {
                Log.Exit("      GetCardSettleRequests()");
            }
        }

        /// <summary>
        /// Returns how many requests reached a final outcome: approved, declined or permanent
        /// failure. Skipped requests and those left for retry are not counted.
        /// </summary>
        public int ProcessSettleRequests(List<CardSettleRequest> settleRequests)
        {
            Log.Enter("     ProcessSettleRequests()");
            Log.Info("          Processing [" + settleRequests.Count + "] Card settle requests");

            int counter = 0;
            // Captured once, so every request in the batch is compared against the same moment.
            DateTime now = DateTime.Now;

            foreach (CardSettleRequest cardRequest in settleRequests)
            {
                try
                {
                    Log.Info("              Processing CardSettleReqID[" + cardRequest.CardSettleReqID + "]");

                    #region Retry Settlement Processing
                    if (cardRequest.LastTry != null)
                    {
                        // With LastTry at 10:00 and MinutesBetweenSettleRetries at 5, nextTry is
                        // 10:05, so a batch starting at 10:03 skips this request.
                        DateTime nextTry = cardRequest.LastTry.Value.AddMinutes(Settings.Default.MinutesBetweenSettleRetries);
                        if (now < nextTry)
                        {
                            Log.InfoFormat("              Skipping retry of CardSettleReqID {0} until {1}",
                                cardRequest.CardSettleReqID,
                                nextTry);
                            continue;
                        }
                    }
                    #endregion Retry Settlement Processing

                    SettleResponse settleResponse;
                    // A thrown exception is turned into an Error response carrying the auth id.
                    // The request then takes the Error retry path instead of reaching the outer
                    // catch.
                    try
                    {
                        settleResponse = _handler.SettleTransaction(
                            cardRequest.AuthTransactionID,
                            cardRequest.TransactionAmount);
                    }
                    catch (Exception)
                    {
                        settleResponse = new SettleResponse()
                            {
                                Message = ResponseMessage.Error,
                                SettleTransactionId = cardRequest.AuthTransactionID
                            };
                    }

                    #region Process Settlement Response

                    switch (settleResponse.Message)
                    {
                        case ResponseMessage.Approved:
                            Log.Info("              Transaction has been approved");
                            break;
                        case ResponseMessage.Declined:
                            Log.Info("              Transaction has been declined");
                            break;
                        case ResponseMessage.Error:
                            // Records the attempt time and Tries + 1, then moves on without
                            // counting or recording a settle transaction. Unlike ProcessorFailure,
                            // no MaxSettleRetries check applies here.
                            _cardMgr.UpdateCardSettleRequest(cardRequest, DateTime.Now, cardRequest.Tries + 1);

                            Log.InfoFormat("              Settle of CardSettleReqID {0} failed, try #{1}",
                                cardRequest.CardSettleReqID,
                                cardRequest.Tries);
                            continue;
                        case ResponseMessage.ProcessorFailure:
                            Log.InfoFormat("              Settle of CardSettleReqID {0} failed",
                                cardRequest.CardSettleReqID);

                            _cardMgr.UpdateCardSettleRequest(cardRequest, DateTime.Now, cardRequest.Tries + 1);

                            // With MaxSettleRetries at 3 and Tries reading 1, the request waits
                            // for a later pass and the log says 2 more times. At 3 it falls
                            // through to the permanent-failure event.
                            if (cardRequest.Tries < Settings.Default.MaxSettleRetries)
                            {
                                Log.InfoFormat("              Will retry settlement of #{0} {1} more time(s)",
                                    cardRequest.CardSettleReqID,
                                    Settings.Default.MaxSettleRetries - cardRequest.Tries);
                                continue;
                            }

                            // After the event, break falls through, so the request is counted and
                            // recorded as an unsuccessful settle transaction.
                            _cardMgr.AddEvent(DataModelDataContext.VMSEventType.CC_SETTLE_PERMAFAIL,
                                String.Format("Perm Fail {0}", settleResponse.SettleTransactionId));

                            break;
                    }
                    #endregion Process Settlement Response

                    // Incremented before the write, so a request whose AddCardSettleTransaction
                    // throws is still counted.
                    counter++;

                    // The success flag is true only for Approved; declined and permanently failed
                    // requests are recorded with false.
                    _cardMgr.AddCardSettleTransaction(
                        cardRequest.CardSettleReqID,
                        settleResponse.Message == ResponseMessage.Approved,
                        settleResponse.SettleTransactionId);
                }
                catch (Exception exc)
                {
                    Log.Error("                 Caught Exception");
                    Log.Error("                 Message [" + exc.Message + "]", exc);
                    Log.Error("                 InnerException [" + exc.InnerException + "]");
                    Log.Error("                 SLEEP 1 MINUTE");
                    // Blocks the whole batch for one minute, then continues with the next request.
                    Thread.Sleep(60 * 1000);
                }
            }
            Log.Exit("      ProcessSettleRequests()");
            return counter;
        }
    }
}
