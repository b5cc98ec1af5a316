/*
 * Declares three parameterless delegate types for rib view events.
 */
namespace DordeVio.Mixed
{
    using DordeVio.Framework;
    using DordeVio.Model;

    public delegate void OnIntializeRibView();
    public delegate void OnActivateRibView();
    public delegate void OnLoadRibElement();
}
