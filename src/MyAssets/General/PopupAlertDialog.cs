/*
 * Two-button alert popup: the setters write the title, body and button labels to text meshes, and
 * each button reports its index (0 or 1) to m_OnButtonClicked before the popup is destroyed.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

public class PopupAlertDialog : PopupBase
{
    public tk2dUIItem m_btn1;
    public tk2dUIItem m_btn2;
    public tk2dTextMesh m_btn1Text;
    public tk2dTextMesh m_btn2Text;
    public tk2dTextMesh m_title;
    public tk2dTextMesh m_body;
    public Action<int> m_OnButtonClicked;

    void OnButton1Clicked()
    {
        if (m_OnButtonClicked != null)
        {
            m_OnButtonClicked(0);
        }

        // The callback runs first and is skipped if unset; the popup is destroyed either way.
        DestroyThePop();
    }

    void OnButton2Clicked()
    {
        if (m_OnButtonClicked != null)
        {
            m_OnButtonClicked(1);
        }

        DestroyThePop();
    }

    public void SetTitle(string title)
    {
        m_title.text = title.ToString();
        // maxChars is set to the string length so the mesh holds the whole text when Commit
        // rebuilds it.
        m_title.maxChars = title.Length;
        m_title.Commit();
    }

    public void SetBody(string body)
    {
        m_body.text = body.ToString();
        m_body.maxChars = body.Length;
        m_body.Commit();
    }

    public void SetButtonText(int btnIndex, string btnText)
    {
        switch (btnIndex)
        {
            // Any index other than 1, including out-of-range values, labels the first button.
            case 0:
            default:
                m_btn1Text.text = btnText.ToString();
                m_btn1Text.maxChars = btnText.Length;
                m_btn1Text.Commit();
                break;
            case 1:
                m_btn2Text.text = btnText.ToString();
                m_btn2Text.maxChars = btnText.Length;
                m_btn2Text.Commit();
                break;
        }
    }
}
