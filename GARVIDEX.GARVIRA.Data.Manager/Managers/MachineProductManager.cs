/*
 * Binds a product to a machine coil, identified by the pair of machine ID and coil number. A new
 * pair is inserted as an entity through the shared context. An existing pair is written through
 * the context's InsertOrUpdateCoil call, followed by a context reset. Any exception is logged and
 * turned into a false result.
 */
using System;
using System.Linq;
using GARVIDEX.GARVIRA.Data.Manager.IManagers;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.Data.Manager.Managers
{
    internal class MachineProductManager : IMachineProductManager
    {
        public bool UpdateMachineProduct(Coil coilData)
        {
            Log.Enter("                UpdateMachineProduct()");

            try
            {
                Log.Info("                    Look up coil");

                // CoilID plays no part in matching. Two coils with the same machine and number
                // make SingleOrDefault throw, which gives false.
                var data =
                  ContextHelper.DataContext.Coils.SingleOrDefault(
                      p => p.CoilNumber == coilData.CoilNumber && p.MachineID == coilData.MachineID);

                string logMsg;
                if (data == null)
                {
                    Log.Info("                    Binding Coil");
                    Log.InfoFormat("                    Binding Coil ID {0} #{1} Cap {2} MID {3} PID {4} Selection {5} UserID {6}"
                        , coilData.CoilID, coilData.CoilNumber, coilData.Capacity, coilData.MachineID, coilData.ProductID, coilData.Selection, coilData.UserID);
                    
                    ContextHelper.DataContext.Coils.InsertOnSubmit(coilData);
                    logMsg = "                 Record inserted into Coil Table";

                    Log.Info("                 Attempt insert into Coil Table");
                    ContextHelper.SubmitChanges();
                }
                else
                {
                    Log.Info("                    Updating Coil binding");
                    Log.InfoFormat("                    Updating Coil binding ID {0} #{1} Cap {2} MID {3} PID {4} Selection {5} UserID {6}"
                        , coilData.CoilID, coilData.CoilNumber, coilData.Capacity, coilData.MachineID, coilData.ProductID, coilData.Selection, coilData.UserID);
                    
                    logMsg = "                 [1] record updated in Coil Table";


                    Log.Info("                 Attempt update into Coil Table");
                    // Only these six values reach the call. coilData.CoilID is logged but not
                    // passed, and the tracked entity in data is left unchanged.
                    ContextHelper.DataContext.InsertOrUpdateCoil(
                        coilData.MachineID,
                        coilData.CoilNumber,
                        coilData.ProductID,
                        coilData.Capacity,
                        coilData.Selection,
                        coilData.UserID);

                    // InsertOrUpdateCoil is not part of a submit, so the cached Coil in data would
                    // not reflect its write. The reset drops it so that later reads query the
                    // database again.
                    ContextHelper.ReInitializeDataModel();
                }

                Log.Info(logMsg);

                return true;
            }
            catch (Exception ex)
            {
                Log.Error("                    Caught Exception.");
                Log.Error("                    Message [" + ex.Message + "]", ex);
                Log.Error("                    InnerException [" + ex.InnerException + "]");

                return false;
            }
            finally
            {
                Log.Exit("                UpdateMachineProduct()");
            }
        }


        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(typeof(MachineProductManager));
    }
}
