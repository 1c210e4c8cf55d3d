namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Icon types of Android notification.
    /// </summary>
    public enum NotificationIcon
    {
        /// <summary>
        /// Members take implicit values 0 to 5, so inserting or reordering shifts them.
        /// </summary>
        Bell,
        Clock,
        Event,
        Heart,
        Message,
        Star
    }
}
