/*
 * While enabled, clicks on this object's Button report an email-tab click to analytics; disabling
 * removes the listener so it is not added twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class SendTabAnalyticParameter : MonoBehaviour
{
    Button m_button;

    private void OnEnable()
    {
        m_button = GetComponent<Button>();

        m_button.onClick.AddListener(SendTabParameter);
    }

    private void OnDisable()
    {
        m_button.onClick.RemoveListener(SendTabParameter);
    }

    private void SendTabParameter()
    {
        SoldeNix.ManagerLocator.Analytics.EmailTabClicked();
    }
}
