/*
 * Requested state of a control, carried by the ControlProps event delegates.
 */
namespace DordeVio.Helper
{
    public enum ControlProperty { Enable, Disable, Visible, InVisible, None }
}
