/*
 * Base for panels whose visibility goes through SetVisible, which records the state, toggles the
 * object and then fires OnShow or OnClose.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UI_Panel : MonoBehaviour
{
    protected bool m_isVisible;

    public NoArgumentDelegate OnShow { get; set; }

    public NoArgumentDelegate OnClose { get; set; }

    protected UIManager.Panel m_panelType { get; set; }

    public bool IsVisible()
    {
        return m_isVisible;
    }

    public virtual void SetVisible(bool isVisible)
    {
        m_isVisible = isVisible;
        // The object is activated before OnShow runs, so its OnEnable work is already done when
        // the delegate is called; on hide, OnClose runs after deactivation.
        if (m_isVisible)
        {
            gameObject.SetActive(true);
            CallShowDelegate();
        }
        else
        {
            gameObject.SetActive(false);
            CallCloseDelegate();
        }
    }

    #region Delegate
    // Call Delegates
    protected void CallShowDelegate()
    {
        if (OnShow != null)
        {
            OnShow();
        }
    }

    protected void CallCloseDelegate()
    {
        if (OnClose != null)
        {
            OnClose();
        }
    }
    #endregion

}
