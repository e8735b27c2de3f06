// Stand-in for the Simple Android Notifications package: the small icons a notification can show.
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell,
        Clock,
        Message
    }
}
