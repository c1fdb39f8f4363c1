/*
 * Engine panel ids counting up from 100000, so MsgBoxPanel is 100001.
 */
namespace Ixberex
{
    public enum EngineUI
    {
        FloatMessagePanel = 100000,
        MsgBoxPanel,
        HighlightMaskPanel,
        GuideHandPanel,
        MaskPanel,
        ColorFadeTransition,
        RatePanel,
    }
}
