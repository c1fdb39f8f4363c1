/*
 * SDK event keys for EventSystem, numbered from 3000.
 */
namespace Ixberex
{
    public enum SDKEventID
    {
        OnMixViewViewClicked = 3000,
    }
}
