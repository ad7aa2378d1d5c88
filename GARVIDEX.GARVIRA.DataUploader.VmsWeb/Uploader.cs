/*
 * Turns locally stored machine records into web-service data objects and sends them through one
 * UploaderSvc client. The records are card transactions, sales with their files and ship orders,
 * card settlements, events, coil quantities and planogram changes. ProcessStart must run first,
 * because it creates the client that every upload method and AdjustTransactionNumbers use. For
 * most record kinds, the inherited VmsCompatLevel picks which service method and data shape are
 * used, with higher levels using the newer numbered versions. Each service Response is folded into
 * an UploadingResponse of Succeeded, DuplicateRecordFound or Failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GARVIDEX.GARVIRA.DataUploader.VmsWeb.UploaderWebSvc;
using GARVIDEX.GARVIRA.Data;
using GARVIDEX.GARVIRA.Data.Manager;
using GARVIDEX.GARVIRA.DataUploader.Entities;
using GARVIDEX.GARVIRA.DataUploader.ReturnValues;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.DataUploader.VmsWeb
{
    internal class Uploader : UploadHandler
    {
        /// <summary>
        /// Stays null until ProcessStart assigns it, so an upload or AdjustTransactionNumbers
        /// called before ProcessStart throws NullReferenceException.
        /// </summary>
        private UploaderSvc _uploaderSvc;
        /// <summary>
        /// One static logger shared by all instances; only AdjustTransactionNumbers writes to it,
        /// when a counter correction fails.
        /// </summary>
        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Sets all six handling flags to true regardless of the custom machine settings passed in,
        /// so every record kind shown here is taken on.
        /// </summary>
        protected override void Initialize(List<CustomMachineSetting> pCustomMachineSettings)
        {
            IsHandlingCardTransactionsUpload = true;
            IsHandlingSalesTransactionsUpload = true;
            IsHandlingCardSettleTransactionsUpload = true;
            IsHandlingEventsUpload = true;
            IsHandlingCoilQtysUpload = true;
            IsHandlingPlanogramUpload = true;
        }

        public override void ProcessStart()
        {
            // Each call replaces any earlier client with a fresh one.
            _uploaderSvc = new UploaderSvc();
        }

        /// <summary>
        /// Moves the local auto-increment for sales transactions past the highest number the server
        /// holds for this machine, so new local IDs follow on from the server's.
        /// </summary>
        private void FixupNextSalesTranNumber()
        {
            // The counter is set to one past the server's highest number; for example, if the
            // server reports 120, the next local TransID will be 121.
            int highestNum = _uploaderSvc.GetHighestSalesTransactionNumber(MachineSerialNo);
            // Each correction opens and disposes its own data context, so the three fixups do not
            // share a connection.
            using (var context = new DataModelDataContext())
                context.CorrectAutoIncrement("salestransaction", "TransID", highestNum + 1);
        }

        /// <summary>
        /// Same pattern as the sales fixup, applied to the cardtransaction table's CardTransID
        /// column.
        /// </summary>
        private void FixupNextCardTranNumber()
        {
            int highestNum = _uploaderSvc.GetHighestCardTransactionNumber(MachineSerialNo);
            using (var context = new DataModelDataContext())
                context.CorrectAutoIncrement("cardtransaction", "CardTransID", highestNum + 1);
        }

        /// <summary>
        /// Same pattern again, for the cardsettletransaction table's CardSettleTransID column.
        /// </summary>
        private void FixupNextSettleTranNumber()
        {
            int highestNum = _uploaderSvc.GetHighestSettleTransactionNumber(MachineSerialNo);
            using (var context = new DataModelDataContext())
                context.CorrectAutoIncrement("cardsettletransaction", "CardSettleTransID", highestNum + 1);
        }

        public override UploadingResponse UploadCardTransaction(CardTransaction pCardTransaction)
        {
            // Above level 5, the second method sends the authorisation ID unchanged as a string.
            // Lower levels go through int.Parse, which throws FormatException for any non-integer
            // ID and lets that exception escape this method.
            var response = (VmsCompatLevel > 5)
                ? _uploaderSvc.UploadCardTransaction2(ConvertToMachineCardTransaction2(pCardTransaction))
                : _uploaderSvc.UploadCardTransaction(ConvertToMachineCardTransaction(pCardTransaction));
            return ConvertToUploadingResponse(response);
        }

        public override UploadingResponse UploadSalesTransaction(SalesTransaction pSalesTransaction, List<FileEntity> pTransFiles)
        {
            // The ship order comes from the first detail line whose ShipOrderID is above zero. If
            // no line has one, shipOrder stays null and the versioned converters leave ShipOrder
            // unset.
            SalesTransactionDetail stod = pSalesTransaction.SalesTransactionDetails.FirstOrDefault(std => std.ShipOrderID > 0 && std.ShipOrderID != null);
            ShipOrder shipOrder = stod != null ? stod.ShipOrder : null;
            // The levels are tested from highest to lowest, so the first match wins: above 5 uses
            // version 4, above 4 uses version 3, above 3 uses version 2, and 3 or below uses the
            // original call. The original call receives no ship order.
            if (VmsCompatLevel > 5)
                return ConvertToUploadingResponse(
                        _uploaderSvc.UploadSalesTransaction4(
                        ConvertToMachineSalesTransaction4(pSalesTransaction, pTransFiles, shipOrder)
                        ));
            if (VmsCompatLevel > 4)
                return ConvertToUploadingResponse(
                    _uploaderSvc.UploadSalesTransaction3(
                    ConvertToMachineSalesTransaction3(pSalesTransaction, pTransFiles, shipOrder)
                ));
            if (VmsCompatLevel > 3)
                return ConvertToUploadingResponse(
                    _uploaderSvc.UploadSalesTransaction2(
                    ConvertToMachineSalesTransaction2(pSalesTransaction, pTransFiles, shipOrder)
                ));
            return ConvertToUploadingResponse(
                _uploaderSvc.UploadSalesTransaction(ConvertToMachineSalesTransaction(pSalesTransaction, pTransFiles))
                );
        }

        public override UploadingResponse UploadPlanogramChange(Coil planogramData)
        {
            // Planogram changes have no version switch and always go through the single
            // UploadPlanogramChange call.
            return ConvertToUploadingResponse(_uploaderSvc.UploadPlanogramChange(ConvertToMachinePlanogramData(planogramData)));
        }

        private MachinePlanogramData ConvertToMachinePlanogramData(Coil coil)
        {
            // The quantities are filled with fixed zeros rather than taken from the coil; only
            // Capacity is sent, as MaxQty.
            return new MachinePlanogramData
                       {
                           MachineCoilID = coil.CoilID,
                           MachineColumn = Convert.ToInt32(coil.CoilNumber),
                           MachineSerialNo = MachineSerialNo,
                           MinQty = 0, // table doens't have this value
                           MaxQty = coil.Capacity,
                           MachineSelection = coil.Selection,
                           ProductID = coil.ProductID,
                           Qty = 0, // can't go here because in GARVIDEX it also allows native merchant to override it causing conflicts
                           UserID = coil.UserID
                       };
        }

        public override UploadingResponse UploadCardSettleTransaction(CardSettleTransData pCardSettleTransaction)
        {
            // The split mirrors card transactions: above level 5, the settlement ID is sent as a
            // string, and below that it must parse as an int or FormatException is thrown.
            var response = (VmsCompatLevel > 5)
                ? _uploaderSvc.UploadCardSettleTransaction2(ConvertToMachineCardSettleTransData2(pCardSettleTransaction))
                : _uploaderSvc.UploadCardSettleTransaction(ConvertToMachineCardSettleTransData(pCardSettleTransaction));
            return ConvertToUploadingResponse(response);
        }

        public override UploadingResponse UploadEvent(Event pEvent)
        {
            // The event service returns only a bool and no message, so the result is either
            // Succeeded or Failed and never DuplicateRecordFound.
            bool success = _uploaderSvc.UploadEvent(ConvertToMachineEventData(pEvent));
            return success ? new UploadingResponse { Status = UploadingResponseStatus.Succeeded } : new UploadingResponse { Status = UploadingResponseStatus.Failed };
        }

        public override UploadingResponse UploadCoilQty(CoilQTY pCoilQty)
        {
            // Levels above 2 use the V2 stock update, which also carries FinalQuantity and
            // ReasonCode. Both converters parse CoilNumber with int.Parse, so a non-numeric coil
            // number throws before any call is made.
            return ConvertToUploadingResponse((VmsCompatLevel > 2)
                                                  ? _uploaderSvc.UploadStockUpdateV2(
                                    ConvertToMachineStockUpdateData(pCoilQty))
                                                  : _uploaderSvc.UploadStockUpdate(
                                     ConvertToMachineStockUpdateDataOldApi(pCoilQty)));
        }

        public override void UploadComplete(TransactionType pTransactionType, int pNoOfRequests, int pNoOfCompletes)
        {
            // For example, 3 completions out of 5 requests produces "    [3] out of [5] <type
            // name> record(s) uploaded". Enum.GetName returns null for an undefined value, which
            // concatenates as an empty name.
            string uploadEventStr = "    [" + pNoOfCompletes + "] out of [" + pNoOfRequests + "] " + System.Enum.GetName(typeof (TransactionType), pTransactionType) + " record(s) uploaded";
            // The current local time is prefixed directly, with the message supplying its own
            // leading spaces as the separator.
            Console.WriteLine(DateTime.Now + uploadEventStr);
        }

        public override void ProcessComplete(int pNoOfRecordsUploaded)
        {            
            // The total line is framed between two dashed rules on the console.
            Console.WriteLine("-------------------------------------------------------");
            Console.WriteLine(DateTime.Now + "    Total [" + pNoOfRecordsUploaded + "] record(s) uploaded");
            Console.WriteLine("-------------------------------------------------------");
        }

        /// <summary>
        /// int.Parse throws FormatException when AuthTransactionID is not an integer string, and
        /// ArgumentNullException when it is null.
        /// </summary>
        private MachineCardTransactionData ConvertToMachineCardTransaction(CardTransaction pCardTransaction)
        {
            return new MachineCardTransactionData
                       {
                           AuthTransactionID = int.Parse(pCardTransaction.AuthTransactionID),
                           AuthTransAmount = pCardTransaction.AuthTransAmount,
                           CardNumber = pCardTransaction.CardNumber,
                           IsApproved = pCardTransaction.IsApproved,
                           MachineCardTransID = pCardTransaction.CardTransID,
                           MachineSerialNo = MachineSerialNo,
                           TenderTypeID = pCardTransaction.TenderTypeID,
                           TransTime = pCardTransaction.TransTime
                       };
        }

        /// <summary>
        /// Carries the same fields as the older shape; only the type of AuthTransactionID differs.
        /// </summary>
        private MachineCardTransactionData2 ConvertToMachineCardTransaction2(CardTransaction pCardTransaction)
        {
            return new MachineCardTransactionData2
            {
                // IUDIPC-87735 : allow UUID tran ids to be passed thu else auth fails in VMS. The override caused us to generate and pass an int so it failed.
                AuthTransactionID = pCardTransaction.AuthTransactionID,
                AuthTransAmount = pCardTransaction.AuthTransAmount,
                CardNumber = pCardTransaction.CardNumber,
                IsApproved = pCardTransaction.IsApproved,
                MachineCardTransID = pCardTransaction.CardTransID,
                MachineSerialNo = MachineSerialNo,
                TenderTypeID = pCardTransaction.TenderTypeID,
                TransTime = pCardTransaction.TransTime
            };
        }

        /// <summary>
        /// This is the version 1 shape: only the shared fields are filled, and no ship order is
        /// attached.
        /// </summary>
        private MachineSalesTransactionData ConvertToMachineSalesTransaction(
            SalesTransaction pSalesTransaction,
            IEnumerable<FileEntity> pTransFiles)
        {
            var mstd = new MachineSalesTransactionData();
            InitializeMachineSalesTransaction(mstd, pSalesTransaction, pTransFiles);
            return mstd;
        }

        /// <summary>
        /// Fills the fields shared by every sales shape. The version 2, 3 and 4 objects are passed
        /// in here too, so each of them is a MachineSalesTransactionData.
        /// </summary>
        private void InitializeMachineSalesTransaction(MachineSalesTransactionData mstd, SalesTransaction pSalesTransaction,
                                                       IEnumerable<FileEntity> pTransFiles)
        {
            mstd.CashDispensed = pSalesTransaction.CashDispensed;
            mstd.CashReceived = pSalesTransaction.CashReceived;
            mstd.CouponID = pSalesTransaction.CouponID;
            mstd.DiscountAmount = pSalesTransaction.DiscountAmount;
            mstd.MachineCardTransID = pSalesTransaction.CardTransID;
            mstd.MachineSerialNo = MachineSerialNo;
            mstd.TenderTypeID = pSalesTransaction.TenderTypeID;
            mstd.TransAmount = pSalesTransaction.TransAmount;
            // The detail lines are copied one for one, in their stored order.
            mstd.TransDetail = ConvertToMachineSalesTransactionDetailData(pSalesTransaction.SalesTransactionDetails.ToList()).ToArray();
            mstd.TransNumber = pSalesTransaction.TransID;
            mstd.TransTime = pSalesTransaction.TransTime;            
            // LINQ Select throws ArgumentNullException on a null source, so pTransFiles must not
            // be null; an empty sequence gives an empty array.
            mstd.TransFiles = ConvertToMachineSalesTransactionFileData(pTransFiles).ToArray();

            // new stuff
            if (mstd is MachineSalesTransactionData3)
            {
                var mstd3 = mstd as MachineSalesTransactionData3;
                // Shopper is dereferenced without a check, so a transaction that reaches this line
                // with no Shopper throws NullReferenceException.
                mstd3.ShopperName = pSalesTransaction.Shopper.ShopperName;
            }
            if (mstd is MachineSalesTransactionData4)
            {
                var mstd4 = mstd as MachineSalesTransactionData4;
                mstd4.Surcharges = pSalesTransaction.Surcharges;
            }
        }

        /// <summary>
        /// Version 2 is the shared fields plus an optional ship order.
        /// </summary>
        private MachineSalesTransactionData2 ConvertToMachineSalesTransaction2(SalesTransaction pSalesTransaction, IEnumerable<FileEntity> pTransFiles, ShipOrder shipOrder)
        {
            var msd = new MachineSalesTransactionData2();
            InitializeMachineSalesTransaction(msd, pSalesTransaction, pTransFiles);
            if (shipOrder != null)
                msd.ShipOrder = InitializeMachineShipOrderData(shipOrder);
            return msd;

        }

        /// <summary>
        /// Copies the ship order field by field. ShippingAmount becomes ShipAmount, and the numeric
        /// ShipOrderID is sent as its decimal string.
        /// </summary>
        private MachineShipOrderData InitializeMachineShipOrderData(ShipOrder shipOrder)
        {
            return new MachineShipOrderData
                       {
                           Name = shipOrder.Name,
                           Address1 = shipOrder.Address1,
                           Address2 = shipOrder.Address2,
                           State = shipOrder.State,
                           Zip = shipOrder.Zip,
                           Email = shipOrder.Email,
                           IsCancelled = shipOrder.IsCancelled,
                           MachineShipOrderNo = shipOrder.ShipOrderID.ToString(), // IUDIPC-86059 hack
                           Phone = shipOrder.Phone,
                           ShipAmount = shipOrder.ShippingAmount,
                           City = shipOrder.City,
                           ShipMethod = shipOrder.ShipMethod,
                           ShipToken = shipOrder.ShipToken
                       };
        }

        /// <summary>
        /// The steps are the same as version 2; ShopperName is added by the type check in
        /// InitializeMachineSalesTransaction, not here.
        /// </summary>
        private MachineSalesTransactionData3 ConvertToMachineSalesTransaction3(SalesTransaction pSalesTransaction, IEnumerable<FileEntity> pTransFiles, ShipOrder shipOrder)
        {
            var msd = new MachineSalesTransactionData3();
            InitializeMachineSalesTransaction(msd, pSalesTransaction, pTransFiles);
            if (shipOrder != null)
                msd.ShipOrder = InitializeMachineShipOrderData(shipOrder);
            return msd;

        }

        /// <summary>
        /// The steps are the same as version 2; Surcharges is added by the version 4 check in
        /// InitializeMachineSalesTransaction.
        /// </summary>
        private MachineSalesTransactionData4 ConvertToMachineSalesTransaction4(SalesTransaction pSalesTransaction, IEnumerable<FileEntity> pTransFiles, ShipOrder shipOrder)
        {
            var msd = new MachineSalesTransactionData4();
            InitializeMachineSalesTransaction(msd, pSalesTransaction, pTransFiles);
            if (shipOrder != null)
                msd.ShipOrder = InitializeMachineShipOrderData(shipOrder);
            return msd;

        }

        /// <summary>
        /// Produces one service detail per local detail, keeping their order; ship order links are
        /// not carried per line.
        /// </summary>
        private static List<MachineSalesTransactionDetailData> ConvertToMachineSalesTransactionDetailData(IEnumerable<SalesTransactionDetail> pSalesTransactionDetails)
        {
            return pSalesTransactionDetails.Select(detail => new MachineSalesTransactionDetailData
                                                                 {
                                                                     IsDropShip = detail.IsDropShip,
                                                                     MachineColumn = detail.MachineColumn,
                                                                     Price = detail.Price,
                                                                     ProductID = detail.ProductID,
                                                                     ProductName = detail.ProductName,
                                                                     Qty = detail.Qty
                                                                 }).ToList();
        }

        /// <summary>
        /// Only the file name and raw bytes are copied, in input order.
        /// </summary>
        private static List<MachineSalesTransactionFileData> ConvertToMachineSalesTransactionFileData(IEnumerable<FileEntity> pTransFiles)
        {
            return pTransFiles.Select(file => new MachineSalesTransactionFileData
            {
                FileName = file.FileName,
                FileBytes = file.FileBytes
            }).ToList();
        }
        /// <summary>
        /// int.Parse throws FormatException unless SettleTransactionId is an integer string, so
        /// string IDs can only go through the version 2 shape.
        /// </summary>
        private MachineCardSettleTransData ConvertToMachineCardSettleTransData(CardSettleTransData pCardSettleTransData)
        {
            return new MachineCardSettleTransData
                       {
                           CardSettleTime = pCardSettleTransData.SettleTime,
                           IsApproved = pCardSettleTransData.IsApproved,
                           MachineCardSettleTransID = pCardSettleTransData.CardSettleTransId,
                           MachineCardTransID = pCardSettleTransData.CardTransId,
                           MachineSerialNo = MachineSerialNo,
                           SettleTransactionID = int.Parse(pCardSettleTransData.SettleTransactionId),
                           TransactionAmount = pCardSettleTransData.TransactionAmount
                       };
        }

        /// <summary>
        /// Carries the same fields as the older settlement shape; only the type of
        /// SettleTransactionID differs.
        /// </summary>
        private MachineCardSettleTransData2 ConvertToMachineCardSettleTransData2(CardSettleTransData pCardSettleTransData)
        {
            return new MachineCardSettleTransData2
            {
                CardSettleTime = pCardSettleTransData.SettleTime,
                IsApproved = pCardSettleTransData.IsApproved,
                MachineCardSettleTransID = pCardSettleTransData.CardSettleTransId,
                MachineCardTransID = pCardSettleTransData.CardTransId,
                MachineSerialNo = MachineSerialNo,
                // IUDIPC-87735 : allow UUID tran ids to be passed thu else auth fails in VMS. The override caused us to generate and pass an int so it failed.
                SettleTransactionID = pCardSettleTransData.SettleTransactionId,
                TransactionAmount = pCardSettleTransData.TransactionAmount
            };
        }

        /// <summary>
        /// The event's own fields are copied, and the serial number is taken from this machine
        /// rather than from the event.
        /// </summary>
        private MachineEventData ConvertToMachineEventData(Event pEvent)
        {
            return new MachineEventData
                       {
                           EventDate = pEvent.EventDate,
                           EventTypeID = pEvent.EventTypeID,
                           ExceptionMessage = pEvent.ExceptionMessage,
                           MachineSerialNo = MachineSerialNo,
                           UserID = pEvent.UserID
                       };
        }

        /// <summary>
        /// This is the old stock shape plus FinalQuantity and ReasonCode.
        /// </summary>
        private MachineStockUpdateData2 ConvertToMachineStockUpdateData(CoilQTY pCoilQty)
        {
            return new MachineStockUpdateData2
                       {
                           MachineCoilQtyID = pCoilQty.CoilQtyID, // this is what we will return
                           MachineColumn = int.Parse(pCoilQty.CoilNumber),
                           MachineSerialNo = MachineSerialNo,
                           ProductName = pCoilQty.ProductName,
                           Qty = pCoilQty.QTY,
                           UserID = pCoilQty.UserID,
                           FinalQuantity = pCoilQty.FinalQuantity,
                           ReasonCode = pCoilQty.ReasonCode
                       };
        }

        /// <summary>
        /// Used at levels 2 and below, where FinalQuantity and ReasonCode are not sent.
        /// </summary>
        private MachineStockUpdateData ConvertToMachineStockUpdateDataOldApi(CoilQTY pCoilQty)
        {
            return new MachineStockUpdateData
                       {
                           MachineCoilQtyID = pCoilQty.CoilQtyID, // this is what we will return
                           MachineColumn = int.Parse(pCoilQty.CoilNumber),
                           MachineSerialNo = MachineSerialNo,
                           ProductName = pCoilQty.ProductName,
                           Qty = pCoilQty.QTY,
                           UserID = pCoilQty.UserID
                       };
        }

        /// <summary>
        /// Success becomes Succeeded, DuplicateRecord becomes DuplicateRecordFound, and every other
        /// status becomes Failed. The message is passed through unchanged, and a null response
        /// throws NullReferenceException.
        /// </summary>
        private UploadingResponse ConvertToUploadingResponse(Response pResponse)
        {
            return new UploadingResponse
                       {
                           Status = (pResponse.Status == ResponseStatus.Success) ? UploadingResponseStatus.Succeeded : 
                                    (pResponse.Status == ResponseStatus.DuplicateRecord ? UploadingResponseStatus.DuplicateRecordFound : 
                                    UploadingResponseStatus.Failed),
                           Message = pResponse.Message
                       };
        }

        /// <summary>
        /// Runs only above level 4, correcting counters in the order sales, card, then settlement.
        /// If one step throws, the later steps are skipped, the error is logged, and the exception
        /// is rethrown with its stack trace intact.
        /// </summary>
        public override void AdjustTransactionNumbers()
        {
            if (VmsCompatLevel > 4)
            {
                try
                {
                    FixupNextSalesTranNumber();
                    FixupNextCardTranNumber();
                    FixupNextSettleTranNumber();
                }
                catch (Exception e)
                {
                    Log.Error("Tried but failed to fixup transaction id's", e);
                    throw;
                }
            }
        }
    }
}
