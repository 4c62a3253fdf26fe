/*
 * Opens the app's store review page through Application.OpenURL when RequestReview is called.
 */
using UnityEngine;

public class MobileStore : MonoBehaviour
{
    public const string IOS_REVIEW_LINK = "https://itunes.apple.com/app/a-morticians-tale/id1419757156?action=write-review";

    #region Function

    public void RequestReview() 
    {
        Application.OpenURL(IOS_REVIEW_LINK);
    }

    #endregion
}
