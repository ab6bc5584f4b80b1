/*
 * Shows a count badge and a highlight on the shop button from what ShopSystem reports, and keeps
 * the badge bouncing while it is visible. updateStatus refreshes the display, and OnEnable and
 * OnDisable restart or stop the endless animation coroutine.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class BadgeManager : MonoBehaviour
{
    public tk2dTextMesh m_badgeText;
    public GameObject m_shineObj;
    public GameObject m_badgeObj;

	public GlobalDefination.ShopSelectionPage m_selection = GlobalDefination.ShopSelectionPage.NONE;


    public void updateStatus()
    {
		int _newCount = 0;
		// The out argument writes straight into m_selection, so each refresh also updates the shop
		// page held in this field.
		bool _isPriority = MonoSingleton<ShopSystem>.Instance.updateShopButton(out _newCount, out m_selection);
		
        if (_newCount > 0 )
        {
			
            Util.Settk2dTextMesh(m_badgeText, _newCount.ToString());

            // The animation restarts only when the badge goes from hidden to shown; refreshing a
            // visible badge only changes its number.
            if (!m_badgeObj.activeSelf)
            {
                m_badgeObj.SetActive(true);

                if (m_badgeObj.activeInHierarchy)
                {
                    StopAllCoroutines();
                    StartCoroutine(PlayBadgeAnimation());
                }
            }
        }
        else
        {
            m_badgeObj.SetActive(false);
        }

		if(_isPriority) 
		{
			m_shineObj.SetActive(true);
		}
		else
		{
			m_shineObj.SetActive(false);
		}
    }

    #region Life cycle

    private void OnEnable()
    {
        if (m_badgeObj.activeInHierarchy)
        {
            StopAllCoroutines();
            StartCoroutine(PlayBadgeAnimation());
        }
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    #endregion

    #region Private methods

    private IEnumerator PlayBadgeAnimation() 
    {
        while (true) 
		{
			// A relative From tween: the badge starts 0.3 units higher and bounces back over one
			// second, and the two-second wait makes it repeat every two seconds.
			HOTween.From(m_badgeObj.transform,
		             	1.0f,
		             	new TweenParms().Prop("localPosition", new Vector3(0.0f, 0.3f, 0.0f), true)
		             	.Ease(EaseType.EaseOutBounce));
			
			yield return new WaitForSeconds(2);
        }
    }

    #endregion
}
