/*
 * Makes a clicked desktop tab the front one. The button's parent moves to the end of its sibling
 * list, every other tab's button image gets the deselected colour and this button gets the
 * selected colour. The click listener is added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DesktopTabController : MonoBehaviour
{
    private readonly Color TabDeselectedColour = new Color(0.9019608f, 0.9019608f, 0.9019608f);
    private readonly Color TabSelectedColour = new Color(0.9764706f, 0.96862745f, 0.9529412f);

    private void OnEnable()
    {
        GetComponent<Button>().onClick.AddListener(MoveToFront);
    }

    private void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveListener(MoveToFront);
    }

    public void MoveToFront()
    {
        transform.parent.SetAsLastSibling();

        var tabsContainer = transform.parent.parent;
        // After SetAsLastSibling this tab is the last child, so stopping at childCount - 1 skips
        // it; each tab's button is read as its last child.
        for (int i = 0; i < tabsContainer.childCount - 1; ++i)
        {
            Transform tab = tabsContainer.GetChild(i);
            Transform tabButton = tab.GetChild(tab.childCount - 1);
            Image tabImage = tabButton.GetComponent<Image>();

            tabImage.color = TabDeselectedColour;
        }

        GetComponent<Image>().color = TabSelectedColour;
    }
}
