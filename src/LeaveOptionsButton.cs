/*
 * Makes leaving options discard unsaved changes: a click calls the save manager's
 * ResetOptionsToSaved.
 */
using UnityEngine;
using UnityEngine.UI;
using SoldeNix;

public class LeaveOptionsButton : MonoBehaviour
{
    #region Private Variables

    private Button m_button;

    #endregion

    #region Unity Functions

    private void OnEnable()
    {
        m_button = GetComponent<Button>();
        m_button.onClick.AddListener(ManagerLocator.Save.ResetOptionsToSaved);
    }

    private void OnDisable()
    {
        m_button.onClick.RemoveListener(ManagerLocator.Save.ResetOptionsToSaved);
    }

    private void Update()
    {
        // Pressing the cancel button clicks this button. The current input module must be a
        // StandaloneInputModule, because the cast gives null otherwise.
        if (Input.GetButtonDown((UnityEngine.EventSystems.EventSystem.current.currentInputModule as UnityEngine.EventSystems.StandaloneInputModule).cancelButton))
        {
            m_button.onClick.Invoke();
        }
    }

    #endregion
}
