/*
 * Exposes the card settlement, machine settings and event operations behind one object by
 * forwarding each call unchanged to a dedicated manager. The managers are held in static fields,
 * so every proxy instance shares the same three, and constructing another proxy replaces them for
 * all instances. Card settlement and event work go through ContextHelper's single shared data
 * context, so ReloadDb changes what those managers read and write afterwards.
 */
using System;
using GARVIDEX.GARVIRA.Data.Manager.IManagers;
using System.Collections.Generic;
using GARVIDEX.GARVIRA.Data.Manager.Managers;

namespace GARVIDEX.GARVIRA.Data.Manager
{
    public class CardManagerProxy : ICardSettleManager, IMachineSettingsManager, IEventManager
    {
        /// <summary>
        /// Static rather than per instance, so whichever constructor ran last decides which manager
        /// objects every proxy forwards to.
        /// </summary>
        private static CardSettleManager _cardSettleMgr;
        private static MachineSettingsManager _machineSettingsMgr;
        private static EventManager _eventManager;
        
        public CardManagerProxy()
        {
            _cardSettleMgr = new CardSettleManager();
            _machineSettingsMgr = new MachineSettingsManager();
            _eventManager = new EventManager();
        }

        /// <summary>
        /// Swaps the shared data context for a new one. Entities fetched before this call, such as
        /// requests from GetSettleRequests, stay attached to the old context, so changes made to
        /// them and passed to UpdateCardSettleRequest afterwards are not tracked by the new one.
        /// </summary>
        public void ReloadDb()
        {
            ContextHelper.ReInitializeDataModel();
        }

        public List<CardSettleRequest> GetSettleRequests()
        {
            return _cardSettleMgr.GetSettleRequests();
        }

        public void AddCardSettleTransaction(int cardSettleReqId, bool isApproved, string settleTransactionId)
        {
            _cardSettleMgr.AddCardSettleTransaction(cardSettleReqId, isApproved, settleTransactionId);
        }

        public void UpdateCardSettleRequest(CardSettleRequest req, DateTime lastTry, int retries)
        {
            _cardSettleMgr.UpdateCardSettleRequest(req, lastTry, retries);
        }

        public List<MachineSetting> GetMachineSettings()
        {
            return _machineSettingsMgr.GetMachineSettings();
        }

        public List<CustomMachineSetting> GetCustomMachineSettings()
        {
            return _machineSettingsMgr.GetCustomMachineSettings();
        }

        public void InsertMachineSettingKey(string pKey, string pValue)
        {
            _machineSettingsMgr.InsertMachineSettingKey(pKey, pValue);
        }

        public void InsertCustomMachineSettingKey(string pKey, string pValue)
        {
            _machineSettingsMgr.InsertCustomMachineSettingKey(pKey, pValue);
        }

        public void SetMachineSetting(string pKey, string pValue)
        {
            _machineSettingsMgr.SetMachineSetting(pKey, pValue);
        }

        public void SetCustomMachineSetting(string pKey, string pValue)
        {
            _machineSettingsMgr.SetCustomMachineSetting(pKey, pValue);
        }

        public void AddEvent(DataModelDataContext.VMSEventType vmsEventType, string exceptionMessage)
        {
            _eventManager.AddEvent(vmsEventType, exceptionMessage);
        }
    }
}
