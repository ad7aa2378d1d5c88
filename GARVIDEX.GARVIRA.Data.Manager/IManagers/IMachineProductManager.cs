/*
 * Declares updating one machine product from coil data, returning a success flag.
 */
namespace GARVIDEX.GARVIRA.Data.Manager.IManagers
{
    internal interface IMachineProductManager
    {
        bool UpdateMachineProduct(Coil coilData);
    }
}
