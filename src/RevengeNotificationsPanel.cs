/*
 * Runs a panel asking the player to allow notifications. Either button hides it, marks the revenge
 * check as done and sends an alert_notifications analytics event with the choice; only OK
 * registers for badge, sound and alert notifications.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using VoxelBusters.NativePlugins;

public class RevengeNotificationsPanel : MonoBehaviour
{
    public Animator animator;

    public void Show()
    {
        animator.Play("RevengeNotificationPanel_Show");
    }

    public void Hide()
    {
        animator.Play("RevengeNotificationPanel_Hide");
    }

    public void SelectOkButton()
    {
        Hide();

        RegisterForNotifications();

        PlayerInfoController.Controller.SetRevengeCheck(true);

        UserDidCheckAlertNotifications(true);
    }

    public void SelectCancelButton()
    {
        Hide();

        PlayerInfoController.Controller.SetRevengeCheck(true);

        UserDidCheckAlertNotifications(false);
    }

    /// <summary>
    /// Sends the choice as an "accept" attribute, true for OK and false for Cancel.
    /// </summary>
    private void UserDidCheckAlertNotifications(bool accept)
    {
        var eventName = "alert_notifications";
        var attributes = new System.Collections.Generic.Dictionary<string, object>();
        attributes.Add("accept", accept);
        Analytics.CustomEvent(eventName, attributes);
    }

    public void RegisterForNotifications()
    {
        NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Badge | NotificationType.Sound | NotificationType.Alert);
    }
}
