/*
 * Wires the child button's click to GameOptions.SaveOptions while enabled and unhooks it on
 * disable, so repeated enabling does not stack listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveOptionsButton : MonoBehaviour
{ 
    private Button m_button;

    private void OnEnable()
    {
        m_button = GetComponentInChildren<Button>();
        m_button.onClick.AddListener(GameOptions.SaveOptions);
    }

    private void OnDisable()
    {
        m_button.onClick.RemoveListener(GameOptions.SaveOptions);
    }
}
