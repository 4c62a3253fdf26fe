/*
 * Shows a whole thread as a stack of full email views. SetThread clears existing views, then
 * creates one view per email under this transform, using the mobile prefab on mobile platforms.
 * Only the first email gets the thread's labels and its Respond and Decline actions; later emails
 * get empty labels, so their response area stays hidden.
 */
using UnityEngine;
using UnityEngine.Events;

public class EmailThreadContainer : MonoBehaviour
{
    public GameObject EmailFullViewPrefab;
    public GameObject EmailFullViewMobilePrefab;

    public void ClearEmails()
    {
        EmailFullView[] emailFullViews = GetComponentsInChildren<EmailFullView>();
        foreach (EmailFullView view in emailFullViews)
        {
            // Destroy is deferred to the end of the frame, so old views still exist while
            // SetThread adds the new ones.
            Destroy(view.gameObject);
        }
    }

    public void SetThread(EmailThread thread)
    {
        ClearEmails();

        for (int i = 0; i < thread.Emails.Count; ++i)
        {
            Email email = thread.Emails[i];

            if (i == 0)
            {
                AddEmail(email, thread.AcceptResponse, thread.Respond, thread.DeclineResponse, thread.Decline);
            }
            else
            {
                AddEmail(email, string.Empty, null, string.Empty, null);
            }
        }
    }

    private void AddEmail(Email email, string responseString, UnityAction responseAction, string declineString, UnityAction declineAction)
    {
        EmailFullView fullEmailView = Instantiate(GetEmailFullViewPrefab().GetComponent<EmailFullView>());
        // Passing false keeps the prefab's local layout values instead of preserving its world
        // position under the new parent.
        fullEmailView.transform.SetParent(transform, false);

        fullEmailView.SetEmail(email, responseString, responseAction, declineString, declineAction);
    }

    private GameObject GetEmailFullViewPrefab()
    {
        return RuntimePlatformHelper.IsMobile ? EmailFullViewMobilePrefab : EmailFullViewPrefab;
    }
}
