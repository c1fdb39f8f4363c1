/*
 * Displays a guide message and an animated hand that moves from one UI node to another. Each
 * opening hides both parts and kills the hand's tween, then shows only what the positional args
 * supply. Closing kills the looping tween again, and the panel closes for good once its hide
 * animation completes. GuideWordItem only exposes an OK button.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GuideWordItem : MonoBehaviour
    {
        public Button buttonOk;
        public void OnShow()
        {
        }
    }

    public class GuideWordsPanel : AbstractAnimPanel
    {
        [SerializeField] private Text m_TxtGuide;
        [SerializeField] private Image m_ImgGuideHand;

        protected override void OnUIInit()
        {
            base.OnUIInit();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            // Reset first so a shorter args list does not leave the text or hand from the previous
            // guide on screen.
            m_TxtGuide.gameObject.SetActive(false);
            m_ImgGuideHand.gameObject.SetActive(false);
            m_ImgGuideHand.transform.DOKill();
                
            // args[0] is not read here; args[1] is a language key for the message.
            if (args.Length > 1)
            {
                m_TxtGuide.gameObject.SetActive(true);
                m_TxtGuide.text = TDLanguageTable.Get(args[1].ToString());
            }
                
            if (args.Length > 2)
            {
                // args[2] is a node finder whose RectTransform sets the text's world position.
                var textNode = (args[2] as IUINodeFinder).FindNode() as RectTransform;
                m_TxtGuide.transform.position = textNode.position;
            }

            if (args.Length > 3)
            {
                // args[3] is an offset string split on '|', added to the local position after the
                // node placement, so it shifts the text relative to that node.
                m_TxtGuide.transform.localPosition += Helper.String2Vector3(args[3].ToString(), '|');
            }
                
            // args[4] and args[5] give the hand's start and end nodes; the hand moves from start
            // to end in one second at linear speed, and -1 makes it loop without end.
            if (args.Length > 4)
            {
                m_ImgGuideHand.gameObject.SetActive(true);
                var startNode = (args[4] as IUINodeFinder).FindNode() as RectTransform;
                var endNode = (args[5] as IUINodeFinder).FindNode() as RectTransform;

                m_ImgGuideHand.transform.position = startNode.position;
                m_ImgGuideHand.transform.DOMove(endNode.position, 1f).SetEase(Ease.Linear).SetLoops(-1);
            }
        }
        
        protected override void OnClose()
        {
            base.OnClose();

            // Without this, the endless loop would keep running on the hidden hand.
            m_ImgGuideHand.transform.DOKill();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }
    }    
}
