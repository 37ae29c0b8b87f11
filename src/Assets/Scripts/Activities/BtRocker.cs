/*
 * Lever button for the lottery panel: the parent object is the ball, and nomalEffect, when set,
 * acts as the pole, whose y-scale flips while the ball is below y -125. Releasing the press
 * springs the ball back to its start position and, if the ball was below that point while the
 * lottery panel is the current window, sends ClickRun to that panel.
 */
using UnityEngine;

public class BtRocker : EffectButton
{
    private Transform ballTrans;
    private Transform poleTrans;
    private Vector3 m_oldPosition;
    private Vector3 m_midPosition = new Vector3(0, -125, 0);
    private Vector3 m_poleSize;

	// Use this for initialization
	void Start ()
    {
        ballTrans = transform.parent;
        m_oldPosition = ballTrans.localPosition;
        poleTrans = nomalEffect != null ? (nomalEffect.transform) : null;
        if(poleTrans != null)
            m_poleSize = poleTrans.localScale;
        
	}
	
	// Update is called once per frame
	void Update () {

        if (poleTrans == null)
            return;
        if (ballTrans.localPosition.y < m_midPosition.y)
        {
            poleTrans.localScale = new Vector3(m_poleSize.x, -m_poleSize.y, m_poleSize.z);
        }
        else
        {
            poleTrans.localScale = m_poleSize;
        }
	}

    protected override void OnPress(bool pressed)
    {
        if (enabled && m_bEnabled && ballTrans != null)
        {
            if (!pressed)
            {
                SpringPanel.Begin(ballTrans.gameObject, m_oldPosition, 13f);
                if (ballTrans.localPosition.y < m_midPosition.y && MasterWnd.Wnd is LotteryActivitiesPanel)
                {
                    (MasterWnd.Wnd as LotteryActivitiesPanel).gameObject.SendMessage("ClickRun", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
   
    
}
