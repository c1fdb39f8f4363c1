/*
 * SDK panel ids from 200000, apart from EngineUI's 100000 range.
 */
namespace Ixberex
{
    public enum SDKUI
    {
        AdDisplayer = 200000,
        OfficialVersionAdPanel,
    }
}
