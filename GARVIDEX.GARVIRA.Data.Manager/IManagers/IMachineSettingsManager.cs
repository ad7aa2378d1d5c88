/*
 * Declares reading standard and custom machine settings, inserting a key and value into either
 * set, and setting a key's value in either set; only the two reads return data.
 */
using System.Collections.Generic;

namespace GARVIDEX.GARVIRA.Data.Manager.IManagers
{
    internal interface IMachineSettingsManager
    {
        List<MachineSetting> GetMachineSettings();
        List<CustomMachineSetting> GetCustomMachineSettings();
        void InsertMachineSettingKey(string pKey, string pValue);
        void InsertCustomMachineSettingKey(string pKey, string pValue);
        void SetMachineSetting(string pKey, string pValue);
        void SetCustomMachineSetting(string pKey, string pValue);
    }
}
