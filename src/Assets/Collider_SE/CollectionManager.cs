/*
 * Runs the tab bar of the collection screen, where each button in m_btns opens the content,
 * navigation, ButtonMap and scroll content at the same index in the parallel arrays. A user click
 * goes through HandleOnClickUIItem, which tweens the old tab out and the new one in and plays a
 * click sound. SimulateClick makes the same state changes at once, without tweens or sound, and
 * Start uses it to open the first tab. Both keep m_prevClick as the open tab and pass the last
 * sub-selection of one ButtonMap on to the next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
public class CollectionManager : MonoSingleton<CollectionManager>
{
    public float m_navigationYPos;
    public List<tk2dUIItem> m_btns;
    public tk2dToggleButton[] m_btnToggles;
	public tk2dToggleUI[] m_btnToggleUIs;
    public GameObject[] m_contents;
    public GameObject[] m_navigations;
    public ButtonMap[] m_buttonMaps;
    /// <summary>
    /// Index in m_btns of the open tab; it is -1 before the first selection.
    /// </summary>
    int m_prevClick;
    /// <summary>
    /// Last index selected in a tab's ButtonMap, carried to the next tab on a switch; -1 means none
    /// yet.
    /// </summary>
    int m_prevContentClick;

    public CollectionScrollContent[] m_collectionScrollContents;

    public tk2dUIItem m_btnMission;
    public tk2dUIItem m_btnCollection;
    public tk2dUIItem m_btnStatistics;
    public tk2dToggleButton m_btnMissionToggleLamp;
    public tk2dToggleButton m_btnCollectionToggleLamp;
    public tk2dToggleButton m_btnStatisticsToggleLamp;
    public ButtonMap m_MapMission;
    public ButtonMap m_MapCollection;
    public GameObject m_missionContent;
    public GameObject m_collectionContent;
    public GameObject m_missionNavigation;
    public GameObject m_collectionNavigation;
    public GameObject m_statisticsContent;
    tk2dUIItem m_prevBtnClicked;

    void Start()
    {
        // Every button routes clicks to HandleOnClickUIItem. The loop then resets scroll
        // positions, so m_collectionScrollContents must hold at least m_btns.Count entries; null
        // entries are skipped.
        m_btns.ForEach(x => x.OnClickUIItem += HandleOnClickUIItem);
        for(int i = 0 ; i < m_btns.Count ; i++)
        {
            if(m_collectionScrollContents[i] != null)
            {
                m_collectionScrollContents[i].ResetScrollPosition();
            }
        }
        // With both values at -1, the first SimulateClick skips the leave step and finds no
        // sub-selection to carry over.
        m_prevClick = -1;
        m_prevContentClick = -1;
        SimulateClick(m_btns[0]);
    }

    void HandleOnClickUIItem(tk2dUIItem obj)
    {
        int index = m_btns.IndexOf(obj);
        if(m_prevClick == index)
            return;

        float tweenDuration = .3f;
        float delayTime = .3f;
        float marginTop = 40;
        // A running tween is finished first because the leave tweens are relative: the old
        // navigation moves by (0, 5, 2) and the old content by (0, -40, 6) from wherever the
        // previous tween would have ended.
        if(m_prevClick != -1) // not the first time
        {
            if(m_navigations[m_prevClick] != null)
            {
                if (HOTween.IsTweening(m_navigations[m_prevClick].transform))
                {
                    HOTween.Complete(m_navigations[m_prevClick].transform);
                }
                HOTween.To(m_navigations[m_prevClick].transform,
                           tweenDuration,
                           new TweenParms().Prop("localPosition", new Vector3(0, 5, 2), true));
            }

            if (HOTween.IsTweening(m_contents[m_prevClick].transform))
            {
                HOTween.Complete(m_contents[m_prevClick].transform);
            }

            HOTween.To(m_contents[m_prevClick].transform,
                       tweenDuration,
                       new TweenParms().Prop("localPosition", new Vector3(0, -marginTop, 6), true));

            m_btnToggles[m_prevClick].ChangeButtonStateTo(tk2dToggleButton.ButtonState.OFF);
            m_btnToggleUIs[m_prevClick].ChangeButtonStateTo(tk2dToggleButton.ButtonState.OFF);

            // Only a tab with a ButtonMap updates the remembered sub-selection; otherwise the
            // earlier value is kept for the next tab.
            if(m_buttonMaps[m_prevClick] != null)
                m_prevContentClick = m_buttonMaps[m_prevClick].PrevClick;

            if(m_collectionScrollContents[m_prevClick] != null)
            {
                m_collectionScrollContents[m_prevClick].ResetScrollPosition();
            }
        }
        
        // carry on to the next view if the CollectionContent
        if(m_prevContentClick != -1 && m_buttonMaps[index] != null)
        {
            m_buttonMaps[index].SimulateClickOnIndex(m_prevContentClick);
        }

        m_btnToggles[index].ChangeButtonStateTo(tk2dToggleButton.ButtonState.ON);
        m_btnToggleUIs[index].ChangeButtonStateTo(tk2dToggleButton.ButtonState.ON);

        // The new content snaps to y = -40 and, after a 0.3 s delay, tweens to the absolute
        // position (0, m_navigationYPos, 6), so it rises in after the old tab has left. Its
        // navigation starts at y = 5 and moves at once.
        m_contents[index].transform.SetLocalY(-marginTop);
        HOTween.To(m_contents[index].transform,
                   tweenDuration,
                   new TweenParms().Prop("localPosition",new Vector3(0,m_navigationYPos,6),false).Delay(delayTime));
        if(m_navigations[index] != null)
        {
            m_navigations[index].transform.SetLocalY(5);
            HOTween.To(m_navigations[index].transform,
                       tweenDuration,
                       new TweenParms().Prop("localPosition",new Vector3(0,m_navigationYPos,2),false));
        }

        m_prevClick = index;
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
    }

    void SimulateClick(tk2dUIItem obj)
    {
        // Makes the same state changes as HandleOnClickUIItem, but sets positions directly: the
        // old tab goes to its leave positions (navigation y = 5, content y = -40) and the new one
        // to m_navigationYPos.
        int index = m_btns.IndexOf(obj);
        if(m_prevClick == index)
            return;
        float marginTop = 40;
        if(m_prevClick != -1) // not the first time
        {
            if(m_navigations[m_prevClick] != null)
                m_navigations[m_prevClick].transform.SetLocalY(5);

            m_contents[m_prevClick].transform.SetLocalY(-marginTop);

            m_btnToggles[m_prevClick].ChangeButtonStateTo(tk2dToggleButton.ButtonState.OFF);
            m_btnToggleUIs[m_prevClick].ChangeButtonStateTo(tk2dToggleButton.ButtonState.OFF);

            if(m_buttonMaps[m_prevClick] != null)
                m_prevContentClick = m_buttonMaps[m_prevClick].PrevClick;

            if(m_collectionScrollContents[m_prevClick] != null)
            {
                m_collectionScrollContents[m_prevClick].ResetScrollPosition();
            }
        }
        
        // carry on to the next view if the CollectionContent
        if(m_prevContentClick != -1 && m_buttonMaps[index] != null)
        {
            m_buttonMaps[index].SimulateClickOnIndex(m_prevContentClick);
        }

        m_btnToggles[index].ChangeButtonStateTo(tk2dToggleButton.ButtonState.ON);
        m_btnToggleUIs[index].ChangeButtonStateTo(tk2dToggleButton.ButtonState.ON);

        m_contents[index].transform.SetLocalY(m_navigationYPos);
        if(m_navigations[index] != null)
            m_navigations[index].transform.SetLocalY(m_navigationYPos);

        m_prevClick = index;
    }

	public void Home()
	{
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
        // MenuState is set before LoadScene, so it already reads MAP when the main menu scene
        // loads.
        GameSystem.Instance.MenuState = MainMenuState.MAP;
        GameSystem.Instance.LoadScene(GlobalDefination.GameScene.MAIN_MENU,true);
	}
}
