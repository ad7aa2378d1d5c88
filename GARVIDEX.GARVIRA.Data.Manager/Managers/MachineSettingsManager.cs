using System;
using System.Collections.Generic;
using System.Linq;
using GARVIDEX.GARVIRA.Data.Manager.IManagers;
using DbLinq.Data.Linq;

namespace GARVIDEX.GARVIRA.Data.Manager.Managers
{
    /// <summary>
    /// Reads and writes go through the shared ContextHelper.DataContext, so nothing here is held
    /// per instance.
    /// </summary>
    class MachineSettingsManager : IMachineSettingsManager
    {
        /// <summary>
        /// Returns a <see cref="List{MachineSetting}"/> containing all the machine settings.
        /// </summary>
        /// <returns><see cref="List{MachineSetting}"/></returns>
        public List<MachineSetting> GetMachineSettings()
        {
            // ToList runs the query now, so the caller gets a snapshot and does not hold a live
            // query on the context.
            return (ContextHelper.DataContext.MachineSettings.ToList());
        }

        /// <summary>
        /// Returns a <see cref="List{CustomMachineSetting}"/> containing all the custom machine settings.
        /// </summary>
        /// <returns><see cref="List{CustomMachineSetting}"/></returns>
        public List<CustomMachineSetting> GetCustomMachineSettings()
        {
            return (ContextHelper.DataContext.CustomMachineSettings.ToList());
        }

        /// <summary>
        /// Inserts a new record into the MachineSetting table.
        /// </summary>
        /// <param name="pKey"></param>
        /// <param name="pValue"></param>
        public void InsertMachineSettingKey(String pKey, String pValue)
        {
            ContextHelper.DataContext.MachineSettings.InsertOnSubmit(new MachineSetting
            {
                Key = pKey,
                Value = pValue
            });

            // Nothing is written until SubmitChanges; a duplicate key fails here, not at
            // InsertOnSubmit.
            ContextHelper.SubmitChanges();
        }

        /// <summary>
        /// Inserts a new record into the CustomMachineSetting table.
        /// </summary>
        /// <param name="pKey"></param>
        /// <param name="pValue"></param>
        public void InsertCustomMachineSettingKey(String pKey, String pValue)
        {
            ContextHelper.DataContext.CustomMachineSettings.InsertOnSubmit(new CustomMachineSetting
            {
                Key = pKey,
                Value = pValue
            });

            ContextHelper.SubmitChanges();
        }

        /// <summary>
        /// Sets the Value of an existing setting
        /// </summary>
        /// <param name="pKey"></param>
        /// <param name="pValue"></param> 
        public void SetMachineSetting(String pKey, String pValue)
        {
            // Single throws when no setting has this key or more than one does, so the key must
            // already exist; use InsertMachineSettingKey for new keys.
            ContextHelper.DataContext.MachineSettings.Single(s => s.Key == pKey).Value = pValue;
            ContextHelper.SubmitChanges();
        }

        /// <summary>
        /// Sets the Value of an existing custom setting
        /// </summary>
        /// <param name="pKey"></param>
        /// <param name="pValue"></param> 
        public void SetCustomMachineSetting(String pKey, String pValue)
        {
            // Single throws when no custom setting has this key or more than one does, so it must
            // already exist.
            ContextHelper.DataContext.CustomMachineSettings.Single(s => s.Key == pKey).Value = pValue;
            ContextHelper.SubmitChanges();
        }
    }
}
