/*
 * Fills one full email view from an Email. It scrolls the enclosing ScrollRect to the top and sets
 * the avatar, date, addresses, subject and body. The response area shows only when a response
 * label is given; then the accept button gets that label and action, and the decline button
 * appears only when a decline label is also given.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EmailFullView : MonoBehaviour
{
    public Image Avatar;
    public Text Date;
    public Text To;
    public Text From;
    public Text Subject;
    public Text Body;

    public GameObject Response;
    public GameObject AcceptButton;
    public GameObject DeclineButton;

    public void SetEmail(Email email, string responseString, UnityAction responseAction, string declineString, UnityAction declineAction)
    {
        // A verticalNormalizedPosition of 1 is the top of the scroll view.
        GetComponentInParent<ScrollRect>().verticalNormalizedPosition = 1f;

        Avatar.color = Color.white;
        Avatar.sprite = email.Avatar;
        // InvariantCulture keeps month names and AM/PM in English; e.g. 14:05 on the 3rd of March
        // shows as "March 3, 2:05 PM".
        Date.text = email.Date.ToString("MMMM d, h:mm tt", CultureInfo.InvariantCulture);
        To.text = email.To;
        From.text = email.From;
        Subject.text = email.Subject;
        Body.text = email.Body;

        // An empty response label hides both buttons, whatever the decline label is.
        if (string.IsNullOrEmpty(responseString))
        {
            Response.gameObject.SetActive(false);
        }
        else
        {
            Response.gameObject.SetActive(true);

            Button acceptButton = AcceptButton.GetComponentInChildren<Button>();
            acceptButton.onClick.AddListener(responseAction);
            acceptButton.GetComponentInChildren<Text>().text = responseString;

            if (string.IsNullOrEmpty(declineString))
            {
                DeclineButton.gameObject.SetActive(false);
            }
            else
            {
                DeclineButton.gameObject.SetActive(true);

                Button declineButton = DeclineButton.GetComponentInChildren<Button>();
                declineButton.onClick.AddListener(declineAction);
                declineButton.GetComponentInChildren<Text>().text = declineString;
            }
        }
    }
}
