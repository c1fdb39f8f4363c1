/*
 * Shows a text by opening FloatMessagePanel through UIMgr with the message as its argument.
 */
namespace Ixberex
{
    public class FloatMessage : TSingleton<FloatMessage>
    {
        public void ShowMsg(string msg)
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(EngineUI.FloatMessagePanel, msg);
        }
    }
}
