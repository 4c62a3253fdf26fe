/*
 * One row in an email list. Assigning EmailThreadAsset fills the sender, short date and subject
 * from the thread's first email, shows the important flag when the thread has an accept response,
 * and routes clicks to the desktop view's full-email display. After the frame ends it measures the
 * subject and, if the text overflows, cuts it to the visible characters minus three and adds an
 * ellipsis. OnClick raises OnEmailClicked with the thread; the button listener lives between
 * OnEnable and OnDisable.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[ExecuteInEditMode]
public class EmailPreview : MonoBehaviour
{
    public EmailThreadClickedEvent OnEmailClicked = new EmailThreadClickedEvent();

    [SerializeField] private EmailThread m_emailAsset;
    public EmailThread EmailThreadAsset
    {
        get
        {
            return m_emailAsset;
        }
        set
        {
            m_emailAsset = value;
            // The setter starts a coroutine, so the object must be active when the thread is
            // assigned.
            StartCoroutine(SetupEmail());
        }
    }

    public Text From;
    public Text Date;
    public Text Subject;
    public Image ImportantFlag;

    private Button m_button;

    /// <summary>
    /// A concrete UnityEvent subclass so the event with an EmailThread argument can be serialized
    /// and shown in the inspector.
    /// </summary>
    [Serializable] public class EmailThreadClickedEvent : UnityEvent<EmailThread> { }

    private void OnEnable()
    {
        m_button = GetComponent<Button>();

        m_button.onClick.AddListener(OnClick);
    }

    private void OnDisable()
    {
        m_button.onClick.RemoveListener(OnClick);
    }

    private IEnumerator SetupEmail()
    {
        // Clicks then reach the DesktopViewController singleton's SetupFullEmail with the clicked
        // thread.
        OnEmailClicked.AddListener(SoldeNix.Singleton<DesktopViewController>.Instance.SetupFullEmail);

        From.text = EmailThreadAsset.Emails[0].From;
        // Format "d" with InvariantCulture gives the short month/day/year form.
        Date.text = EmailThreadAsset.Emails[0].Date.ToString("d", CultureInfo.InvariantCulture);
        Subject.text = EmailThreadAsset.Emails[0].Subject;

        if (!string.IsNullOrEmpty(EmailThreadAsset.AcceptResponse))
        {
            ImportantFlag.gameObject.SetActive(true);
        }
        else
        {
            ImportantFlag.gameObject.SetActive(false);
        }

        // Waiting for the frame to end lets layout and the text generator process the new text
        // before widths are read.
        yield return new WaitForEndOfFrame();

        float subjectWidth = LayoutUtility.GetPreferredWidth(Subject.rectTransform);

        if (subjectWidth > Subject.rectTransform.rect.width)
        {
            yield return new WaitForEndOfFrame();

            int extraCharacters = -3;

            // characterCountVisible is how many characters fit; e.g. 30 visible keeps the first
            // 27, trims trailing spaces and appends "...".
            Subject.text = EmailThreadAsset.Emails[0].Subject.Substring(0, Subject.cachedTextGenerator.characterCountVisible + extraCharacters).TrimEnd() + "...";
        }
    }

    private void OnClick()
    {
        OnEmailClicked.Invoke(EmailThreadAsset);
    }
}
